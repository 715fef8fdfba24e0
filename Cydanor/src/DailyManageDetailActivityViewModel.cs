/*
 * Drives a page where a user picks a class, section, subject and activity for one day, edits the
 * activity text, and posts it to the server either for all students at once or student by student.
 * LoadData fetches the day's tree of classes, sections, subjects and activities into Data. The
 * user walks down it through four cascading picker indexes, each with a "Select ..." placeholder
 * at position 0. Setting an index rebuilds the next level's list and resets or auto-selects its
 * index, which runs the next setter in turn. The two post commands read the Selected* objects that
 * this cascade leaves behind.
 */
using Cydanor.Business.ServiceCenter.Response;
using System;
using FactoryLib;
using System.Linq;
using System.Threading.Tasks;
using static Cydanor.Business.ServiceCenter.Response.ManageDailyActivityResponse;
using Section = Cydanor.Business.ServiceCenter.Response.ManageDailyActivityResponse.Section;
using Subject = Cydanor.Business.ServiceCenter.Response.ManageDailyActivityResponse.Subject;
using System.Collections.ObjectModel;
using Cydanor.Business;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Cydanor
{
    /// <summary>
    /// View model bound by its page; every settable property raises OnPropertyChanged with its own
    /// name so bindings refresh.
    /// </summary>
    public class DailyManageDetailActivityViewModel : ViewModelBase
    {
        #region Variables
        private ObservableCollection<Business.DailyManageDetailActivity> _dailyManageDetailActivitylList;
        private ObservableCollection<Business.DailyManageDetailActivity> _dailyManageDetailActivitylListToday;
        /// <summary>
        /// Field initializers read the session's classification labels once, when the view model is
        /// created. Validation prompts and placeholders later build text from them, such as "Select
        /// " plus the label.
        /// </summary>
        string year = Session.Instance.ClassificationName;
        string className = Session.Instance.SubClassificationName;
        private bool _isDownloading = false;
        private ObservableCollection<Subject> subjectList = new ObservableCollection<Subject>();
        private ObservableCollection<Section> sectionList = new ObservableCollection<Section>();
        private ObservableCollection<ManageDailyActivityData> data = new ObservableCollection<ManageDailyActivityData>();
        /// <summary>
        /// Formatted as a two-digit day, an abbreviated month name and a four-digit year. LoadData
        /// overwrites it for whichever day it loads.
        /// </summary>
        private string todayDate = DateTime.Today.ToString("dd-MMM-yyyy");
        private ObservableCollection<Section> listSection;
        private ObservableCollection<Activity> listActivity;
        private ObservableCollection<string> listSectionString;
        private int _SectionSelectedIndex;
        /// <summary>
        /// Holds the entry from Data that matches the chosen class picker row. SelectedYearIndex
        /// writes it through the field, so no change notification is raised for it at that point.
        /// </summary>
        private ManageDailyActivityData selectedYearData;
        private int selectedYearIndex;
        private string description;
        private int _SelectedClassIndex;
        private int _SectionSubjectIndex;
        private Subject selectedSubject;
        private int activitySelectedIndex;
        private Activity selectedActivity;
        private DateTime _currentDateOfhomeWork;
        private string dateOfWorkSchedule;
        private bool _hasRecords;
        private bool _isSubjectEnable;
        /// <summary>
        /// Picker item sources; each one holds a "Select ..." placeholder at index 0, so index 0
        /// means nothing is chosen.
        /// </summary>
        private ObservableCollection<string> listYearString = new ObservableCollection<string>();
        private ObservableCollection<string> listClassString = new ObservableCollection<string>();
        private ObservableCollection<string> listSubjectString = new ObservableCollection<string>();
        private ObservableCollection<string> listActivityString = new ObservableCollection<string>();
        private Section _selectedSection;
        private ObservableCollection<Subject> listSubject;
        #endregion

        #region properties
        public ObservableCollection<Business.DailyManageDetailActivity> DailyManageDetailActivitylList { get { return _dailyManageDetailActivitylList; } set { _dailyManageDetailActivitylList = value; OnPropertyChanged("DailyManageDetailActivitylList"); } }
        public string Year { get { return year; } set { year = value; OnPropertyChanged("Year"); } }
        public string ClassName { get { return className; } set { className = value; OnPropertyChanged("ClassName"); } }
        public ObservableCollection<Business.DailyManageDetailActivity> DailyManageDetailActivitylListToday
        {
            get
            {
                return _dailyManageDetailActivitylListToday;
            }
            set
            {
                _dailyManageDetailActivitylListToday = value;
                OnPropertyChanged("DailyManageDetailActivitylListToday");
            }
        }
        public ObservableCollection<Subject> SubjectList
        {
            get
            {
                return subjectList;
            }
            set
            {
                subjectList = value;
                OnPropertyChanged("SubjectList");
            }
        }

        public ObservableCollection<Section> SectionList
        {
            get
            {
                return sectionList;
            }
            set
            {
                sectionList = value;
                OnPropertyChanged("SectionList");
            }
        }
        public ObservableCollection<ManageDailyActivityData> Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
                OnPropertyChanged("Data");
            }
        }
        public string TodayDate
        {
            get
            {
                return todayDate;
            }
            set
            {
                todayDate = value;
                OnPropertyChanged("TodayDate");
            }
        }

        public bool IsDownloading
        {
            get
            {
                return _isDownloading;
            }
            set
            {
                _isDownloading = value;
                OnPropertyChanged("IsDownloading");
            }
        }

        public ObservableCollection<string> ListYearString { get => listYearString; set { listYearString = value; OnPropertyChanged("ListYearString"); } }
        public ObservableCollection<Section> ListSection { get => listSection; set { listSection = value; OnPropertyChanged("ListSection"); } }
        public ObservableCollection<Activity> ListActivity { get => listActivity; set { listActivity = value; OnPropertyChanged("ListActivity"); } }
        public ObservableCollection<string> ListSectionString { get => listSectionString; set { listSectionString = value; OnPropertyChanged("ListSectionString"); } }
        /// <summary>
        /// Second level of the cascade. Here ListSection holds the same placeholder at index 0 as
        /// ListSectionString, so the picker index maps straight onto ListSection without any
        /// offset.
        /// </summary>
        public int SectionSelectedIndex
        {
            get { return _SectionSelectedIndex; }
            set
            {
                // A Xamarin.Forms Picker reports -1 when it has no selection, for example while
                // its ItemsSource is being replaced. That value is ignored, so the stored index
                // and everything below it stay as they were.
                if (value == -1)
                {
                    return;
                }

                _SectionSelectedIndex = value;


                if (value != SectionSelectedIndex)
                    Description = string.Empty;


                // Choosing the placeholder resets the subject and activity levels. Their setters
                // then clear Description, and their picker lists are emptied.
                if (SectionSelectedIndex == 0)
                {
                    SectionSubjectIndex = 0;
                    ActivitySelectedIndex = 0;
                    ListSubjectString = null;
                    ListActivityString = null;
                }
                // A real section is chosen, so its subjects are loaded. BindSubjectFromSection
                // goes on to reset or auto-select the subject index, and that continues down to
                // the activities.
                if (value > 0 && ListSection != null && ListSection.Any())
                {
                    SelectedSection = ListSection.ElementAt(_SectionSelectedIndex);
                    BindSubjectFromSection();
                }

                OnPropertyChanged("SectionSelectedIndex");
                // Broadcasts the change through MessagingCenter under a fixed message name so that
                // any subscriber can react; the other three index setters do the same with their
                // own names.
                MessagingCenter.Send<DailyManageDetailActivityViewModel>(this, "SectionSelect");
            }
        }
        public ManageDailyActivityData SelectedYearData { get => selectedYearData; set { selectedYearData = value; OnPropertyChanged("SelectedYearData"); } }

        /// <summary>
        /// Top of the cascade. The picker list has one more entry than Data because of the
        /// placeholder, so picker row n maps to Data[n - 1].
        /// </summary>
        public int SelectedYearIndex
        {
            get
            {
                return selectedYearIndex;
            }
            set
            {
                selectedYearIndex = value;


                // Selecting the placeholder resets every level below and empties the section,
                // subject and activity pickers. LoadData relies on this when it ends by setting
                // the index to 0.
                if (SelectedYearIndex == 0)
                {
                    SectionSelectedIndex = 0;
                    SectionSubjectIndex = 0;
                    ActivitySelectedIndex = 0;
                    ListSectionString = null;
                    ListSubjectString = null;
                    ListActivityString = null;


                }

                if (value > 0 && Data != null && Data.Any())
                {
                    // Worked example: with ListYearString = ["Select ...", "A", "B"], index 2
                    // selects Data[1], the entry for "B".
                    selectedYearData = Data.ElementAt(selectedYearIndex - 1);
                    BindSectionFromClass();
                }

                OnPropertyChanged("SelectedYearIndex");
                // Unlike the other index setters, this one has no -1 guard, so a -1 is stored and
                // then broadcast like any other value.
                MessagingCenter.Send<DailyManageDetailActivityViewModel>(this, "YearsSelect");
            }
        }
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }
        public int SelectedClassIndex
        {
            get { return _SelectedClassIndex; }
            set
            {
                if (value != SelectedClassIndex)
                    Description = string.Empty;
                _SelectedClassIndex = value; OnPropertyChanged("SelectedClassIndex");
            }
        }
        public ObservableCollection<string> ListClassString
        {
            get { return listClassString; }
            set { listClassString = value; OnPropertyChanged("ListClassString"); }
        }
        public ObservableCollection<string> ListSubjectString
        {
            get { return listSubjectString; }
            set { listSubjectString = value; OnPropertyChanged("ListSubjectString"); }
        }
        /// <summary>
        /// Third level of the cascade. The index maps directly onto ListSubject, whose position 0
        /// is the placeholder subject with SubjectId 0.
        /// </summary>
        public int SectionSubjectIndex
        {
            get
            {
                return _SectionSubjectIndex;
            }
            set
            {
                if (value == -1)
                {
                    return;
                }
                _SectionSubjectIndex = value;

                // Returning to the placeholder subject clears the activity level; the
                // ActivitySelectedIndex setter in turn blanks Description.
                if (SectionSubjectIndex == 0)
                {
                    ActivitySelectedIndex = 0;
                    ListActivityString = null;
                }
                // Picks the subject from ListSubject by the same index and then rebuilds the
                // activity list for it.
                if (value > 0 && ListSection != null && ListSection.Any())
                {
                    SelectedSubject = ListSubject.ElementAt(_SectionSubjectIndex);
                    BindActivityFromSubject();
                }
                OnPropertyChanged("SectionSubjectIndex");
                MessagingCenter.Send<DailyManageDetailActivityViewModel>(this, "SubjectSelect");
            }
        }
        public Subject SelectedSubject { get => selectedSubject; set { selectedSubject = value; OnPropertyChanged("SelectedSubject"); } }
        public ObservableCollection<string> ListActivityString { get => listActivityString; set { listActivityString = value; OnPropertyChanged("ListActivityString"); } }
        /// <summary>
        /// Last level of the cascade. Choosing a real activity copies that activity's Description
        /// into the editable Description text, and choosing the placeholder clears it.
        /// </summary>
        public int ActivitySelectedIndex
        {
            get
            {
                return activitySelectedIndex;
            }
            set
            {
                if (value == -1)
                {
                    return;
                }
                activitySelectedIndex = value;

                // The index maps directly onto ListActivity, because BindActivityFromSubject
                // inserted the placeholder into that list itself.
                if (value > 0 && ListActivity != null && ListActivity.Any())
                {
                    SelectedActivity = ListActivity.ElementAt(ActivitySelectedIndex);
                    Description = SelectedActivity.Description;
                }

                // Index 0 clears Description. This is why both post commands can rely on the later
                // IsNullOrWhiteSpace check only after an activity has been picked.
                if (activitySelectedIndex == 0)
                    Description = string.Empty;
                OnPropertyChanged("ActivitySelectedIndex");
                MessagingCenter.Send<DailyManageDetailActivityViewModel>(this, "ActivitySelect");
            }
        }
        public Activity SelectedActivity { get => selectedActivity; set { selectedActivity = value; OnPropertyChanged("SelectedActivity"); } }

        public DateTime CurrentDateOfhomeWork
        {
            get
            {
                return _currentDateOfhomeWork;
            }
            set
            {
                _currentDateOfhomeWork = value;

                OnPropertyChanged("CurrentDateOfhomeWork");
            }
        }

        public string DateOfWorkSchedule
        {
            get
            {
                return dateOfWorkSchedule;
            }
            set
            {
                dateOfWorkSchedule = value;
                OnPropertyChanged("DateOfWorkSchedule");
            }
        }

        public bool HasRecords
        {
            get
            {
                return _hasRecords;
            }
            set
            {
                _hasRecords = value;
                OnPropertyChanged("HasRecords");
            }
        }

        public bool IsSubjectEnable
        {
            get
            {
                return _isSubjectEnable;
            }
            set
            {
                _isSubjectEnable = value;
                OnPropertyChanged("IsSubjectEnable");
            }
        }

        public Section SelectedSection
        {
            get { return _selectedSection; }
            set
            {
                _selectedSection = value;
                OnPropertyChanged("SelectedSection");
            }
        }
        public ObservableCollection<Subject> ListSubject
        {
            get { return listSubject; }
            set { listSubject = value; OnPropertyChanged("ListSubject"); }
        }
        #endregion
        /// <summary>
        /// Sets the page title and starts loading today's data. LoadData is not awaited here, so
        /// construction returns before the server replies.
        /// </summary>
        public DailyManageDetailActivityViewModel()
        {
            TitleName = "Daily Manage Activity";
            LoadData(DateTime.Today);
        }

        /// <summary>
        /// The command is created on first access and then cached, so bindings always receive the
        /// same Command instance.
        /// </summary>
        private Command postForAllbtnClickCommands;
        public Command PostForAllbtnClickCommands
        {
            get { return postForAllbtnClickCommands ?? (postForAllbtnClickCommands = new Command(() => PostForAllbtnClickCommandsExecute())); }
        }

        private Command postForEachbtnClickCommands;
        public Command PostForEachbtnClickCommands
        {
            get { return postForEachbtnClickCommands ?? (postForEachbtnClickCommands = new Command(async () => await PostForEachbtnClickCommandsExecute())); }
        }

        /// <summary>
        /// Checks the inputs in cascade order and then posts the chosen activity and description
        /// for the whole section. The first failed check shows an alert and stops, so only one
        /// problem is reported at a time.
        /// </summary>
        public async Task PostForAllbtnClickCommandsExecute()
        {
            try
            {
                // Index 0 means the placeholder row is still selected at that level. The message
                // inserts the session's label for that level.
                if (SelectedYearIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select " + Year);
                    return;
                }

                if (SectionSelectedIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select " + className);
                    return;
                }

                if (SectionSubjectIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select subject");
                    return;
                }

                if (ActivitySelectedIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select activity");
                    return;
                }
                if (string.IsNullOrWhiteSpace(Description))
                {
                    await Utilities.ShowOkAlertAsync("Please enter Activity");
                    return;
                }

                // The connection is checked only after every field is valid. This way the user
                // fixes the form first and is not asked to reconnect for an incomplete entry.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                
                // Every identifier comes from the Selected* objects set by the picker cascade.
                // WorkDate uses the "yyyy-M-d" format, so month and day carry no leading zero: day
                // 5 of month 3 becomes year-3-5.
                PostforallstudentRequest PostforallstudentRequest = new PostforallstudentRequest()
                {
                    Id = Session.Instance.SelectedInstitute.InstanceId,
                    UserId = Session.Instance.UserId,
                    ClassID = SelectedYearData.InstanceClassificationId,
                    SectionId = SelectedSection.InstanceSubClassificationId,
                    SubjectId = SelectedSubject.SubjectId,
                    ActivityID = SelectedActivity.ActivityId,
                    Details = Description,
                    WorkDate = CurrentDateOfhomeWork.ToString("yyyy-M-d"),
                    Key = "YOUR_SERVICE_KEY"
                };

                // Only a non-null response with Status equal to ResponseStatus.Success shows the
                // success alert. Any other result just closes the progress dialog.
                PostforallstudentResponse resultFromServer = await RepositoryInitiator<IUserRepository>.Instance.PostActivityForAllStudentResponse(PostforallstudentRequest);
                if ((resultFromServer != null) && resultFromServer.Status == (int)ResponseStatus.Success)
                {
                    ProgressDialog.HideProgress();
                    Utilities.ShowOkAlert("Daily activity created successfully");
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
                // Runs on every path, including the early returns, so the progress dialog is
                // closed however the method ends.
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Runs the same checks as the all-students post, then awaits that post, and then asks the
        /// server for the per-student list. That list is what the next page needs to post an entry
        /// for each student.
        /// </summary>
        public async Task PostForEachbtnClickCommandsExecute()
        {

            try
            {
                if (SelectedYearIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select " + Year);
                    return;
                }

                if (SectionSelectedIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select " + ClassName);
                    return;
                }

                if (SectionSubjectIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select subject");
                    return;
                }

                if (ActivitySelectedIndex == 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select activity");
                    return;
                }
                if (string.IsNullOrWhiteSpace(Description))
                {
                    await Utilities.ShowOkAlertAsync("Please enter Activity");
                    return;
                }

                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                // This call runs its own validation and progress dialog and shows its own success
                // alert before the per-student request is sent.
                await PostForAllbtnClickCommandsExecute();

                // This request carries no UserId, Details or Key; it names the same class,
                // section, subject, activity and work date as the post that just ran.
                PostForEachStudentRequest PostForEachStudentRequest = new PostForEachStudentRequest()
                {
                    id = Session.Instance.SelectedInstitute.InstanceId,
                    ClassID = SelectedYearData.InstanceClassificationId,
                    SectionId = SelectedSection.InstanceSubClassificationId,
                    SubjectId = SelectedSubject.SubjectId,
                    ActivityID = SelectedActivity.ActivityId,
                    WorkDate = CurrentDateOfhomeWork.ToString("yyyy-M-d")
                };

                PostForEachStudentResponse resultFromServer = await RepositoryInitiator<IUserRepository>.Instance.PostActivityForEachStudentResponse(PostForEachStudentRequest);
                if ((resultFromServer != null) && resultFromServer.Status == (int)ResponseStatus.Success)
                {
                    ProgressDialog.HideProgress();
                    // Saves the server's student list and the chosen identifiers in the shared
                    // Session, because the next page reads them from there rather than receiving
                    // them as arguments. WorkDateDisplay keeps the human-readable form of the same
                    // day.
                    Session.Instance.StudetntListForActivity = resultFromServer;
                    Session.Instance.ClassId = SelectedYearData.InstanceClassificationId;
                    Session.Instance.SectionId = SelectedSection.InstanceSubClassificationId;
                    Session.Instance.SubjectId = SelectedSubject.SubjectId;
                    Session.Instance.ActivityID = SelectedActivity.ActivityId;
                    Session.Instance.WorkDate = CurrentDateOfhomeWork.ToString("yyyy-M-d");
                    Session.Instance.WorkDateDisplay = CurrentDateOfhomeWork.ToString("dd-MMM-yyyy");
                    // Opens the per-student page only after the request succeeds; on failure the
                    // user stays on this page with the progress dialog closed.
                    Navigation.Push(ViewFactory.CreatePage<PostforeachstudentViewModel>());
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
                ProgressDialog.HideProgress();
            }
        }
        /// <summary>
        /// Rebuilds the subject list for the section now selected and then lets the
        /// SectionSubjectIndex setter carry the cascade on to activities.
        /// </summary>
        private void BindSubjectFromSection()
        {
            IsSubjectEnable = true;

            if (SelectedSection != null)
            {
                // The ObservableCollection constructor copies the section's subjects into a new
                // list, so inserting the placeholder below leaves the server data in
                // SelectedSection untouched.
                ListSubject = new ObservableCollection<Subject>(SelectedSection.Subject);
            }
            if (ListSubject == null)
            {
                ListSubject = new ObservableCollection<Subject>();
            }
            // The placeholder at position 0 keeps ListSubject aligned with the picker rows, so a
            // picker index can be used on ListSubject directly.
            ListSubject.Insert(0, new Subject { SubjectId = 0, SubjectName = "Select Subject" });
            if (ListSubject != null && ListSubject.Count > 0)
            {
                ListSubjectString = ListSubject.Select(x => x.SubjectName).ToObservableCollection();
                SectionSubjectIndex = 0;

            }
            // A count of 2 means the placeholder plus exactly one real subject, so that subject is
            // selected automatically and its activities load straight away.
            if (ListSubjectString.Count == 2)
            {
                SectionSubjectIndex = 1;
            }
        }

        /// <summary>
        /// Builds the section picker for the chosen class and starts the next step of the cascade
        /// by setting SectionSelectedIndex.
        /// </summary>
        private void BindSectionFromClass()
        {
            if (SelectedYearData != null)
            {
                ListSection = new ObservableCollection<Section>(SelectedYearData.Section);
            }
            if (ListSection == null)
            {
                ListSection = new ObservableCollection<Section>();
            }
            // The placeholder section has no identifier set; it exists only so that row 0 reads
            // "Select " plus the section label.
            ListSection.Insert(0, new Section { SubClassficationName = "Select " + ClassName });
            ListSectionString = ListSection.Select(x => x.SubClassficationName).ToObservableCollection();
            // Setting 0 first clears the subject and activity levels left over from any earlier
            // class before a possible automatic selection.
            SectionSelectedIndex = 0;
            // With exactly one real section (placeholder plus one entry), it is selected
            // automatically, which loads its subjects and may auto-select further down.
            if (ListSectionString.Count == 2)
            {
                SectionSelectedIndex = 1;
            }
        }
        /// <summary>
        /// Rebuilds the activity list for the chosen subject. The picker then starts at the
        /// placeholder, unless only one activity exists.
        /// </summary>
        private void BindActivityFromSubject()
        {

            if (SelectedSubject != null)
            {
                ListActivity = new ObservableCollection<Activity>(SelectedSubject.Activity);

            }
            // With no subject selected, an empty list is used, so the insert below always has a
            // collection to work on and the picker shows only the placeholder.
            if (SelectedSubject == null)
            {
                ListActivity = new ObservableCollection<Activity>();
            }
            ListActivity.Insert(0, new Activity { ActivityName = "Select Activity" });
            ListActivityString = ListActivity.Select(x => x.ActivityName).ToObservableCollection<String>();

            // Resetting to 0 clears Description before any automatic selection fills it from an
            // activity.
            ActivitySelectedIndex = 0;

            // A count of 2 means exactly one real activity. Selecting it fills Description from
            // that activity.
            if (ListActivityString.Count == 2)
            {
                ActivitySelectedIndex = 1;
            }
        }
        /// <summary>
        /// Loads the class tree for the given day into Data and resets the class picker. Data is
        /// only appended to here, so callers that reload must clear it first.
        /// </summary>
        private async Task LoadData(DateTime currentDate)
        {
            try
            {
                ObservableCollection<string> tempYearList = new ObservableCollection<string>();
                // The date moves before any network check, so the shown day changes even when the
                // fetch is skipped or fails.
                CurrentDateOfhomeWork = currentDate;
                TodayDate = CurrentDateOfhomeWork.ToString("dd-MMM-yyyy");
                // The same day is kept in three forms: the DateTime used for posting, a hyphenated
                // label and a spaced label for display.
                DateOfWorkSchedule = currentDate.ToString("dd MMM yyyy");

                // When offline, the method shows an alert and then still falls through to the end.
                // There it replaces the class picker with only the placeholder and resets the
                // selection.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
                else
                {
                    ProgressDialog.ShowProgress("Loading...");
                    
                    ManageDailyActivityResponse resultFromServer = await RepositoryInitiator<IUserRepository>.Instance.GetDailyManageDetailActivityResponse(currentDate.Date);
                    // A response without Data shows "No Daily Activity found." and returns before
                    // the class picker is rebuilt, so the picker keeps its earlier entries.
                    if (resultFromServer.Data != null)
                    {
                        if ((resultFromServer != null) && resultFromServer.Status == (int)ResponseStatus.Success && resultFromServer.Data != null && resultFromServer.Data.Count() > 0)
                        {
                            ProgressDialog.HideProgress();
                            // Each returned class is appended to Data, whose order then matches
                            // the picker rows after the placeholder.
                            foreach (var cls in resultFromServer.Data)
                            {
                                Data.Add(cls);
                            }
                            if (Data != null && Data.Count > 0)
                            {
                                tempYearList = Data.Select(x => x.ClassificationName).ToObservableCollection();
                            }
                        }
                        else
                        {
                            ProgressDialog.HideProgress();
                            // An unsuccessful or empty response with no entries sets HasRecords to
                            // false and returns without rebuilding the picker. A failed status
                            // that still carries entries falls through and leaves only the
                            // placeholder.
                            if (resultFromServer.Data == null || !resultFromServer.Data.Any())
                            {
                                HasRecords = false;
                                return;
                            }

                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync("No Daily Activity found.");
                        return;
                    }
                }

                // The placeholder goes in front so that picker row n lines up with Data[n - 1] in
                // SelectedYearIndex.
                tempYearList.Insert(0, "Select " + Year);
                ListYearString = tempYearList;
                // Setting 0 runs the reset branch of the setter, which clears the section, subject
                // and activity pickers left from the previous day.
                SelectedYearIndex = 0;
            }
            catch (Exception ex)
            {
                // Any exception from the fetch or the cascade is sent to the error log. The
                // finally block still closes the progress dialog.
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        private Command _previousDayTapCommand;
        public Command PreviousDayTapCommand
        {
            get
            {
                return _previousDayTapCommand ?? (_previousDayTapCommand = new Command(async () =>
                {
                    // Data must be cleared before reloading because LoadData only appends. Without
                    // this the previous day's classes would stay in the list and shift the
                    // picker-to-Data mapping.
                    Data.Clear();
                    await LoadData(CurrentDateOfhomeWork.AddDays(-1));
                }));
            }
        }

        private Command _nextDayTapCommand;
        public Command NextDayTapCommand
        {
            get
            {
                return _nextDayTapCommand ?? (_nextDayTapCommand = new Command(async () =>
                {
                    // Moves one day forward from the date currently loaded; like the previous-day
                    // command, it empties Data first.
                    Data.Clear();
                    await LoadData(CurrentDateOfhomeWork.AddDays(1));
                }));
            }
        }
    }
}
