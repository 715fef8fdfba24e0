/*
 * Backs an attendance-posting screen where a staff member picks a class, section and slot, loads
 * that group's students and posts who is present or absent, with a reason for absentees. LoadData
 * fills the class list. Choosing a class through SelectedClassIndex runs BindSectionAndSlot to
 * fill the section and slot pickers. The GET CLASS command validates the three choices and runs
 * LoadAttendanceType to fetch reason types and students. The post command turns the students into
 * a JSON list and sends it. Every picker list carries a placeholder at index 0 and a parallel
 * string list, so picker indexes map straight onto the object lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cydanor.Business;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;
 
using Splat;
using Cydanor.Business.ServiceCenter.Response;


namespace Cydanor
{
    public class AttendancePostViewModel : ViewModelBase
    {
        public AttendancePostViewModel()
        {
            // Sets the screen heading shown for this page; all picker data arrives later through
            // LoadData.
            TitleName = "Attendance Posting";
        }
        #region DataList or Collection objects
        private ObservableCollection<SubjectStaff> listSubject;
        private bool _IsStudentDetailsVisible;
        private SectionStaff _selectedSubject;
        /// <summary>
        /// Subject list used by SectionSubjectIndex to turn a picker position into a SubjectStaff
        /// object.
        /// </summary>
        public ObservableCollection<SubjectStaff> ListSubject { get => listSubject; set { listSubject = value; OnPropertyChanged("ListSubject"); } }
        public bool IsStudentDetailsVisible
        {
            get => _IsStudentDetailsVisible;
            set
            {
                _IsStudentDetailsVisible = value;
                OnPropertyChanged("IsStudentDetailsVisible");
            }
        }
        private DateTime startDate = DateTime.Today;
        public DateTime StartDate { get => startDate; set { startDate = value; OnPropertyChanged("StartDate"); } }
        public SectionStaff SelectedSubject
        {
            get => _selectedSubject;
            set
            {
                _selectedSubject = value;
                OnPropertyChanged("SelectedSubject");
            }
        }
        private List<PostAttendanceClass> _listpostattendanceclass;
        private PostAttendanceClass postattendanceclass;
        public List<PostAttendanceClass> ListOfPostAttendanceclass
        {
            get => _listpostattendanceclass;
            set
            {
                _listpostattendanceclass = value;
                OnPropertyChanged("ListOfPostAttendanceclass");
            }
        }
        public PostAttendanceClass PostAttendanceclass
        {
            get => postattendanceclass;
            set
            {
                postattendanceclass = value;
                OnPropertyChanged("PostAttendanceclass");
            }
        }
        private ObservableCollection<string> listSubjectString;
        private int _SectionSubjectIndex;
        public ObservableCollection<string> ListSubjectString { get => listSubjectString; set { listSubjectString = value; OnPropertyChanged("ListSubjectString"); } }
        /// <summary>
        /// Maps a subject picker index onto ListSubject; -1, the picker's "nothing selected" value,
        /// leaves SelectedSubjectforstaff unchanged.
        /// </summary>
        public int SectionSubjectIndex
        {
            get => _SectionSubjectIndex;
            set
            {
                _SectionSubjectIndex = value;
                if(value > -1 && ListSubject != null && ListSubject.Any())
                {
                    SelectedSubjectforstaff = ListSubject.ElementAt(_SectionSubjectIndex);
                }
                OnPropertyChanged("SectionSubjectIndex");
            }
        }
        private SubjectStaff _selectedSubjectstaff;
        public SubjectStaff SelectedSubjectforstaff
        {
            get => _selectedSubjectstaff;
            set
            {
                _selectedSubjectstaff = value;
                OnPropertyChanged("SelectedSubjectforstaff");
            }
        }

        private ObservableCollection<string> listClassString;
        private ObservableCollection<string> listDateString;
        private int _SelectedClassIndex;
        private bool _isSectionEnable;
        private bool _isSlotEnable;
        private StaffAttendanceDetails _selectedStaffAttendance;
        private ObservableCollection<StaffSlot> listSlot;
        private ObservableCollection<string> listSlotString;
        private int _SectionStaffIndex;
        private StaffSlot _staffslot;
        private ObservableCollection<StaffSecttionAttendanceRequest> listSection;
        private ObservableCollection<string> listSectionString;
        private int _SectionSelectedIndex;
        private StaffSecttionAttendanceRequest _selectedSection;
        private ObservableCollection<StaffAttendanceDetails> staffAttendanceDetails;
        private ObservableCollection<AttendanceTypes> _staffAttendanceTypeList;
        private ObservableCollection<StudentDetails> _studentDetailsList;
        private StudentDetails _listSelectedItem;
        /// <summary>
        /// Today's date as day/month/year text, taken once when the view model is built.
        /// </summary>
        private string _currentDate = DateTime.Now.ToString("dd/MM/yyyy");
        private bool _selectAll;

        public ObservableCollection<StaffAttendanceDetails> StaffAttendanceDetails { get => staffAttendanceDetails; set { staffAttendanceDetails = value; OnPropertyChanged("StaffAttendanceDetails"); } }
        public ObservableCollection<AttendanceTypes> StaffAttendanceTypeList { get => _staffAttendanceTypeList; set { _staffAttendanceTypeList = value; OnPropertyChanged("StaffAttendanceTypeList"); } }
        public ObservableCollection<StudentDetails> StudentDetailsList { get => _studentDetailsList; set { _studentDetailsList = value; OnPropertyChanged("StudentDetailsList"); } }
        /// <summary>
        /// Whatever is assigned, the field is set to null and a change is raised, so the getter
        /// always returns null.
        /// </summary>
        public StudentDetails ListSelectedItem
        {
            get => _listSelectedItem;
            set
            {
                _listSelectedItem = null;
                OnPropertyChanged("ListSelectedItem");
            }
        }

        /// <summary>
        /// Class names parallel to StaffAttendanceDetails, so picker index i names entry i, with
        /// "Class" at index 0.
        /// </summary>
        public ObservableCollection<string> ListClassString { get => listClassString; set { listClassString = value; OnPropertyChanged("ListClassString"); } }
        /// <summary>
        /// Dates parallel to StaffAttendanceDetails in the same order as ListClassString, with
        /// "Date" at index 0.
        /// </summary>
        public ObservableCollection<string> ListDateString { get => listDateString; set { listDateString = value; OnPropertyChanged("ListDateString"); } }
        public ObservableCollection<StaffSlot> ListSlot { get => listSlot; set { listSlot = value; OnPropertyChanged("ListSlot"); } }
        public ObservableCollection<string> ListSlotString { get => listSlotString; set { listSlotString = value; OnPropertyChanged("ListSlotString"); } }
        public ObservableCollection<StaffSecttionAttendanceRequest> ListSection { get => listSection; set { listSection = value; OnPropertyChanged("ListSection"); } }
        public ObservableCollection<string> ListSectionString { get => listSectionString; set { listSectionString = value; OnPropertyChanged("ListSectionString"); } }

        public string CurrentDate { get => _currentDate; set { _currentDate = value; OnPropertyChanged("CurrentDate"); } }
        #endregion

        #region Bindable elements
        /// <summary>
        /// Index 0 is the "Class" placeholder, so only positive indexes select a real class and
        /// rebuild the section and slot pickers; 0 or -1 resets both pickers to their placeholders
        /// and disables them. "SelectClass" is sent on every assignment, even when the index is
        /// unchanged.
        /// </summary>
        public int SelectedClassIndex
        {
            get => _SelectedClassIndex;
            set
            {
                _SelectedClassIndex = value;
                // The students loaded for the previous class are hidden with POST until GET CLASS
                // loads this one's.
                IsStudentDetailsVisible = false;
                if (value > 0 && StaffAttendanceDetails != null && StaffAttendanceDetails.Any())
                {
                    // For example, index 2 picks the second class returned by the server, since
                    // the placeholder takes index 0.
                    SelectedStaffAttendendace = StaffAttendanceDetails.ElementAt(_SelectedClassIndex);
                    BindSectionAndSlot();
                    IsSectionEnable = true;
                    IsSlotEnable = true;
                }
                else
                {
                    // These assignments go through the setters, so they also select the
                    // placeholder section and slot and send the "SectionPicker" and "SlotSelect"
                    // messages.
                    SectionSelectedIndex = 0;
                    SectionStaffIndex = 0;
                    IsSectionEnable = false;
                    IsSlotEnable = false;
                }
                OnPropertyChanged("SelectedClassIndex");
                MessagingCenter.Send(this, "SelectClass");

            }
        }
        public bool IsSectionEnable
        {
            get => _isSectionEnable;
            set
            {
                _isSectionEnable = value;
                OnPropertyChanged("IsSectionEnable");
            }
        }
        public bool IsSlotEnable
        {
            get => _isSlotEnable;
            set
            {
                _isSlotEnable = value;
                OnPropertyChanged("IsSlotEnable");
            }
        }
        public StaffAttendanceDetails SelectedStaffAttendendace
        {
            get => _selectedStaffAttendance;
            set
            {
                _selectedStaffAttendance = value;
                OnPropertyChanged("SelectedStaffAttendendace");
            }
        }

        /// <summary>
        /// Maps a slot picker index onto ListSlot; index 0 selects the "Slot" placeholder whose
        /// SlotID is 0, which GetClassBtnClickMethod rejects.
        /// </summary>
        public int SectionStaffIndex
        {
            get => _SectionStaffIndex;
            set
            {
                _SectionStaffIndex = value;
                if (value > -1 && ListSlot != null && ListSlot.Any())
                {
                    // StaffSlotSelected.SlotID is the slot sent both when students are loaded and
                    // when attendance is posted.
                    StaffSlotSelected = ListSlot.ElementAt(_SectionStaffIndex);
                }
                OnPropertyChanged("SectionStaffIndex");
                // Sent on every assignment, including the reset to 0 done by BindSectionAndSlot.
                MessagingCenter.Send(this, "SlotSelect");
            }
        }
        public StaffSlot StaffSlotSelected
        {
            get => _staffslot;
            set
            {
                _staffslot = value;
                OnPropertyChanged("StaffSlotSelected");
            }
        }
        /// <summary>
        /// Maps a section picker index onto ListSection; index 0 is the "Section" placeholder.
        /// </summary>
        public int SectionSelectedIndex
        {
            get => _SectionSelectedIndex;
            set
            {
                _SectionSelectedIndex = value;
                if (value > -1 && ListSection != null && ListSection.Any())
                {
                    // SelectedSection.InstanceSubClassificationId becomes the ClassID used to
                    // fetch students.
                    SelectedSection = ListSection.ElementAt(_SectionSelectedIndex);
                }
                OnPropertyChanged("SectionSelectedIndex");
                MessagingCenter.Send(this, "SectionPicker");
            }
        }
        public StaffSecttionAttendanceRequest SelectedSection
        {
            get => _selectedSection;
            set
            {
                _selectedSection = value;
                OnPropertyChanged("SelectedSection");
            }
        }
        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;
                if (StudentDetailsList != null && StudentDetailsList.Count > 0)
                {
                    foreach (StudentDetails student in StudentDetailsList)
                    {
                        // Only students with no reason chosen (index 0, the "Select reason"
                        // placeholder, or -1) follow SelectAll; a student whose reason came from
                        // the server or was picked keeps their IsPresent value.
                        if (student.SelectedIndexAttendanceType <= 0)
                        {
                            // Convert.ToInt16 turns true into 1 and false into 0, the values
                            // PostbtnClickMethod compares IsPresent against.
                            student.IsPresent = Convert.ToInt16(_selectAll);
                        }
                    }
                }
                OnPropertyChanged("SelectAll");
            }
        }
        #endregion

        #region Command objects
        private Command getClassClickCommand;
        private Command _CheckboxCommand;
        private Command cancelbtnClickCommand;
        private Command postbtnClickCommand;
        /// <summary>
        /// Each command is built on first read and cached in its backing field, so the binding
        /// keeps getting the same instance.
        /// </summary>
        public Command GetClassClickCommand
        {
            get
            {
                return getClassClickCommand ?? (getClassClickCommand = new Xamarin.Forms.Command(async () =>
                {

                    await GetClassBtnClickMethod();

                }));
            }
        }
        public Command CheckboxCommand
        {
            get
            {
                return _CheckboxCommand ?? (_CheckboxCommand = new Xamarin.Forms.Command(async () =>
                {
                    await CheckCommand();

                }));
            }
        }
        public Command CancelbtnClickCommand
        {
            get
            {
                return cancelbtnClickCommand ?? (cancelbtnClickCommand = new Xamarin.Forms.Command(() =>
                {
                    CancelButtonClickMethod();
                }));
            }
        }
        public Command PostbtnClickCommand
        {
            get
            {
                return postbtnClickCommand ?? (postbtnClickCommand = new Xamarin.Forms.Command(async () =>
                {
                    await PostbtnClickMethod();

                }));
            }
        }
        #endregion

        #region For Methods
        /// <summary>
        /// Fetches the current user's classes and puts them in StaffAttendanceDetails behind a
        /// "Class" placeholder, then fills the parallel class and date string lists. Errors are
        /// swallowed, and the progress dialog is hidden in finally on every path.
        /// </summary>
        public async Task LoadData()
        {
            try
            {

                // Offline returns before the progress dialog is shown, so nothing is left to hide.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");

                var request = new StaffAttedanceRequest
                {
                    UserId = Session.Instance.UserId
                };
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetStaffAttedance(request);


                // With no data, StaffAttendanceDetails keeps its previous value or, further down,
                // becomes an empty collection, so the picker still gets at least the placeholder.
                if (response != null && response.Data != null && response.Data.Count() > 0)
                {
                    StaffAttendanceDetails = response.Data.ToObservableCollection();
                }
                else
                {
                    ProgressDialog.HideProgress();
                }

                if (null == StaffAttendanceDetails)
                {
                    StaffAttendanceDetails = new ObservableCollection<StaffAttendanceDetails>();
                }
                // The placeholder makes picker index 0 mean "no class", which SelectedClassIndex
                // and GetClassBtnClickMethod both rely on.
                StaffAttendanceDetails.Insert(0, new StaffAttendanceDetails
                {
                    ClassficationName = "Class",
                    Date = "Date",
                });

                if (StaffAttendanceDetails != null && StaffAttendanceDetails.Count > 0)
                {
                    ListClassString = StaffAttendanceDetails.Select(x => x.ClassficationName).ToObservableCollection();
                    // Set before ListDateString is filled; assigning 0 resets the section and slot
                    // pickers and disables them.
                    SelectedClassIndex = 0;
                    ListDateString = StaffAttendanceDetails.Select(x =>x.Date).ToObservableCollection();
                   
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                ProgressDialog.HideProgress();
            }

        }
        private async Task CheckCommand()
        {
        }
        /// <summary>
        /// Rejects index 0 for class, section or slot because each is the placeholder entry. Only
        /// after all three pass does it show the student area and load reasons and students.
        /// </summary>
        private async Task GetClassBtnClickMethod()
        {
            try
            {
                if (SelectedClassIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select class");
                    return;
                }

                if (SectionSelectedIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select section");
                    return;
                }

                if (SectionStaffIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select slot");
                    return;
                }
                // The student area is shown before loading ends; SelectedClassIndex hides it again
                // when the class changes.
                IsStudentDetailsVisible = true;
                await LoadAttendanceType();

            }
            catch (Exception)
            {
            }
        }
        private void CancelButtonClickMethod()
        {
            Navigation.Pop();

        }
        /// <summary>
        /// Builds one PostAttendanceClass per loaded student and sends them as a JSON string
        /// together with the slot. A success alert is shown only when the response status equals
        /// ResponseStatus.Success; other responses show nothing.
        /// </summary>
        private async Task PostbtnClickMethod()
        {
            try
            {
                // Posting is blocked when the chosen class's entry of StaffAttendanceDetails has
                // IsHoliday equal to 1 (entry 0 is the "Class" placeholder).
                if (StaffAttendanceDetails != null && StaffAttendanceDetails.Count > 0)
                {
                    // Each StaffAttendanceDetails entry carries its own IsHoliday flag, so the
                    // check depends on the class chosen.
                    if (SelectedStaffAttendendace.IsHoliday == 1)
                    {
                        await Utilities.ShowOkAlertAsync("You can not post attendance on holiday.");
                        return;
                    }

                }

                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                ListOfPostAttendanceclass = new List<PostAttendanceClass>();
                int sno = 0;
                // StudentDetailsList and StaffAttendanceTypeList come from LoadAttendanceType, so
                // GET CLASS has to succeed first; if StudentDetailsList is null the loop throws
                // and the catch ends the post with nothing sent.
                foreach (var student in StudentDetailsList)
                {
                    // SNO numbers rows from 1 in the list's order, which is alphabetical by name
                    // as loaded.
                    sno++;
                    // A present student is sent with reason id 0. An absent one gets the id of the
                    // reason at their picker index, counting only indexes 1 to Count-1 so the
                    // placeholder is skipped, and 0 otherwise. For example, with types [Select
                    // reason, A (id 5), B (id 7)], an absent student at index 2 sends 7 and one at
                    // index 0 sends 0.
                    ListOfPostAttendanceclass.Add(new PostAttendanceClass
                    {
                        AttendanceID = student.AttendanceID,
                        AttendanceTypeId = student.IsPresent == 1 ? 0 : (student.SelectedIndexAttendanceType > 0 && student.SelectedIndexAttendanceType < StaffAttendanceTypeList.Count()) ? StaffAttendanceTypeList.ElementAt(Convert.ToInt32(student.SelectedIndexAttendanceType)).AttendanceTypeId : 0,
                        IsPresent = student.IsPresent,
                        SlotID = StaffSlotSelected.SlotID,
                        SNO = sno,
                        StudentID = student.UserId,
                        UserID = Session.Instance.UserId,
                    });
                }

                var req = new PostAttendanceRequest
                {
                    UserId = Session.Instance.UserId,
                    SlotID = StaffSlotSelected.SlotID,
                    Key = "YOUR_API_KEY",
                    JSONString = JsonConvert.SerializeObject(ListOfPostAttendanceclass),
                };

                var response = await RepositoryInitiator<IUserRepository>.Instance.PostAttendance(req);
                ProgressDialog.HideProgress();
                if (response != null && response.Status == (int)ResponseStatus.Success)
                {
                    await Utilities.ShowOkAlertAsync("Attendance posted successfully");
                }
            }
            catch (Exception)
            {
                ProgressDialog.HideProgress();
            }
            finally
            {
                ProgressDialog.HideProgress();
            }

        }

        /// <summary>
        /// Fetches the reason types, then the students of the chosen section and slot sorted by
        /// name, and links the types to each student. The placeholder reason is inserted only when
        /// students arrive, so a fresh type list from the server gets exactly one placeholder.
        /// </summary>
        private async Task LoadAttendanceType()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }



                var responsetype = new FacultyAttendanceRequest
                {
                    UserId = Session.Instance.UserId
                };

                var responseattendance = await RepositoryInitiator<IUserRepository>.Instance.GetFacultyAttendanceAllDataList(responsetype);

                // With no types returned, StaffAttendanceTypeList keeps its previous value for the
                // steps below.
                if (responseattendance != null && responseattendance.Data != null && responseattendance.Data.Count() > 0)
                {
                    StaffAttendanceTypeList = new ObservableCollection<AttendanceTypes>(responseattendance.Data);
                    foreach (var item in StaffAttendanceTypeList)
                    {
                        item.AttendanceType.ToString();
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                }

                long ClassId = 0;
                foreach (StaffSecttionAttendanceRequest a in ListSection)
                {
                    ClassId = a.InstanceSubClassificationId;

                }
                // The request uses the selected section's InstanceSubClassificationId and the
                // selected slot's id.
                var requestpost = new StudentDetailsRequest
                {
                    ClassID =  SelectedSection.InstanceSubClassificationId,
                    UserId = Session.Instance.UserId,
                    SlotID = StaffSlotSelected.SlotID,
                };
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetStudentDetails(requestpost);
                if (response != null && response.Data != null && response.Data.Count() > 0)
                {
                    // Sorting by Name fixes the order shown in the list and the SNO values
                    // assigned when posting.
                    StudentDetailsList = new ObservableCollection<StudentDetails>(response.Data.OrderBy(x => x.Name));

                    // Inserted before the per-student loop so every index computed below matches
                    // the position in the picker strings built from this same list.
                    StaffAttendanceTypeList.Insert(0, new AttendanceTypes
                    {
                        AttendanceType = "Select reason",
                        Description ="Select reason"
                    });

                    foreach (var item in StudentDetailsList)
                    {
                        // Every student shares this one collection instance rather than a copy per
                        // student.
                        item.AttendanceTypeList = StaffAttendanceTypeList;
                        item.AttendanceTypeString = StaffAttendanceTypeList.Select(x => x.Description).ToList();
                        // A student with no reason (Attendancetype 0) matches the placeholder and
                        // gets index 0; IndexOf returns -1 when no type has this student's
                        // Attendancetype. Students at 0 or -1 are the ones that SelectAll will later
                        // switch between present and absent.
                        item.SelectedIndexAttendanceType = StaffAttendanceTypeList.IndexOf(StaffAttendanceTypeList.Where(x => x.AttendanceTypeId == item.Attendancetype).FirstOrDefault());
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                    return;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Rebuilds the section and slot pickers from the selected class entry, putting a "Section"
        /// or "Slot" placeholder at index 0 of each list and its parallel string list. For example,
        /// sections [A, B] become ListSection [Section, A, B] and ListSectionString ["Section",
        /// "A", "B"], so index 2 selects B.
        /// </summary>
        private void BindSectionAndSlot()
        {
            if (SelectedStaffAttendendace != null)
            {
                if (ListSection == null)
                {
                    ListSection = new ObservableCollection<StaffSecttionAttendanceRequest>();
                }

                ListSection = SelectedStaffAttendendace.Section.ToObservableCollection();
                ListSection.Insert(0, new StaffSecttionAttendanceRequest
                {
                    SubClassficationName = "Section"
                });

                ListSectionString = ListSection.Select(x => x.SubClassficationName).ToObservableCollection();
                // Resets through the setter, which selects the placeholder section and sends
                // "SectionPicker".
                SectionSelectedIndex = 0;

                if (ListSection == null)
                {
                    ListSlot = new ObservableCollection<StaffSlot>();
                }

                ListSlot = SelectedStaffAttendendace.Slot.ToObservableCollection();
                // The placeholder slot has SlotID 0 and sits at index 0, matching what
                // GetClassBtnClickMethod treats as "no slot".
                ListSlot.Insert(0, new StaffSlot
                {
                    SlotName = "Slot",
                    SlotID = 0
                });

                if (ListSlot != null && ListSlot.Count > 0)
                {
                    ListSlotString = ListSlot.Select(x => x.SlotName).ToObservableCollection();
                    // Resets through the setter, so StaffSlotSelected becomes the placeholder and
                    // "SlotSelect" is sent.
                    SectionStaffIndex = 0;
                }
            }
        }


        #endregion
    }
    
}
