/*
 * Drives a management attendance report screen. On construction it queues LoadData on the main
 * thread, which fetches attendance data for the session user and fills the class, type and report
 * pickers, each headed by a placeholder at index 0. The picker index setters map the chosen index
 * into the matching collection, cascade from class to section, toggle the enable flags and send a
 * MessagingCenter message. GetAttendanceReportCommand checks the selections, copies the chosen
 * class, section, students and report type into Session.Instance, and then pushes one of three
 * pages.
 */
using Cydanor.Business;
using FactoryLib;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Cydanor
{
    public class ManagementAttendanceReportViewModel : ViewModelBase
    {
        #region Property

        /// <summary>
        /// Holds the response data with a "Select Class" placeholder inserted at index 0, so its
        /// indexes match ListClassString and SelectedClassIndex one for one.
        /// </summary>
        ObservableCollection<AttendanceData> mgmtAttendanceDetails;
        public ObservableCollection<AttendanceData> MgmtAttendanceDetails
        {
            set
            {
                mgmtAttendanceDetails = value;
                OnPropertyChanged("MgmtAttendanceDetails");
            }
            get
            {
                return mgmtAttendanceDetails;
            }
        }

        ObservableCollection<StaffSlot> listSlot;
        public ObservableCollection<StaffSlot> ListSlot
        {
            set
            {
                listSlot = value;
                OnPropertyChanged("ListSlot");
            }
            get
            {
                return listSlot;
            }
        }

        ObservableCollection<AttendanceSection> listSection;
        public ObservableCollection<AttendanceSection> ListSection
        {
            set
            {
                listSection = value;
                OnPropertyChanged("ListSection");
            }
            get
            {
                return listSection;
            }
        }

        AttendanceData _selectedMgmtAttendance;
        public AttendanceData SelectedMgmtAttendendace
        {
            set
            {
                _selectedMgmtAttendance = value;
                OnPropertyChanged("SelectedMgmtAttendendace");
            }
            get
            {
                return _selectedMgmtAttendance;
            }
        }
        int _SectionStaffIndex;
        public int SectionStaffIndex
        {
            set
            {
                _SectionStaffIndex = value;
                OnPropertyChanged("SectionStaffIndex");
                // Unlike the class and section setters, this accepts index 0, so the first slot is
                // chosen at 0. An index of -1 leaves StaffSlotSelected as it was. The index must
                // be below ListSlot's count, because ElementAt throws for an index past the end.
                if ((value > -1) && (ListSlot != null) && (ListSlot.Any()))
                {
                    StaffSlotSelected = ListSlot.ElementAt(_SectionStaffIndex);
                }
            }
            get
            {
                return _SectionStaffIndex;
            }
        }

        StaffSlot _staffslot;
        public StaffSlot StaffSlotSelected
        {
            set
            {
                _staffslot = value;
                OnPropertyChanged("StaffSlotSelected");
            }
            get
            {
                return _staffslot;
            }
        }
        bool _isSlotEnable;
        public bool IsSlotEnable
        {
            get
            {
                return _isSlotEnable;
            }
            set
            {
                _isSlotEnable = value;
                OnPropertyChanged("IsSlotEnable");
            }
        }
        ObservableCollection<string> listClassString;
        public ObservableCollection<string> ListClassString
        {
            set
            {
                listClassString = value;
                OnPropertyChanged("ListClassString");
            }
            get
            {
                return listClassString;
            }
        }
        int _SelectedClassIndex;
        public int SelectedClassIndex
        {
            set
            {
                _SelectedClassIndex = value;
                OnPropertyChanged("SelectedClassIndex");
                // Index 0 is the placeholder, so only real classes pass. For example, index 2
                // picks MgmtAttendanceDetails[2], which is the second real class, rebuilds the
                // section list and enables both dependent pickers. The placeholder, -1 or missing
                // data resets the section and slot indexes and disables those pickers, but
                // SelectedSection keeps whatever it held before.
                if ((value > 0) && (MgmtAttendanceDetails != null) && (MgmtAttendanceDetails.Any()))
                {
                    SelectedMgmtAttendendace = MgmtAttendanceDetails.ElementAt(_SelectedClassIndex);
                    BindSectionAndSlot();
                    IsSectionEnable = true;
                    IsSlotEnable = true;
                }
                else
                {
                    SectionSelectedIndex = 0;
                    SectionStaffIndex = 0;
                    IsSectionEnable = false;
                    IsSlotEnable = false;
                }

                // Sent on every assignment, including the reset branch, so subscribers hear about
                // each change and not only about valid picks.
                MessagingCenter.Send(this, "ClassPickerSelect");
            }
            get
            {
                return _SelectedClassIndex;
            }
        }

        ObservableCollection<string> listSectionString;
        public ObservableCollection<string> ListSectionString
        {
            set
            {
                listSectionString = value;
                OnPropertyChanged("ListSectionString");
            }
            get
            {
                return listSectionString;
            }
        }
        int _SectionSelectedIndex;
        public int SectionSelectedIndex
        {
            set
            {
                _SectionSelectedIndex = value;
                OnPropertyChanged("SectionSelectedIndex");
                // Index 0 is the "Select Section" placeholder, so it leaves SelectedSection
                // unchanged rather than clearing it.
                if ((value > 0) && (ListSection != null) && (ListSection.Any()))
                {
                    SelectedSection = ListSection.ElementAt(_SectionSelectedIndex);
                }
                MessagingCenter.Send(this, "SectionPickerSelect");

            }
            get
            {
                return _SectionSelectedIndex;
            }
        }
        AttendanceSection _selectedSection;

        public AttendanceSection SelectedSection
        {
            set
            {
                _selectedSection = value;
                OnPropertyChanged("SelectedSection");
            }
            get
            {
                return _selectedSection;
            }
        }
        bool _isSectionEnable;
        public bool IsSectionEnable
        {
            get
            {
                return _isSectionEnable;
            }
            set
            {
                _isSectionEnable = value;
                OnPropertyChanged("IsSectionEnable");
            }
        }
        ObservableCollection<string> listDateString;
        public ObservableCollection<string> ListDateString
        {
            set
            {
                listDateString = value;
                OnPropertyChanged("ListDateString");
            }
            get
            {
                return listDateString;
            }
        }
        int _SelectedDateIndex;
        public int SelectedDateIndex
        {
            set
            {
                _SelectedDateIndex = value;
                OnPropertyChanged("SelectedDateIndex");
                // Stores the index and signals only; it derives nothing. The list built in
                // LoadData fixes the meaning: 1 is "Today Absentees" and 2 is "Attendance Report".
                MessagingCenter.Send(this, "TypePickerSelected");
            }
            get
            {
                return _SelectedDateIndex;
            }
        }

        ObservableCollection<string> listReportString;
        public ObservableCollection<string> ListReportString
        {
            set
            {
                listReportString = value;
                OnPropertyChanged("ListReportString");
            }
            get
            {
                return listReportString;
            }
        }

        int _reportSelectedIndex;
        public int ReportSelectedIndex
        {
            set
            {
                _reportSelectedIndex = value;
                OnPropertyChanged("ReportSelectedIndex");

                // Index 1 is "Class-wise" in the list built in LoadData. The placeholder (0) and
                // "Student-wise" (2) both leave IsClassWise false.
                if (value == 1)
                {
                    IsClassWise = true;
                }
                else
                {
                    IsClassWise = false;
                }

                MessagingCenter.Send(this, "ReportPickerSelected");
            }
            get
            {
                return _reportSelectedIndex;
            }
        }
        bool _isClassWise;
        public bool IsClassWise
        {
            set
            {
                _isClassWise = value;
                OnPropertyChanged("IsClassWise");
            }
            get
            {
                return _isClassWise;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// LoadData is queued rather than awaited, so the constructor returns before any data
        /// arrives. Every list stays null until the queued call runs.
        /// </summary>
        public ManagementAttendanceReportViewModel()
        {
            TitleName = "Attendance Report";
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LoadData();
            });
        }
        #endregion

        #region Command

        Command _getAttendanceReportCommand;
        /// <summary>
        /// Built lazily on first read and cached, so bindings always receive the same Command
        /// instance.
        /// </summary>
        public Command GetAttendanceReportCommand => _getAttendanceReportCommand ?? (_getAttendanceReportCommand = new Command(async () => await GetAttendanceReportCommandExecute()));
        #endregion

        #region Command Action

        /// <summary>
        /// Replaces ListSection with the selected class's sections plus a placeholder, derives the
        /// picker strings from it and resets the section index. It returns without change when no
        /// class entry is selected.
        /// </summary>
        void BindSectionAndSlot()
        {
            if (SelectedMgmtAttendendace != null)
            {
                if (ListSection == null)
                {
                    ListSection = new ObservableCollection<AttendanceSection>();

                }
                ListSection = SelectedMgmtAttendendace.Section.ToObservableCollection();
                // The placeholder keeps ListSection indexes aligned with the section picker; for
                // example, picker index 1 maps to the first real section.
                ListSection.Insert(0, new AttendanceSection { SubClassficationName = "Select Section" });
                ListSectionString = ListSection.Select(x => x.SubClassficationName).ToObservableCollection();
                // Index 0 sends SectionPickerSelect but does not reassign SelectedSection, so a
                // section chosen under the previous class stays in that property.
                SectionSelectedIndex = 0;
            }
        }

        /// <summary>
        /// The early return when offline still runs the finally block. Because of that, the report
        /// picker is filled and the progress dialog is hidden even when no request is made.
        /// </summary>
        public async Task LoadData()
        {

            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }


                ProgressDialog.ShowProgress("Loading...");

                // The request carries only the session user's id; the server response alone
                // decides which classes appear.
                AttedanceRequest request = new AttedanceRequest() { UserId = Session.Instance.UserId };

                var response = await RepositoryInitiator<IUserRepository>.Instance.GetAttendanceByUserManagement(request);

                // When the response is null or empty, the class and type lists stay unset, and
                // only the report list from the finally block is populated.
                if ((response != null) && (response.Data != null) && (response.Data.Count() > 0))
                {
                    if (MgmtAttendanceDetails == null)
                    {
                        MgmtAttendanceDetails = new ObservableCollection<AttendanceData>();

                    }

                    MgmtAttendanceDetails = response.Data.ToObservableCollection();
                    if (MgmtAttendanceDetails == null)
                    {
                        MgmtAttendanceDetails = new ObservableCollection<AttendanceData>();
                    }

                    // Inserted after the conversion so that the real classes shift to indexes 1
                    // and up, matching the class picker's placeholder.
                    MgmtAttendanceDetails.Insert(0, new AttendanceData { ClassificationName = "Select Class" });

                    if (MgmtAttendanceDetails != null && MgmtAttendanceDetails.Count > 0)
                    {
                        ListClassString = MgmtAttendanceDetails.Select(x => x.ClassificationName).ToObservableCollection();

                        // Setting 0 runs the setter's reset branch: the section and slot pickers
                        // are disabled, and ClassPickerSelect is sent once the data is loaded.
                        SelectedClassIndex = 0;

                        // The order here fixes the meaning of SelectedDateIndex that
                        // GetAttendanceReportCommandExecute relies on: 1 leads to the Today report
                        // and 2 to the Summary report.
                        ObservableCollection<string> listdate = new ObservableCollection<string>();
                        listdate.Add("Select Type");
                        listdate.Add("Today Absentees");
                        listdate.Add("Attendance Report");
                        ListDateString = listdate;
                        SelectedDateIndex = 0;
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every outcome: success, offline return, empty response or exception.
                // Setting ReportSelectedIndex to 0 also sets IsClassWise to false and sends
                // ReportPickerSelected.
                ObservableCollection<string> reportlist = new ObservableCollection<string>();
                reportlist.Add("Select Report");
                reportlist.Add("Class-wise");
                reportlist.Add("Student-wise");
                ListReportString = reportlist;
                ReportSelectedIndex = 0;
                ProgressDialog.HideProgress();
            }
        }


        /// <summary>
        /// The checks run in order: report first, then type for class-wise only, then class and
        /// section for student-wise only. The first failure shows an alert and stops. For example,
        /// Student-wise with a class chosen but the section left at 0 gives "Please select
        /// section."
        /// </summary>
        async Task GetAttendanceReportCommandExecute()
        {
            try
            {

                if (ReportSelectedIndex <= 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select report.");
                    return;

                }

                if (ReportSelectedIndex == 1 && SelectedDateIndex <= 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select type.");
                    return;

                }


                if ((SelectedClassIndex <= 0) && (ReportSelectedIndex == 2))
                {
                    await Utilities.ShowOkAlertAsync("Please select class.");
                    return;
                }


                if ((SectionSelectedIndex <= 0) && (ReportSelectedIndex == 2))
                {
                    await Utilities.ShowOkAlertAsync("Please select section.");
                    return;

                }

                if (ReportSelectedIndex == 2)
                {

                    // The section check above ensures SectionSelectedIndex is above 0 here, so
                    // SelectedSection is the entry that the section setter picked from
                    // ListSection.
                    Session.Instance.AttendenceStudentList = SelectedSection.Student;
                }

                // Class-wise reports do not require a class or section, so both fall back to empty
                // strings when left on their placeholders.
                if (SelectedClassIndex > 0)
                {
                    // This relies on SelectedMgmtAttendendace having been set by the class setter
                    // for the same index; the setter assigns it whenever the index is above 0 and
                    // data exists.
                    Session.Instance.SelectedClass = SelectedMgmtAttendendace.ClassificationName;
                }
                else
                {
                    Session.Instance.SelectedClass = string.Empty;
                }

                if (SectionSelectedIndex > 0)
                {
                    Session.Instance.SelectedSection = SelectedSection.SubClassficationName;
                }
                else
                {
                    Session.Instance.SelectedSection = string.Empty;
                }

                // Type 1 ("Today Absentees") opens the class-wise page. Any other type index opens
                // the summary page. Student-wise always opens the student list page with the
                // Attendance type.
                if (ReportSelectedIndex == 1)
                {
                    if (SelectedDateIndex == 1)
                    {
                        Session.Instance.SelectedReportType = ReportType.Today;
                        Navigation.Push((ViewFactory.CreatePage<MgmtClassWiseAttendanceReportViewModel>()));
                    }
                    else
                    {
                        Session.Instance.SelectedReportType = ReportType.Summary;
                        Navigation.Push((ViewFactory.CreatePage<MgmtClassWiseSummaryAttendanceReportViewModel>()));
                    }
                }
                else
                {
                    // Only ReportSelectedIndex 2 reaches this branch, because 0 was rejected by
                    // the first check. It sets SelectedReportManagementType, not
                    // SelectedReportType, which keeps its previous value.
                    Session.Instance.SelectedReportManagementType = ReportManagementType.Attendance;
                    Navigation.Push((ViewFactory.CreatePage<ManagementAttendanceStudentListViewModel>()));
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
