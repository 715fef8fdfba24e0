/*
 * Drives a timetable screen with two tabs: a student tab, where a class and a section are picked,
 * and a staff tab, where a mentor is picked. The constructor starts loading the class/section list
 * and the mentor list from the user repository, and it highlights today's day on both tabs. Each
 * submit handler fetches a whole week of timetable rows, caches it and shows today's periods. The
 * day commands then filter that cached week locally, without another request. Picking a new class,
 * section or staff member clears the cached week and the shown periods, so submit must run again
 * before any day shows data; boolean flags bound by the view decide which grids, lists and tabs
 * are visible.
 */
using System;
using Cydanor.Business;
using Xamarin.Forms;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Cydanor
{
    public class TimeTableManagementViewModel : ViewModelBase
    {
        /// <summary>
        /// Tab colors work in pairs with the text colors below. The active tab uses "#414141" with
        /// white text and the inactive one uses "#dddddd" with black text. StudentTabClicked and
        /// StaffTabClicked swap them, and these initial values make the student tab active on first
        /// display.
        /// </summary>
        private string _studentTabColor = "#414141";
        public string studentTabColor
        {
            get
            {
                return _studentTabColor;
            }
            set
            {
                _studentTabColor = value;
                OnPropertyChanged("studentTabColor");
            }
        }

		private int _dayid;
		public int dayid
		{
			get
			{
				return _dayid;
			}
			set
			{
				_dayid = value;
				OnPropertyChanged("dayid");
			}
		}

		private bool _IsStaffListChanged;
		public bool IsStaffListChanged
		{
			get
			{
				return _IsStaffListChanged;
			}
			set
			{
				_IsStaffListChanged = value;
				OnPropertyChanged("IsStaffListChanged");
			}
		}

		/// <summary>
		/// One flag per weekday marks the highlighted day button on the student tab.
		/// SelectedDayForStudent keeps exactly one of them true for a day number from 1 to 7.
		/// Monday starts true so that a button is highlighted before the constructor applies
		/// today's day.
		/// </summary>
		private bool _IsMon = true;
		public bool IsMon
		{
			get
			{
				return _IsMon;
			}
			set
			{
				_IsMon = value;
				OnPropertyChanged("IsMon");
			}
		}

		private bool _IsTue;
		public bool IsTue
		{
			get
			{
				return _IsTue;
			}
			set
			{
				_IsTue = value;
				OnPropertyChanged("IsTue");
			}
		}
		private bool _IsWed;
		public bool IsWed
		{
			get
			{
				return _IsWed;
			}
			set
			{
				_IsWed = value;
				OnPropertyChanged("IsWed");
			}
		}
		private bool _IsThus;
		public bool IsThus
		{
			get
			{
				return _IsThus;
			}
			set
			{
				_IsThus = value;
				OnPropertyChanged("IsThus");
			}
		}
		private bool _IsFri;
		public bool IsFri
		{
			get
			{
				return _IsFri;
			}
			set
			{
				_IsFri = value;
				OnPropertyChanged("IsFri");
			}
		}
		private bool _IsSat;
		public bool IsSat
		{
			get
			{
				return _IsSat;
			}
			set
			{
				_IsSat = value;
				OnPropertyChanged("IsSat");
			}
		}
		private bool _IsSun;
		public bool IsSun
		{
			get
			{
				return _IsSun;
			}
			set
			{
				_IsSun = value;
				OnPropertyChanged("IsSun");
			}
		}

		/// <summary>
		/// Staff-tab counterparts of the student day flags. SelectedDayforStaff keeps them with the
		/// same one-true rule, and they share the same Monday default.
		/// </summary>
		private bool _IsStaffMon = true;
		public bool IsStaffMon
		{
			get
			{
				return _IsStaffMon;
			}
			set
			{
				_IsStaffMon = value;
				OnPropertyChanged("IsStaffMon");
			}
		}
		private bool _IsStaffTue;
		public bool IsStaffTue
		{
			get
			{
				return _IsStaffTue;
			}
			set
			{
				_IsStaffTue = value;
				OnPropertyChanged("IsStaffTue");
			}
		}
		private bool _IsStaffWed;
		public bool IsStaffWed
		{
			get
			{
				return _IsStaffWed;
			}
			set
			{
				_IsStaffWed = value;
				OnPropertyChanged("IsStaffWed");
			}
		}
		private bool _IsStaffThus;
		public bool IsStaffThus
		{
			get
			{
				return _IsStaffThus;
			}
			set
			{
				_IsStaffThus = value;
				OnPropertyChanged("IsStaffThus");
			}
		}
		private bool _IsStaffFri;
		public bool IsStaffFri
		{
			get
			{
				return _IsStaffFri;
			}
			set
			{
				_IsStaffFri = value;
				OnPropertyChanged("IsStaffFri");
			}
		}
		private bool _IsStaffSat;
		public bool IsStaffSat
		{
			get
			{
				return _IsStaffSat;
			}
			set
			{
				_IsStaffSat = value;
				OnPropertyChanged("IsStaffSat");
			}
		}
		private bool _IsStaffSun;
		public bool IsStaffSun
		{
			get
			{
				return _IsStaffSun;
			}
			set
			{
				_IsStaffSun = value;
				OnPropertyChanged("IsStaffSun");
			}
		}

		private string _staffTabColor = "#dddddd";
		public string staffTabColor
		{
			get
			{
				return _staffTabColor;
			}
			set
			{
				_staffTabColor = value;
				OnPropertyChanged("staffTabColor");
			}
		}

		/// <summary>
		/// Set from the chosen MentorDetails in the StaffSelectindex setter and sent to
		/// GetTimetableStaffList on staff submit.
		/// </summary>
		private int _StaffUserId;
		public int StaffUserId
		{
			get
			{
				return _StaffUserId;
			}
			set
			{
				_StaffUserId = value;
				OnPropertyChanged("StaffUserId");
			}
		}

		/// <summary>
		/// Classification id of the chosen class. It is taken from ClassData when
		/// SelectedClassIndex changes and is sent with SelectsectionId on student submit.
		/// </summary>
		private int _ClassId;
		public int ClassId
		{
			get
			{
				return _ClassId;
			}
			set
			{
				_ClassId = value;
				OnPropertyChanged("ClassId");
			}
		}
		private int _SecId;
		public int SecId
		{
			get
			{
				return _SecId;
			}
			set
			{
				_SecId = value;
				OnPropertyChanged("SecId");
			}
		}

		private string _stafftxtColor = "#000000";
		public string stafftxtColor
		{
			get
			{
				return _stafftxtColor;
			}
			set
			{
				_stafftxtColor = value;
				OnPropertyChanged("stafftxtColor");
			}
		}

		private string _studenttxtColor = "#FFFFFF";
		public string studenttxtColor
		{
			get
			{
				return _studenttxtColor;
			}
			set
			{
				_studenttxtColor = value;
				OnPropertyChanged("studenttxtColor");

			}
		}

		/// <summary>
		/// The two tab handlers always set these selection flags and the view flags below together,
		/// one true and its partner false.
		/// </summary>
		private bool _isStudentTabSelected = true;
		public bool isStudentTabSelected
		{
			get
			{
				return _isStudentTabSelected;
			}
			set
			{
				_isStudentTabSelected = value;
				OnPropertyChanged("isStudentTabSelected");
			}
		}
		private bool _isStaffTabSelected;

		public bool isStaffTabSelected
		{
			get
			{
				return _isStaffTabSelected;
			}
			set
			{
				_isStaffTabSelected = value;
				OnPropertyChanged("isStaffTabSelected");
			}
		}

		private bool _IsStudentview = true;
		public bool IsStudentview
		{
			get
			{
				return _IsStudentview;
			}
			set
			{
				_IsStudentview = value;
				OnPropertyChanged("IsStudentview");
			}
		}
		private bool _IsStafview;
		public bool IsStafview
		{
			get
			{
				return _IsStafview;
			}
			set
			{
				_IsStafview = value;
				OnPropertyChanged("IsStafview");
			}
		}

		/// <summary>
		/// ClassList holds the names of ClassData in the same order, since GetClassSection builds
		/// both from one response. SelectedClassIndex relies on that to go from a picker index to a
		/// name and then back to the class record.
		/// </summary>
		private ObservableCollection<string> _ClassList;
		public ObservableCollection<string> ClassList
		{
			get
			{
				return _ClassList;
			}
			set
			{
				_ClassList = value;
				OnPropertyChanged("ClassList");
			}
		}
		/// <summary>
		/// SectionIdlist holds the section records of the chosen class and SectionList holds their
		/// names in the same order. SelectedSectionIndex indexes the names and then looks up the id
		/// by name in the records.
		/// </summary>
		private ObservableCollection<SectionClass> _SectionIdlist;
		public ObservableCollection<SectionClass> SectionIdlist
		{
			get
			{
				return _SectionIdlist;
			}
			set
			{
				_SectionIdlist = value;
				OnPropertyChanged("SectionIdlist");
			}
		}
		private ObservableCollection<string> _SectionList;
		public ObservableCollection<string> SectionList
		{
			get
			{
				return _SectionList;
			}
			set
			{
				_SectionList = value;
				OnPropertyChanged("SectionList");
			}
		}
		/// <summary>
		/// Mentor names in the same order as StaffData, so a picker index chosen from this list can
		/// be used directly on StaffData in StaffSelectindex.
		/// </summary>
		private ObservableCollection<string> _MentorList;
		public ObservableCollection<string> MentorList
		{
			get
			{
				return _MentorList;
			}
			set
			{
				_MentorList = value;
				OnPropertyChanged("MentorList");
			}
		}

		private ObservableCollection<TimeTableManagementClassSection> _ClassData;
		public ObservableCollection<TimeTableManagementClassSection> ClassData
		{
			get
			{
				return _ClassData;
			}
			set
			{
				_ClassData = value;
				OnPropertyChanged("ClassData");
			}
		}
		private ObservableCollection<TimeTableManagementClassSection> _SectionData;
		public ObservableCollection<TimeTableManagementClassSection> SectionData
		{
			get
			{
				return _SectionData;
			}
			set
			{
				_SectionData = value;
				OnPropertyChanged("SectionData");
			}
		}
		private ObservableCollection<MentorDetails> _StaffData;
		public ObservableCollection<MentorDetails> StaffData
		{
			get
			{
				return _StaffData;
			}
			set
			{
				_StaffData = value;
				OnPropertyChanged("StaffData");
			}
		}

		/// <summary>
		/// Subclassification id of the chosen section, resolved by name in the SelectedSectionIndex
		/// setter and sent to GetTimetableStudentList.
		/// </summary>
		private int _SelectsectionId;
        public int SelectsectionId
        {
            get
            {
                return _SelectsectionId;
            }
            set
            {
                _SelectsectionId = value;
                OnPropertyChanged("SelectsectionId");
            }
        }

        /// <summary>
        /// IsStaffGrid shows the staff result area and IsStaffListChanged says whether that area
        /// has period rows. The staff day handler and staff submit set both flags, and picking
        /// another staff member resets both to false.
        /// </summary>
        private bool _IsStaffGrid;
        public bool IsStaffGrid
        {
            get
            {
                return _IsStaffGrid;
            }
            set
            {
                _IsStaffGrid = value;
                OnPropertyChanged("IsStaffGrid");
            }
        }
		/// <summary>
		/// IsStudentGrid shows the student result area and IsStudentList says whether it holds
		/// period rows. A true grid with a false list is the empty-day state shown alongside the
		/// "No time table available" alert.
		/// </summary>
		private bool _IsStudentGrid;
		public bool IsStudentGrid
		{
			get
			{
				return _IsStudentGrid;
			}
			set
			{
				_IsStudentGrid = value;
				OnPropertyChanged("IsStudentGrid");
			}
		}
        private bool _isStudentList;
        public bool IsStudentList
        {
            get
            {
                return _isStudentList;
            }
            set
            {
                _isStudentList = value;
                OnPropertyChanged("IsStudentList");
            }
        }

        private int _SelectedClassIndex;

        public int SelectedClassIndex
        {
            get
            {
                return _SelectedClassIndex;
            }
            set
            {
                _SelectedClassIndex = value;
                // A real index with loaded class data fills the section picker from the matching
                // class. An index of -1, or class data not yet loaded (the constructor's fetch may
                // still be running), takes the else branch instead.
                if (SelectedClassIndex != -1 && ClassData != null && ClassData.Any())
                {
                    // Example: with ClassList ["A", "B"] and index 1, selectedData is "B". The
                    // first ClassData entry named "B" then supplies the section names, its
                    // InstanceClassificationId and its section records. This lookup depends on
                    // ClassList having been built from the same response as ClassData.
                    var selectedData = ClassList.ElementAt(SelectedClassIndex);
                    SelectedClass = ClassList.ElementAt(SelectedClassIndex);
                    SectionList = new ObservableCollection<string>(ClassData.Where(s => s.ClassificationName == selectedData).FirstOrDefault().Section.Select(a => a.SubClassficationName));
                    ClassId = ClassData.Where(s => s.ClassificationName == selectedData).FirstOrDefault().InstanceClassificationId;
                    SectionIdlist = new ObservableCollection<SectionClass>(ClassData.Where(s => s.ClassificationName == selectedData).FirstOrDefault().Section);
					// A new class hides any previous result and drops both the cached week and the
					// shown periods, so student submit must run again.
					IsStudentGrid = false;                    
                    IsStudentList = false;
                    if (PeriodsList != null)
                        PeriodsList.Clear();
                    if (TimetableGetStudentDataList != null)
                        TimetableGetStudentDataList.Clear();
                }
                else
				{
					IsStudentGrid = false;
                    IsStudentList = false;
                    // ElementAtOrDefault yields null for -1, and ClassList?. yields null before
                    // the list loads. Either way SelectedClass becomes null, so
                    // StudentSubmitClicked will later ask for a class.
                    SelectedClass = ClassList?.ElementAtOrDefault(SelectedClassIndex);
                    if (SectionList != null)
                        SectionList.Clear();
                    if (PeriodsList != null)
                        PeriodsList.Clear();
                    if (TimetableGetStudentDataList != null)
                        TimetableGetStudentDataList.Clear();
                }
                OnPropertyChanged("SelectedClassIndex");
            }
        }
        private int _SelectedSectionIndex;

        public int SelectedSectionIndex
        {
            get
            {
                return _SelectedSectionIndex;
            }
            set
            {
                _SelectedSectionIndex = value;
                // Only -1 (no selection) skips the work, and any other index must lie within
                // SectionList.
                if (SelectedSectionIndex != -1)
                {
					IsStudentGrid = false;
                    IsStudentList = false;
                    // Re-highlights today on the student tab, because today's periods are what
                    // student submit shows first.
                    var currentDayOfWeek = Session.CurrentDayName();                             
                    SelectedDayForStudent(currentDayOfWeek);
					SelectedSection = SectionList.ElementAt(SelectedSectionIndex);
                    // The id is found by name, so if section names repeat, the first matching
                    // record's id is used.
                    SelectsectionId = SectionIdlist.Where(s => s.SubClassficationName == SelectedSection).FirstOrDefault().InstanceSubClassificationId;
                    if (PeriodsList != null)
                        PeriodsList.Clear();
                    if (TimetableGetStudentDataList != null)
                        TimetableGetStudentDataList.Clear();
                }
                OnPropertyChanged("SelectedSectionIndex");
            }
        }
        private string selectedSection { get; set; }
        public string SelectedSection
        {
            get
            {
                return selectedSection ;
            }
            set
            {
                selectedSection = value;
                OnPropertyChanged("SelectedSection");
            }
        }
        private string selectedClass { get; set; }
        public string SelectedClass
        {
            get
            {
                return selectedClass;
            }
            set
            {
                selectedClass = value;
                OnPropertyChanged("SelectedClass");
            }
        }

        private int _StaffSelectindex;
        public int StaffSelectindex
        {
            get
            {
                return _StaffSelectindex;
            }
            set
            {
                _StaffSelectindex = value;
                // A negative index, or a mentor list that is not loaded yet, leaves all state as
                // it was and only raises the notification.
                if (StaffSelectindex >= 0 && StaffData != null && StaffData.Any())
                {
					IsStaffGrid = false;
					IsStaffListChanged = false;
					// StaffData and MentorList share their order, so the picker index maps
					// straight to the mentor record.
					var item = StaffData.ElementAt(StaffSelectindex);
					StaffUserId = item.UserId;
                    SelectstaffName = item.MentorName;
					// Today is highlighted and the cached week and shown rows are cleared, so
					// staff submit must run again for the new staff member.
					var currentDayOfWeek = Session.CurrentDayName();   
					SelectedDayforStaff(currentDayOfWeek);
					if (TimetableGetStaffDataList != null)
						TimetableGetStaffDataList.Clear();
					if (StaffPeriodsList != null)
						StaffPeriodsList.Clear();
				}
                OnPropertyChanged("StaffSelectindex");
            }
        }
        private string _selectstaffName;
        /// <summary>
        /// Holds a value only after a staff member is picked, and StaffSubmitClicked uses it as its
        /// staff-chosen check. Its setter raises no change notification.
        /// </summary>
        public string SelectstaffName
        {
            get
            {
                return _selectstaffName;
            }
            set
            {
                _selectstaffName = value;
            }
        }



        private string _PeriodName;
        public string PeriodName
        {
            get
            {
                return _PeriodName;
            }
            set
            {
                _PeriodName = value;
                OnPropertyChanged("PeriodName");
            }
        }

        private string _Time;
        public string Time
        {
            get
            {
                return _Time;
            }
            set
            {
                _Time = value;
                OnPropertyChanged("Time");
            }
        }

        private string _SubjectCode;
        public string SubjectCode
        {
            get
            {
                return _SubjectCode;
            }
            set
            {
                _SubjectCode = value;
                OnPropertyChanged("SubjectCode");
            }
        }

        private string _ClassificationName;
        public string ClassificationName
        {
            get
            {
                return _ClassificationName;
            }
            set
            {
                _ClassificationName = value;
                OnPropertyChanged("ClassificationName");
            }
        }

        private string _MentorName;
        public string MentorName
        {
            get
            {
                return _MentorName;
            }
            set
            {
                _MentorName = value;
                OnPropertyChanged("MentorName");
            }
        }
        /// <summary>
        /// Periods of the single day shown on the student tab, copied from one entry of
        /// TimetableGetStudentDataList. They are cleared whenever the class, the section or the
        /// cached week changes.
        /// </summary>
        private ObservableCollection<Period> _PeriodsList;
        public ObservableCollection<Period> PeriodsList
        {
            get
            {
                return _PeriodsList;
            }
            set
            {
                _PeriodsList = value;
                OnPropertyChanged("PeriodsList");
            }
        }
        /// <summary>
        /// Periods of the single day shown on the staff tab, copied from one entry of
        /// TimetableGetStaffDataList.
        /// </summary>
        private ObservableCollection<PeriodDetails> _StaffPeriodsList;
        public ObservableCollection<PeriodDetails> StaffPeriodsList
        {
            get
            {
                return _StaffPeriodsList;
            }
            set
            {
                _StaffPeriodsList = value;
                OnPropertyChanged("StaffPeriodsList");
            }
        }
        /// <summary>
        /// Whole week returned by staff submit, one entry per day keyed by dayid. The staff day
        /// command searches this list instead of calling the repository again.
        /// </summary>
        private ObservableCollection<TimetableGetStaffData> _timetableGetStaffDataList;
        public ObservableCollection<TimetableGetStaffData> TimetableGetStaffDataList
        {
            get
            {
                return _timetableGetStaffDataList;
            }
            set
            {
                _timetableGetStaffDataList = value;
                OnPropertyChanged("TimetableGetStaffDataList");
            }
        }
        /// <summary>
        /// Whole week for the chosen class and section, searched by Dayid in
        /// SelectStudentDayCommandExecute.
        /// </summary>
        private ObservableCollection<TimeTableManagement> _timetableGetStudentDataList;
        public ObservableCollection<TimeTableManagement> TimetableGetStudentDataList
        {
            get
            {
                return _timetableGetStudentDataList;
            }
            set
            {
                _timetableGetStudentDataList = value;
                OnPropertyChanged("TimetableGetStudentDataList");
            }
        }
		/// <summary>
		/// Day numbers run from Sunday = 1 through Saturday = 7. The same numbers are written
		/// directly into SelectedDayForStudent and SelectedDayforStaff and are compared with the
		/// day ids of fetched rows. Changing one of these fields alone therefore does not change
		/// which day a number selects.
		/// </summary>
		private int mondayId  = 2;
		public int MondayId
		{
			get
			{
				return mondayId;
			}
			set
			{
				mondayId = value;
				OnPropertyChanged("MondayId");
			}
		}

		private int tuesdayId  =3;
		public int TuesdayId
		{
			get
			{
				return tuesdayId;
			}
			set
			{
				tuesdayId = value;
				OnPropertyChanged("TuesdayId");
			}
		}

		private int wednesdayId = 4;
		public int WednesdayId
		{
			get
			{
				return wednesdayId;
			}
			set
			{
				wednesdayId = value;
				OnPropertyChanged("WednesdayId");
			}
		}

		private int thurdayId =5;
		public int ThurdayId
		{
			get
			{
				return thurdayId;
			}
			set
			{
				thurdayId = value;
				OnPropertyChanged("ThurdayId");
			}
		}

		private int fridayId  = 6;
		public int FridayId
		{
			get
			{
				return fridayId;
			}
			set
			{
				fridayId = value;
				OnPropertyChanged("FridayId");
			}
		}

		private int saturdayId  = 7;
		public int SaturdayId
		{
			get
			{
				return saturdayId;
			}
			set
			{
				saturdayId = value;
				OnPropertyChanged("SaturdayId");
			}
		}

		private int sundayId = 1;
		public int SundayId
		{
			get
			{
				return sundayId;
			}
			set
			{
				sundayId = value;
				OnPropertyChanged("SundayId");
			}
		}

		/// <summary>
		/// GetClassSection and GetMentorlist are async void, so each runs up to its first await and
		/// then returns. The constructor therefore highlights today before either list has arrived,
		/// and the pickers fill once the responses land.
		/// </summary>
		public TimeTableManagementViewModel()
		{
            TitleName = "Time Table";
			GetClassSection();
			GetMentorlist();
			// The result is used as a day number: it is compared with the int day ids of rows. It
			// highlights a day only if it is a boxed int from 1 to 7.
			var currentDayOfWeek = Session.CurrentDayName();            
			SelectedDayForStudent(currentDayOfWeek);
			SelectedDayforStaff(currentDayOfWeek);
		}
      


        /// <summary>
        /// Created once on first read and reused after that.
        /// </summary>
        Xamarin.Forms.Command studentTabCommand;
        public Xamarin.Forms.Command StudentTabCommand
        {
            get
            {
                return studentTabCommand ??
                     (studentTabCommand = new Xamarin.Forms.Command(StudentTabClicked));
            }
        }

		/// <summary>
		/// Hands the tapped day button's command parameter to SelectDayCommandExecute.
		/// Convert.ToInt32 there accepts either an int or a numeric string.
		/// </summary>
		Xamarin.Forms.Command _SelectDayCommand;
		public Xamarin.Forms.Command SelectDayCommand
		{
			get
			{
				return _SelectDayCommand ?? new Xamarin.Forms.Command((obj) =>
				{
					SelectDayCommandExecute(obj);
				});
			}
		}

        Xamarin.Forms.Command _SelectStudentDayCommand;
        public Xamarin.Forms.Command SelectStudentDayCommand
        {
            get
            {
                return _SelectStudentDayCommand ?? new Xamarin.Forms.Command((obj) =>
                {
                    SelectStudentDayCommandExecute(obj);
                });
            }
        }

		Xamarin.Forms.Command staffTabCommand;
		public Xamarin.Forms.Command StaffTabCommand
		{
			get
			{
				return staffTabCommand ??
					 (staffTabCommand = new Xamarin.Forms.Command(StaffTabClicked));
			}
		}


		/// <summary>
		/// The submit commands are created once on first read and then reused.
		/// </summary>
		Xamarin.Forms.Command _StaffSubmitClick;
		public Xamarin.Forms.Command StaffSubmitClick
		{
			get
			{
				return _StaffSubmitClick ?? (_StaffSubmitClick =
					 new Xamarin.Forms.Command(StaffSubmitClicked));

            }
        }

		Xamarin.Forms.Command _StudentSubmitClick;
		public Xamarin.Forms.Command StudentSubmitClick
		{
			get
			{
				return _StudentSubmitClick ?? (_StudentSubmitClick =
					 new Xamarin.Forms.Command(StudentSubmitClicked));

			}
		}

		/// <summary>
		/// Only switches colors and visibility. Loaded lists and the results of either tab stay as
		/// they were, so switching back shows the previous state.
		/// </summary>
		private void StudentTabClicked()
        {
            studentTabColor = "#414141";
            staffTabColor = "#dddddd";
            isStudentTabSelected = true;
            isStaffTabSelected = false;
            studenttxtColor = "#FFFFFF";
            stafftxtColor = "#000000";
            IsStudentview = true;
            IsStafview = false;
        }
		private void StaffTabClicked()
		{
            staffTabColor = "#414141";
			studentTabColor = "#dddddd";
			isStaffTabSelected = true;
			isStudentTabSelected = false;
            stafftxtColor = "#FFFFFF";
			studenttxtColor = "#000000";
			IsStudentview = false;
			IsStafview = true;
		}

		/// <summary>
		/// Staff day button handler. It awaits CheckValidationForStaff, which alerts and returns
		/// false while no staff member is picked, then highlights the day and looks for it in the
		/// cached week.
		/// </summary>
		private async void SelectDayCommandExecute(object dayID)
		{
			try
			{
				var checkvalidationForStaff = await CheckValidationForStaff();
				if (checkvalidationForStaff == true)
				{
					// The highlight changes only when the parameter is a boxed int.
					// Convert.ToInt32 below also accepts a numeric string, so a string parameter
					// still filters the rows but leaves the previous highlight in place.
					SelectedDayforStaff(dayID);
					int dayid = Convert.ToInt32(dayID);

					// Before any staff submit the cached week is null, so Day becomes null and the
					// no-timetable branch runs. Example: parameter 4 picks the entry whose dayid
					// is 4, which is Wednesday in the numbering above.
					var Day = TimetableGetStaffDataList?.Where(s => s.dayid == dayid).FirstOrDefault();
					if (Day != null && Day.Periods.Count > 0)
					{
						// A new collection is assigned rather than refilling the old one, so the
						// setter raises a change for the bound list.
						StaffPeriodsList = new ObservableCollection<PeriodDetails>(Day.Periods);
						IsStaffListChanged = true;
						IsStaffGrid = true;
                    }
                    else
					{
						Utilities.ShowOkAlert("No time table available");
						// The grid stays visible with IsStaffListChanged false, which is the
						// empty-day state, rather than hiding the result area.
						IsStaffGrid = true;
						IsStaffListChanged = false;
						if (StaffPeriodsList != null)
						{
							StaffPeriodsList.Clear();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.SendErrorLog(ex);
			}
		}

		/// <summary>
		/// Student counterpart of the staff day handler, without a validation step. It filters the
		/// cached week from student submit by Dayid. When nothing has been submitted, or the day
		/// has no periods, it shows the alert with an empty list.
		/// </summary>
		private void SelectStudentDayCommandExecute(object dayID)
		{
			SelectedDayForStudent(dayID);
			int dayid = Convert.ToInt32(dayID);
			var Day = TimetableGetStudentDataList?.Where(s => s.Dayid == dayid).FirstOrDefault();
            if (Day != null && Day.Periods.Count > 0)
            {
                PeriodsList = new ObservableCollection<Period>(Day.Periods);
                IsStudentGrid = true;
                IsStudentList = true;
            }
			else
			{
				Utilities.ShowOkAlert("No time table available");
                IsStudentGrid = true;
                IsStudentList = false;
                if (PeriodsList != null)
                {
                    PeriodsList.Clear();
                }
            }			
		}

		async void StaffSubmitClicked()
		{
			try
			{
				// When offline it alerts and returns early. Otherwise a picked staff member is
				// required before the week for StaffUserId is fetched.
				if (!NetworkProvider.IsAvailable())
				{
					await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
					return;
				}
					
				 if (string.IsNullOrEmpty(SelectstaffName))
				{
					Utilities.ShowOkAlert("Please select Staff Name");
				}
				else
				{
				   
					var Getstafffilterresponse = await RepositoryInitiator<IUserRepository>.Instance.GetTimetableStaffList(StaffUserId);
					if (Getstafffilterresponse.Status == (int)ResponseStatus.Success)
					{
                        if (Getstafffilterresponse.Data != null && Getstafffilterresponse.Data.Any())
                        {
							// Today is highlighted and the whole week is cached before today's
							// rows are copied, so the day buttons can later switch days without
							// another fetch.
							var currentDayOfWeek = Session.CurrentDayName();
							SelectedDayforStaff(currentDayOfWeek);
							TimetableGetStaffDataList = new ObservableCollection<TimetableGetStaffData>(Getstafffilterresponse.Data);
							// When the week has no entry for today, ?. and ?? give an empty
							// sequence. StaffPeriodsList is then an empty collection, never null,
							// and the count check below shows the alert.
							StaffPeriodsList = new ObservableCollection<PeriodDetails>(Getstafffilterresponse.Data.Where(s => s.dayid == currentDayOfWeek).FirstOrDefault()?.Periods ?? Enumerable.Empty<PeriodDetails>());

							if (StaffPeriodsList.Count == 0)
							{
								Utilities.ShowOkAlert("No time table available");
								IsStaffListChanged = false;
								IsStaffGrid = true;
							}
							else if (StaffPeriodsList.Count > 0)
							{
                                IsStaffListChanged = true;
                                IsStaffGrid = true;
							}
                        }
                        else
						{
							// An empty successful response hides the grid entirely. A day with no
							// periods, by contrast, keeps the grid shown.
							Utilities.ShowOkAlert("No time table available");
							IsStaffListChanged = false;
							IsStaffGrid = false;
						}
					}
					else
					{
						// A failed status only alerts, so the previous cached week and flags stay
						// as they were.
						Utilities.ShowOkAlert("No time table available");
					}
				}
			}
			catch (Exception)
			{
			}
		}

		async void StudentSubmitClicked()
		{
			try
			{
            if (!NetworkProvider.IsAvailable())
            {
                await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
            }
			else
			{
			   
				// Both checks need a name and a non-negative picker index. Only when both pass is
				// the week fetched for ClassId and SelectsectionId.
				if (string.IsNullOrEmpty(selectedClass) || SelectedClassIndex < 0)
				{
					Utilities.ShowOkAlert("Please select Class");

				}
				else if (string.IsNullOrEmpty(SelectedSection) || SelectedSectionIndex < 0)
				{
					Utilities.ShowOkAlert("Please select Section");
				}
				else
				{
				   
					var response = await RepositoryInitiator<IUserRepository>.Instance.GetTimetableStudentList(ClassId,
																											   SelectsectionId);
					if (response.Status == (int)ResponseStatus.Success)
					{
						if (response.Data != null && response.Data.Count > 0)
						{
                            // Both flags are set true first, and the count check below then
                            // adjusts them according to today's lookup.
                            IsStudentGrid = true;
                            IsStudentList = true;
							TimetableGetStudentDataList = new ObservableCollection<TimeTableManagement>(response.Data);
							var currentDayOfWeek = Session.CurrentDayName();
							SelectedDayForStudent(currentDayOfWeek);
							// Uses the same empty-sequence fallback as staff submit. A week with
							// no entry for today yields an empty PeriodsList and the alert, while
							// the grid stays shown.
							PeriodsList = new ObservableCollection<Period>(response.Data.Where(s => s.Dayid == currentDayOfWeek).FirstOrDefault()?.Periods ?? Enumerable.Empty<Period>());

							if (PeriodsList.Count() == 0)
							{
                                IsStudentGrid = true;
                                IsStudentList = false;
								Utilities.ShowOkAlert("No time table available");
							}
							else if (PeriodsList.Count() > 0)
							{
                                IsStudentGrid = true;
                                IsStudentList = true;
							}
							else
							{
								Utilities.ShowOkAlert("No time table available");
                                IsStudentGrid = false;
                                IsStudentList = false;
                            }
						}
					}
					else
					{
						// A failed status hides the grid and clears the shown periods. A
						// successful response with no rows leaves all of this unchanged.
						Utilities.ShowOkAlert("No time table available");
                        IsStudentGrid = false;
                        IsStudentList = false;
                        if (PeriodsList != null)
                        {
                            PeriodsList.Clear();
                        }
                    }

				}
			}
			}
			catch (Exception ex)
			{
				Logger.SendErrorLog(ex);
			}
		}

		/// <summary>
		/// Maps a day number onto the seven student highlight flags, setting the matching one true
		/// and the other six false. Only a boxed int from 1 to 7 matches; any other value or type
		/// leaves every flag unchanged. Example: 5 sets IsThus and clears the rest.
		/// </summary>
		public void SelectedDayForStudent(object DayId)
		{
			var dayID = DayId;
			if (dayID is int && (int)dayID == 2)
			{
				IsMon = true;
				IsTue = false;
				IsWed = false;
				IsThus = false;
				IsFri = false;
				IsSat = false;
				IsSun = false;
			}
			else if (dayID is int && (int)dayID == 3)
			{
				IsTue = true;
				IsMon = false;
				IsWed = false;
				IsThus = false;
				IsFri = false;
				IsSat = false;
				IsSun = false;
			}
			else if (dayID is int && (int)dayID == 4)
			{
				IsWed = true;
				IsMon = false;
				IsTue = false;
				IsThus = false;
				IsFri = false;
				IsSat = false;
				IsSun = false;
			}
			else if (dayID is int && (int)dayID == 5)
			{
				IsThus = true;
				IsMon = false;
				IsTue = false;
				IsWed = false;
				IsFri = false;
				IsSat = false;
				IsSun = false;
			}
			else if (dayID is int && (int)dayID == 6)
			{
				IsFri = true;
				IsMon = false;
				IsTue = false;
				IsWed = false;
				IsThus = false;
				IsSat = false;
				IsSun = false;
			}
			else if (dayID is int && (int)dayID == 7)
			{
				IsSat = true;
				IsMon = false;
				IsTue = false;
				IsWed = false;
				IsThus = false;
				IsFri = false;
				IsSun = false;
			}
			else if (dayID is int && (int)dayID == 1)
			{
				IsSun = true;
				IsMon = false;
				IsTue = false;
				IsWed = false;
				IsThus = false;
				IsFri = false;
				IsSat = false;
			}			
		}

		/// <summary>
		/// Same mapping as SelectedDayForStudent, applied to the staff highlight flags, with the
		/// same int-only, 1 to 7 rule.
		/// </summary>
		public void SelectedDayforStaff(object DayID)
		{
			var dayID = DayID;
			if (dayID is int && (int)dayID == 2)
			{
				IsStaffMon = true;
				IsStaffTue = false;
				IsStaffWed = false;
				IsStaffThus = false;
				IsStaffFri = false;
				IsStaffSat = false;
				IsStaffSun = false;
			}
			else if (dayID is int && (int)dayID == 3)
			{
				IsStaffTue = true;
				IsStaffMon = false;
				IsStaffWed = false;
				IsStaffThus = false;
				IsStaffFri = false;
				IsStaffSat = false;
				IsStaffSun = false;
			}
			else if (dayID is int && (int)dayID == 4)
			{
				IsStaffWed = true;
				IsStaffMon = false;
				IsStaffTue = false;
				IsStaffThus = false;
				IsStaffFri = false;
				IsStaffSat = false;
				IsStaffSun = false;
			}
			else if (dayID is int && (int)dayID == 5)
			{
				IsStaffThus = true;
				IsStaffMon = false;
				IsStaffTue = false;
				IsStaffWed = false;
				IsStaffFri = false;
				IsStaffSat = false;
				IsStaffSun = false;
			}
			else if (dayID is int && (int)dayID == 6)
			{
				IsStaffFri = true;
				IsStaffMon = false;
				IsStaffTue = false;
				IsStaffWed = false;
				IsStaffThus = false;
				IsStaffSat = false;
				IsStaffSun = false;
			}
			else if (dayID is int && (int)dayID == 7)
			{
				IsStaffSat = true;
				IsStaffMon = false;
				IsStaffTue = false;
				IsStaffWed = false;
				IsStaffThus = false;
				IsStaffFri = false;
				IsStaffSun = false;
			}
			else if (dayID is int && (int)dayID == 1)
			{
				IsStaffSun = true;
				IsStaffMon = false;
				IsStaffTue = false;
				IsStaffWed = false;
				IsStaffThus = false;
				IsStaffFri = false;
				IsStaffSat = false;
			}
		}

		/// <summary>
		/// Returns false with an alert when SelectedClassIndex is 0 or below, or when no section
		/// name is set. Nothing inside awaits, so the returned task is already complete.
		/// </summary>
		public async Task<Boolean> CheckValidationForStudent()
		{

			if (SelectedClassIndex <= 0)
			{
				Utilities.ShowOkAlert("Please select Class");
				return false;
			}
			else if (string.IsNullOrEmpty(SelectedSection))
			{
				Utilities.ShowOkAlert("Please select Section");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Fails only for a negative StaffSelectindex, with the same alert text as staff submit.
		/// The returned task is already complete because nothing inside awaits.
		/// </summary>
		public async Task<Boolean> CheckValidationForStaff()
		{
			if (StaffSelectindex < 0)
			{
				Utilities.ShowOkAlert("Please select Staff Name");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Loads classes with their sections. When offline it alerts and returns, and the finally
		/// block still hides the progress dialog. A successful response with rows replaces
		/// ClassData and ClassList together, from the same data, so their orders match. A failed
		/// status or empty data leaves both as they were, which is null on first load, and the
		/// SelectedClassIndex setter checks for that.
		/// </summary>
		public async void GetClassSection()
		{
			try
			{
				if (!NetworkProvider.IsAvailable())
				{
					await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
					return;
				}
				var response = await RepositoryInitiator<IUserRepository>.Instance.GetClassSectionforStudent();
				if (response.Status == (int)ResponseStatus.Success)
				{
					if (response.Data != null && response.Data.Count > 0)
					{
						ClassData = new ObservableCollection<TimeTableManagementClassSection>(response.Data);
						ClassList = new ObservableCollection<string>(response.Data.Select(l => l.ClassificationName));
					}
				}

			}
			catch (Exception ex)
			{
				Logger.SendErrorLog(ex);
			}
			finally
			{
				ProgressDialog.HideProgress();
			}
		}

		/// <summary>
		/// Loads mentors with the same offline, progress and empty-data handling as
		/// GetClassSection. StaffData and MentorList are replaced together from one response, which
		/// keeps the index mapping used by StaffSelectindex.
		/// </summary>
		public async void GetMentorlist()
		{
			try
			{
				if (!NetworkProvider.IsAvailable())
				{
					await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
					return;
				}
				var response = await RepositoryInitiator<IUserRepository>.Instance.GetMentorlist();
				if (response.Status == (int)ResponseStatus.Success)
				{
					if (response.Data != null && response.Data.Count > 0)
					{
						StaffData = new ObservableCollection<MentorDetails>(response.Data);
						MentorList = new ObservableCollection<string>(response.Data.Select(s => s.MentorName));
					}
				}

			}
			catch (Exception ex)
			{
				Logger.SendErrorLog(ex);
			}
			finally
			{
				ProgressDialog.HideProgress();
			}
		}

	}
}
