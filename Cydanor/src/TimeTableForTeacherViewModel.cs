/*
 * Drives a timetable screen that shows one day's periods at a time, for a teacher or for a
 * parent/student depending on the logged-in role. The constructor highlights today's day tab and
 * starts an asynchronous load. That load fetches the whole week once, stores it, and filters out
 * today's periods. Later day changes go through the two commands, which re-highlight the tab and
 * filter the stored week without another fetch. Teacher and student sides keep parallel state: a
 * week list, a period list, seven day flags and a grid flag each, while IsTeacherView and
 * IsStudentView pick which side is shown.
 */
using Cydanor.Business;
using Xamarin.Forms;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace Cydanor
{
    public class TimeTableForTeacherViewModel : ViewModelBase
    {
        #region private properties

        /// <summary>
        /// Periods for the teacher's selected day. It is replaced with a new collection on each
        /// successful day change, so the property raises its notification, and it is cleared in
        /// place when a day has no periods.
        /// </summary>
        private ObservableCollection<PeriodDetails> _StaffPeriodsList;
        /// <summary>
        /// The teacher's whole week as returned by the server, with entries matched by dayid.
        /// BindTeacherData fills it, and SelectDayForTeacherCommandExecute only reads it
        /// afterwards, so day switches need no network call.
        /// </summary>
        private ObservableCollection<TimetableGetStaffData> _timetableGetStaffDataList;
        /// <summary>
        /// Day flags for the student/parent tabs. SelectedDayForParent sets exactly one of them
        /// true for a recognised id. _IsMon is declared further down with its own default.
        /// </summary>
        private bool _IsTue;
        private bool _IsWed;
        private bool _IsThus;
        private bool _IsFri;
        private bool _IsSat;
        private bool _IsSun;

        /// <summary>
        /// Teacher-side day flags, kept apart from the student ones and set by
        /// CheckTeacherSelectedDay. _IsTMon is declared further down.
        /// </summary>
        private bool _IsTTue;
        private bool _IsTWed;
        private bool _IsTThus;
        private bool _IsTFri;
        private bool _IsTSat;
        private bool _IsTSun;
        #endregion

        #region public properties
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
        #endregion

        public bool IsMon
        {
            get { return _IsMon; }
            set
            {
                _IsMon = value;
                OnPropertyChanged("IsMon");
            }
        }

        public bool IsTue
        {
            get { return _IsTue; }
            set
            {
                _IsTue = value;
                OnPropertyChanged("IsTue");
            }
        }
        public bool IsWed
        {
            get { return _IsWed; }
            set
            {
                _IsWed = value;
                OnPropertyChanged("IsWed");
            }
        }
        public bool IsThus
        {
            get { return _IsThus; }
            set
            {
                _IsThus = value;
                OnPropertyChanged("IsThus");
            }
        }
        public bool IsFri
        {
            get { return _IsFri; }
            set
            {
                _IsFri = value;
                OnPropertyChanged("IsFri");
            }
        }
        public bool IsSat
        {
            get { return _IsSat; }
            set
            {
                _IsSat = value;
                OnPropertyChanged("IsSat");
            }
        }
        public bool IsSun
        {
            get { return _IsSun; }
            set
            {
                _IsSun = value;
                OnPropertyChanged("IsSun");
            }
        }


        public bool IsTMon
        {
            get { return _IsTMon; }
            set
            {
                _IsTMon = value;
                OnPropertyChanged("IsTMon");
            }
        }

        public bool IsTTue
        {
            get { return _IsTTue; }
            set
            {
                _IsTTue = value;
                OnPropertyChanged("IsTTue");
            }
        }
        public bool IsTWed
        {
            get { return _IsTWed; }
            set
            {
                _IsTWed = value;
                OnPropertyChanged("IsTWed");
            }
        }
        public bool IsTThus
        {
            get { return _IsTThus; }
            set
            {
                _IsTThus = value;
                OnPropertyChanged("IsTThus");
            }
        }
        public bool IsTFri
        {
            get { return _IsTFri; }
            set
            {
                _IsTFri = value;
                OnPropertyChanged("IsTFri");
            }
        }
        public bool IsTSat
        {
            get { return _IsTSat; }
            set
            {
                _IsTSat = value;
                OnPropertyChanged("IsTSat");
            }
        }
        public bool IsTSun
        {
            get { return _IsTSun; }
            set
            {
                _IsTSun = value;
                OnPropertyChanged("IsTSun");
            }
        }

        /// <summary>
        /// Monday starts selected on both sides, so its tab reads as selected until the
        /// constructor's day selection runs. The other day flags start false.
        /// </summary>
        private bool _IsMon=true;
        private bool _IsTMon = true;

        /// <summary>
        /// Day ids run from 1 for Sunday to 7 for Saturday. They match the cases in both
        /// day-selection switches and the dayid compared in the lookups. For example, id 4
        /// (WednesdayId) sets IsWed or IsTWed and picks the week entry whose dayid is 4.
        /// </summary>
        private Int32 mondayId = 2;
        public Int32 MondayId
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
        private Int32 tuesdayId = 3;
        public Int32 TuesdayId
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
        private Int32 wednesdayId = 4;
        public Int32 WednesdayId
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
        private Int32 thurdayId = 5;
        public Int32 ThurdayId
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
        private Int32 fridayId = 6;
        public Int32 FridayId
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
        private Int32 saturdayId = 7;
        public Int32 SaturdayId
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
        private Int32 sundayId = 1;
        public Int32 SundayId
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


        #region private properties

        /// <summary>
        /// Student-side counterparts of the teacher lists. The week list reuses the
        /// TimetableGetStaffData type because the parent endpoint's data is loaded straight into
        /// it.
        /// </summary>
        private ObservableCollection<PeriodDetails> _StudentPeriodsList;
        private ObservableCollection<TimetableGetStaffData> _timetableGetStudentfDataList;
        private bool _IsStudentView;
        /// <summary>
        /// Teacher view is on by default, but the constructor overwrites both view flags according
        /// to the role. Both grid flags start false until a load finds periods.
        /// </summary>
        private bool _IsTeacherView = true;
        private bool _IsStudentGrid;
        private bool _IsTeacherGrid;
        #endregion
        #region public properties
        public ObservableCollection<PeriodDetails> StudentPeriodsList
        {
            get
            {
                return _StudentPeriodsList;
            }
            set
            {
                _StudentPeriodsList = value;
                OnPropertyChanged("StudentPeriodsList");
            }
        }

        public ObservableCollection<TimetableGetStaffData> TimetableGetStudentDataList
        {
            get
            {
                return _timetableGetStudentfDataList;
            }
            set
            {
                _timetableGetStudentfDataList = value;
                OnPropertyChanged("TimetableGetStudentDataList");
            }
        }

        public bool IsStudentView
        {
            get
            {
                return _IsStudentView;
            }
            set
            {
                _IsStudentView = value;
                OnPropertyChanged("IsStudentView");
            }
        }

        public bool IsTeacherView
        {
            get
            {
                return _IsTeacherView;
            }
            set
            {
                _IsTeacherView = value;
                OnPropertyChanged("IsTeacherView");
            }
        }

        /// <summary>
        /// Set true when a loaded or selected student day has periods, and false when it has none
        /// or when the teacher side shows a grid.
        /// </summary>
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

        public bool IsTeacherGrid
        {
            get
            {
                return _IsTeacherGrid;
            }
            set
            {
                _IsTeacherGrid = value;
                OnPropertyChanged("IsTeacherGrid");
            }
        }





        /// <summary>
        /// Chooses the teacher or the parent/student path once, at construction, and that choice
        /// holds for the life of the view model.
        /// </summary>
        public TimeTableForTeacherViewModel()
        {
            #region Initial Navigation Bar setup

            TitleName = "Time Table";

            #endregion

            // An int day id on the same 1–7 scale as the day id fields, used both to highlight
            // today's tab and to pick today's periods.
            int dayID = Session.CurrentDayName();

            // The role test is a case-sensitive substring match on "teacher". Any other role name,
            // and a null or empty one, takes the parent/student path.
            if (!string.IsNullOrEmpty(Session.Instance.CurrentLoginRoleName) && Session.Instance.CurrentLoginRoleName.Contains("teacher"))
            {
                // Today's tab is highlighted before the fetch so the page shows the right day at
                // once. BindTeacherData is async void and returns at its first await, so the view
                // flags below are set before any data arrives.
                CheckTeacherSelectedDay(dayID);
                BindTeacherData();
                IsStudentView = false;
                IsTeacherView = true;
               
            }
            else
            {
                // The same order on the student side: highlight today, start the load, then switch
                // the visible view.
                SelectedDayForParent(dayID);
                BindStudentData();
                IsStudentView = true;
                IsTeacherView = false;
            }
        }
        #region binding commands

        private Command _selectDayForTeacherCommand;
        private Command _SelectstudentDayCommand;
        /// <summary>
        /// Passes its command parameter, expected to be a day id, on to
        /// SelectDayForTeacherCommandExecute.
        /// </summary>
        public Command SelectDayForTeacherCommand
        {
            get
            {
                return _selectDayForTeacherCommand ??
                    new Command(
                        obj =>
                        {
                            SelectDayForTeacherCommandExecute(obj);

                        });
            }
        }
        /// <summary>
        /// Student counterpart: passes its parameter on to SelectDaystudentCommandExecute.
        /// </summary>
        public Command SelectstudentDayCommand
        {
            get
            {
                return _SelectstudentDayCommand ??
                    new Command(
                        obj =>
                        {
                            SelectDaystudentCommandExecute(obj);
                        });
            }
        }

        #endregion

        /// <summary>
        /// Loads the teacher's week and shows today's periods. When the network is offline it shows
        /// an alert and returns without touching any list or flag. Unlike BindStudentData, this
        /// method has no try/catch.
        /// </summary>
        private async void BindTeacherData()
        {
            if (!NetworkProvider.IsAvailable())
            {
                await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                return;
            }
            // One call returns the logged-in user's entire weekly timetable, keyed by the user's
            // id.
            var response = await RepositoryInitiator<IUserRepository>.Instance.GetTimetableStaffList((int)Session.Instance.UserId);
            // On a non-success status, or when the data is null or empty, nothing changes and no
            // message is shown, so any earlier lists and flags stay as they were.
            if (response.Status == (int)ResponseStatus.Success)
            {
                if (response.Data != null && response.Data.Count > 0)
                {
                    TimetableGetStaffDataList = new ObservableCollection<TimetableGetStaffData>(response.Data);
                    // Today is read again after the await. A request that finishes after midnight
                    // therefore shows the new day, and any day picked while the request was
                    // pending is reset to today.
                    int dayID = Session.CurrentDayName();
                    CheckTeacherSelectedDay(dayID);
                    // Takes the first week entry whose dayid equals today. If no entry matches, or
                    // the match has null Periods, an empty list is used instead. Example: today is
                    // 7 and the entries cover only 2–6, so the list is empty and the alert below
                    // appears.
                    StaffPeriodsList = new ObservableCollection<PeriodDetails>(response.Data.Where(s => s.dayid == dayID).FirstOrDefault()?.Periods ?? new List<PeriodDetails>());
                    // An empty day hides both grids and shows an alert. A day with periods shows
                    // the teacher grid and hides the student one.
                    if (StaffPeriodsList.Count == 0)
                    {
                        IsTeacherGrid = false;
                        IsStudentGrid = false;
                        Utilities.ShowOkAlert("No time table available");
                    }
                    else if (StaffPeriodsList.Count > 0)
                    {
                        IsTeacherGrid = true;
                        IsStudentGrid = false;
                    }
                    else
                    {
                        IsTeacherGrid = false;
                    }
                }

            }

        }
        /// <summary>
        /// Loads the parent/student week and shows today's periods. It follows the same flow as
        /// BindTeacherData, but also checks for a null response and logs any exception instead of
        /// letting it escape.
        /// </summary>
        private async void BindStudentData()
        {

            if (!NetworkProvider.IsAvailable())
            {
                await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                return;
            }

            try
            {
                // The parent endpoint takes no user id, so which timetable comes back is decided
                // by the repository or server.
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetTimetableParentList();  

                // A null response, a non-success status, or empty data leaves all state unchanged
                // and shows no message.
                if (response != null && response.Status == (int)ResponseStatus.Success)
                {
                    if (response.Data != null && response.Data.Count > 0)
                    {
                        int dayID = Session.CurrentDayName();

                        // The tab is set before the lists here, while the teacher load sets the
                        // list first. Both end with today's tab and today's periods in place.
                        SelectedDayForParent(dayID);

                        TimetableGetStudentDataList = new ObservableCollection<TimetableGetStaffData>(response.Data);

                        // Same first-match rule as the teacher load: no entry for today, or null
                        // Periods, gives an empty collection rather than null.
                        StudentPeriodsList = new ObservableCollection<PeriodDetails>(response.Data?.Where(s => s.dayid == dayID).FirstOrDefault()?.Periods ?? new List<PeriodDetails>());

                        // An empty day hides both grids and alerts. A day with periods shows the
                        // student grid and hides the teacher one.
                        if (StudentPeriodsList != null && StudentPeriodsList.Count == 0)
                        {
                            IsTeacherGrid = false;
                            IsStudentGrid = false;
                            Utilities.ShowOkAlert("No time table available");
                        }
                        else if (StudentPeriodsList != null && StudentPeriodsList.Count > 0)
                        {
                            IsStudentGrid = true;
                            IsTeacherGrid = false;
                        }
                        else
                        {
                            IsStudentGrid = false;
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
        /// Marks one student day flag true and the other six false for ids 1 to 7. The switch is on
        /// object, so a case matches only a boxed int of that value. Any other value, such as 0 or
        /// 8, matches no case and leaves every flag as it was.
        /// </summary>
        public void SelectedDayForParent(object dayID)
        {
          
            switch (dayID)
            {
                // Each case sets its own day first and then clears the rest, and every assignment
                // raises its own PropertyChanged notification.
                case 2:
                    IsMon = true;
                    IsTue = false;
                    IsWed = false;
                    IsThus = false;
                    IsFri = false;
                    IsSat = false;
                    IsSun = false;
                    break;
                case 3:
                    IsTue = true;
                    IsMon = false;
                    IsWed = false;
                    IsThus = false;
                    IsFri = false;
                    IsSat = false;
                    IsSun = false;
                    break;
                case 4:
                    IsWed = true;
                    IsMon = false;
                    IsTue = false;
                    IsThus = false;
                    IsFri = false;
                    IsSat = false;
                    IsSun = false;
                    break;
                case 5:
                    IsThus = true;
                    IsMon = false;
                    IsTue = false;
                    IsWed = false;
                    IsFri = false;
                    IsSat = false;
                    IsSun = false;
                    break;
                case 6:
                    IsFri = true;
                    IsMon = false;
                    IsTue = false;
                    IsWed = false;
                    IsThus = false;
                    IsSat = false;
                    IsSun = false;
                    break;
                case 7:
                    IsSat = true;
                    IsMon = false;
                    IsTue = false;
                    IsWed = false;
                    IsThus = false;
                    IsFri = false;
                    IsSun = false;
                    break;
                case 1:
                    IsSun = true;
                    IsMon = false;
                    IsTue = false;
                    IsWed = false;
                    IsThus = false;
                    IsFri = false;
                    IsSat = false;
                    break;
            }
        }
        /// <summary>
        /// Teacher-side twin of SelectedDayForParent with the same rules. Only a boxed int from 1
        /// to 7 changes the flags; anything else leaves them untouched.
        /// </summary>
        public void CheckTeacherSelectedDay(object dayID)
        {
         
            switch (dayID)
            {
                // For example, dayID 2 makes IsTMon true and clears the six others, so one teacher
                // tab reads as selected.
                case 2:
                    IsTMon = true;
                    IsTTue = false;
                    IsTWed = false;
                    IsTThus = false;
                    IsTFri = false;
                    IsTSat = false;
                    IsTSun = false;
                    break;

                case 3:
                    IsTTue = true;
                    IsTMon = false;
                    IsTWed = false;
                    IsTThus = false;
                    IsTFri = false;
                    IsTSat = false;
                    IsTSun = false;
                    break;
                case 4:
                    IsTWed = true;
                    IsTMon = false;
                    IsTTue = false;
                    IsTThus = false;
                    IsTFri = false;
                    IsTSat = false;
                    IsTSun = false;
                    break;
                case 5:
                    IsTThus = true;
                    IsTMon = false;
                    IsTTue = false;
                    IsTWed = false;
                    IsTFri = false;
                    IsTSat = false;
                    IsTSun = false;
                    break;
                case 6:
                    IsTFri = true;
                    IsTMon = false;
                    IsTTue = false;
                    IsTWed = false;
                    IsTThus = false;
                    IsTSat = false;
                    IsTSun = false;
                    break;
                case 7:
                    IsTSat = true;
                    IsTMon = false;
                    IsTTue = false;
                    IsTWed = false;
                    IsTThus = false;
                    IsTFri = false;
                    IsTSun = false;
                    break;
                case 1:
                    IsTSun = true;
                    IsTMon = false;
                    IsTTue = false;
                    IsTWed = false;
                    IsTThus = false;
                    IsTFri = false;
                    IsTSat = false;
                    break;
            }
        }

        /// <summary>
        /// Handles a student day change. It re-highlights the tab and then filters the stored week
        /// with no network call. The empty catch below discards any exception from this method
        /// without logging it.
        /// </summary>
        public void SelectDaystudentCommandExecute(object dayID)
        {
            try
            {

                SelectedDayForParent(dayID);
                // Convert.ToInt32 turns the object parameter into an int for the dayid comparison.
                // A null week list, for instance before the load finishes, gives a null result and
                // takes the else branch.
                var response = TimetableGetStudentDataList?.Where(s => s.dayid == Convert.ToInt32(dayID)).FirstOrDefault() ;
                if (response != null && response.Periods.Count > 0)
                {
                    IsStudentGrid = true;
                    // A new collection replaces the old one, so the bound list is rebuilt through
                    // the property notification.
                    StudentPeriodsList = new ObservableCollection<PeriodDetails>(response.Periods);
                }
                else
                {
                    Utilities.ShowOkAlert("No Time Table available");
                    // Clears the existing collection in place rather than replacing it, so
                    // bindings see the removal through collection-change events.
                    StudentPeriodsList.Clear();
                    IsStudentGrid = false;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Handles a teacher day change the same way as the student handler. It differs in two
        /// ways: it checks StaffPeriodsList for null before clearing it, and it logs exceptions
        /// instead of discarding them.
        /// </summary>
        public void SelectDayForTeacherCommandExecute(object dayID)
        {
            try
            {
                CheckTeacherSelectedDay(dayID);
                // Matches the first stored entry with the converted id. The result is null if the
                // week was never loaded or has no entry for that day.
                var response = TimetableGetStaffDataList?.Where(s => s.dayid == Convert.ToInt32(dayID)).FirstOrDefault();
                // Any() is used here, and it passes when the day has at least one period, the same
                // test as the student side's Count > 0.
                if (response != null && response.Periods.Any())
                {
                    IsTeacherGrid = true;
                    StaffPeriodsList = new ObservableCollection<PeriodDetails>(response.Periods);
                }
                else
                {
                    Utilities.ShowOkAlert("No Time Table available");
                    IsTeacherGrid = false;
                    if(StaffPeriodsList!=null)
                    {
                        StaffPeriodsList.Clear();
                    }

                }
            }
            catch (Exception ex)
            {
                // Failures are sent to the error log, and the tab flags already set by
                // CheckTeacherSelectedDay stay as they are.
                Logger.SendErrorLog(ex);
            }
        }
        #endregion
    }
}
