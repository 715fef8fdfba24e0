/*
 * Drives a cascading class, section and exam picker for result reports. The constructor starts
 * LoadData on a background task, which fetches the classes, puts a "Select Class" placeholder at
 * index 0 and resets the class index to 0. Each index setter fills the lists of the next level
 * from the selected item and resets that level's index to 0, so choosing a class rebuilds the
 * sections and choosing a section rebuilds the exams. The string lists feed the pickers, each with
 * a placeholder at position 0. GetCommand checks the choices, stores the section's students and
 * the exam id in Session, registers the tabular or graphical page and pushes the student list
 * page.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using Cydanor.Business;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FactoryLib;

namespace Cydanor
{
    public class ResultGetViewModel : ViewModelBase
    {
        /// <summary>
        /// After LoadData this holds a placeholder ResultClass at index 0, so index i here matches
        /// index i in ResultClassStringList.
        /// </summary>
        private ObservableCollection<ResultClass> resultClassList;
        public ObservableCollection<ResultClass> ResultClassList
        {
            get { return resultClassList; }
            set
            {
                resultClassList = value;
                this.OnPropertyChanged(nameof(ResultClassList));
            }
        }

        private ObservableCollection<string> resultClassStringList;
        public ObservableCollection<string> ResultClassStringList
        {
            get { return resultClassStringList; }
            set
            {
                resultClassStringList = value;
                this.OnPropertyChanged(nameof(ResultClassStringList));
            }
        }

        private ResultClass selectedResultClass;
        public ResultClass SelectedResultClass
        {
            get { return selectedResultClass; }
            set
            {
                selectedResultClass = value;
                this.OnPropertyChanged(nameof(SelectedResultClass));
            }
        }

        /// <summary>
        /// Starts at -1 until LoadData sets it to 0. GetCommandExecute's "&lt;= 0" check rejects
        /// both -1 and the placeholder.
        /// </summary>
        private int selectedResultClassIndex = -1;
        public int SelectedResultClassIndex
        {
            get { return selectedResultClassIndex; }
            set
            {
                selectedResultClassIndex = value;
                this.OnPropertyChanged(nameof(SelectedResultClassIndex));
                // Index 0 (the placeholder), or a missing or empty class list, only clears
                // SelectedResultClass.
                if (selectedResultClassIndex > 0 && ResultClassList != null && ResultClassList.Any())
                {
                    // No "- 1" here, because ResultClassList itself holds the placeholder at 0:
                    // picking 1 in the picker gives ResultClassList[1], the first real class.
                    SelectedResultClass = ResultClassList.ElementAt(selectedResultClassIndex);
                    ResultSectionList = SelectedResultClass.SectionList.ToObservableCollection<ResultSection>();
                    if (ResultSectionList != null && ResultSectionList.Any())
                    {
                        // The section names get their own placeholder at 0, while
                        // ResultSectionList does not. This is why the section setter subtracts 1.
                        ResultSectionStringList = ResultSectionList.Select(x => x.SubClassficationName).ToObservableCollection<string>();
                        this.ResultSectionStringList.Insert(0, "Select Section");
                        // This runs the section setter, which clears SelectedResultSection and
                        // returns the section picker to its placeholder.
                        SelectedResultSectionIndex = 0;
                    }
                    else
                    {
                        // A class without sections still gets a one-item list, so the picker shows
                        // only the placeholder.
                        ResultSectionStringList = new ObservableCollection<string>() { "Select Section" };
                        SelectedResultSectionIndex = 0;
                    }
                }
                else
                {
                    SelectedResultClass = null;
                }
            }
        }

        private ObservableCollection<ResultSection> resultSectionList;
        public ObservableCollection<ResultSection> ResultSectionList
        {
            get { return resultSectionList; }
            set
            {
                resultSectionList = value;
                this.OnPropertyChanged(nameof(ResultSectionList));
            }
        }

        private ObservableCollection<string> resultSectionStringList;
        public ObservableCollection<string> ResultSectionStringList
        {
            get 
            {
                // The list is created lazily with its placeholder, so the picker has an entry
                // before any class is chosen. The nested property read below happens after the
                // field is set, so the getter does not recurse.
                if (resultSectionStringList == null)
                {
                    resultSectionStringList = new ObservableCollection<string>();
                    this.ResultSectionStringList.Add("Select Section");
                }
                return resultSectionStringList; 
            }
            set
            {
                resultSectionStringList = value;
                this.OnPropertyChanged(nameof(ResultSectionStringList));
            }
        }

        private ResultSection selectedResultSection;
        public ResultSection SelectedResultSection
        {
            get { return selectedResultSection; }
            set
            {
                selectedResultSection = value;
                this.OnPropertyChanged(nameof(SelectedResultSection));
            }
        }

        private int selectedResultSectionIndex;
        public int SelectedResultSectionIndex
        {
            get { return selectedResultSectionIndex; }
            set
            {
                selectedResultSectionIndex = value;
                // The section list has no placeholder object. Example: strings ["Select
                // Section","A","B"] and a pick of 2 give ResultSectionList[1], section "B".
                if (selectedResultSectionIndex > 0 && ResultSectionList != null && ResultSectionList.Any())
                {
                    SelectedResultSection = ResultSectionList.ElementAt(selectedResultSectionIndex - 1);
                    // The students are stored in Session as soon as a section is picked, and
                    // stored again in GetCommandExecute.
                    Session.Instance.AttendenceStudentList = SelectedResultSection.StudentList;
                    ResultExamList = SelectedResultSection.ExamList.ToObservableCollection<ResultExams>();
                    if (ResultExamList != null && ResultExamList.Any())
                    {
                        ResultExamStringList = ResultExamList.Select(x => x.ExamName).ToObservableCollection<string>();
                        this.ResultExamStringList.Insert(0, "Select Exam");
                        // This resets the exam picker to its placeholder and clears
                        // SelectedResultExam.
                        SelectedResultExamIndex = 0;
                    }
                    else
                    {
                        ResultExamStringList = new ObservableCollection<string>() { "Select Exam" };
                        SelectedResultExamIndex = 0;
                    }
                }
                else
                {
                    // -1 is what a picker reports when it has no selection. It is stored as 0 so
                    // it points at the placeholder. The notification below runs after this
                    // adjustment, so bound views read 0.
                    if (selectedResultSectionIndex == -1)
                    {
                        selectedResultSectionIndex = 0;
                    }
                    SelectedResultSection = null;
                }
                this.OnPropertyChanged(nameof(SelectedResultSectionIndex));
            }
        }

        private ObservableCollection<ResultExams> resultExamList;
        public ObservableCollection<ResultExams> ResultExamList
        {
            get { return resultExamList; }
            set
            {
                resultExamList = value;
                this.OnPropertyChanged(nameof(ResultExamList));
            }
        }

        private ObservableCollection<string> resultExamStringList;
        public ObservableCollection<string> ResultExamStringList
        {
            get 
            {
                // Created lazily with the "Select Exam" placeholder, in the same way as
                // ResultSectionStringList.
                if (resultExamStringList == null)
                {
                    resultExamStringList = new ObservableCollection<string>();
                    this.ResultExamStringList.Add("Select Exam");
                }
                return resultExamStringList; 
            }
            set
            {
                resultExamStringList = value;
                this.OnPropertyChanged(nameof(ResultExamStringList));
            }
        }

        private ResultExams selectedResultExam;
        public ResultExams SelectedResultExam
        {
            get { return selectedResultExam; }
            set
            {
                selectedResultExam = value;
                this.OnPropertyChanged(nameof(SelectedResultExam));
            }
        }

        private int selectedResultExamIndex;
        public int SelectedResultExamIndex
        {
            get { return selectedResultExamIndex; }
            set
            {
                selectedResultExamIndex = value;
                this.OnPropertyChanged(nameof(SelectedResultExamIndex));
                if (selectedResultExamIndex > 0 && ResultExamList != null && ResultExamList.Any())
                {
                    // Subtracts 1 for the placeholder, in the same way as the section setter.
                    SelectedResultExam = ResultExamList.ElementAt(selectedResultExamIndex - 1);
                }
                else
                {
                    // -1 from the picker is stored as 0. Here the notification has already gone
                    // out above with the raw value.
                    if (selectedResultExamIndex == -1)
                    {
                        selectedResultExamIndex = 0;
                    }
                    SelectedResultExam = null;
                }
            }
        }

        private ObservableCollection<string> reportTypeList;
        public ObservableCollection<string> ReportTypeList
        {
            get 
            {
                if (reportTypeList == null)
                {
                    // The order is fixed: 0 is the placeholder, 1 is Tabular and 2 is Graphical.
                    // GetCommandExecute relies on this order.
                    this.reportTypeList = new ObservableCollection<string>();
                    this.reportTypeList.Add("Select Report Type");
                    this.reportTypeList.Add(ResultReportType.Tabular.ToString());
                    this.reportTypeList.Add(ResultReportType.Graphical.ToString());
                }
                return reportTypeList; 
            }
            set
            {
                reportTypeList = value;
                this.OnPropertyChanged(nameof(ReportTypeList));
            }
        }

        /// <summary>
        /// Defaults to 0, the placeholder, until the user picks a report type.
        /// </summary>
        private int selectedReportTypeIndex;
        public int SelectedReportTypeIndex
        {
            get { return selectedReportTypeIndex; }
            set
            {
                selectedReportTypeIndex = value;
                this.OnPropertyChanged(nameof(SelectedReportTypeIndex));
            }
        }

        /// <summary>
        /// Created once, on the first read of GetCommand, and reused after that.
        /// </summary>
        Command _getCommand;


        public ResultGetViewModel() : base()
        {
            this.TitleName = "Result Report";
            // The task is not awaited, so the constructor returns before any data arrives.
            // LoadData's property changes and dialog calls then run on a thread-pool thread.
            Task.Run(async () =>
            {
                await this.LoadData();
            });
        }

        public Command GetCommand
        {
            get
            {
                return _getCommand ?? (_getCommand = new Command(() =>
                {
                    this.GetCommandExecute();
                }));
            }
        }

        public async Task LoadData()
        {
            try
            {
                // The offline path returns early, but the finally block still runs and builds a
                // list that holds only the placeholder.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                ResultFullResponse response = await RepositoryInitiator<IUserRepository>.Instance.GetResultReportFull();
                // A null or empty response leaves ResultClassList unset, so the finally block
                // creates it empty before adding the placeholder.
                if (response != null && response.Data != null && response.Data.Count() > 0)
                {
                    this.ResultClassList = response.Data.ToObservableCollection<ResultClass>();
                }
                else
                {
                    ProgressDialog.HideProgress();
                }
            }
            catch(Exception)
            {
            }
            finally
            {
                // Runs after success, offline, failure and swallowed exceptions alike. The class
                // picker therefore always ends up with at least the "Select Class" entry and index
                // 0.
                if (this.ResultClassList == null)
                {
                    this.ResultClassList = new ObservableCollection<ResultClass>();
                }
                this.ResultClassList.Insert(0, new ResultClass() { ClassificationName = "Select Class" });
                this.ResultClassStringList = this.ResultClassList.Select(x => x.ClassificationName).ToObservableCollection<string>();
                // Goes through the setter, so SelectedResultClass is cleared at index 0.
                this.SelectedResultClassIndex = 0;
                ProgressDialog.HideProgress();
            }
        }

        private void GetCommandExecute()
        {
            try
            {
                // Class and section are required. The exam is optional, and the report type is
                // checked only after the exam is stored.
                if (this.SelectedResultClassIndex <= 0)
                {
                    Utilities.ShowOkAlert("Please select class.");
                    return;
                }
                if (this.SelectedResultSectionIndex <= 0)
                {
                    Utilities.ShowOkAlert("Please select section.");
                    return;
                }
                if (this.SelectedResultExamIndex <= 0)
                {
                    // An empty SelectedExam makes ResultStudentDetailTabularViewModel show every
                    // exam instead of filtering to one.
                    Session.Instance.SelectedExam = string.Empty;
                }
                else
                {
                    Session.Instance.SelectedExam = this.SelectedResultExam.ExamId;
                }
                if (this.SelectedReportTypeIndex <= 0)
                {
                    Utilities.ShowOkAlert("Please select report type.");
                    return;
                }
                // This reads SelectedResultSection, which is non-null here because the section
                // index check above passed.
                Session.Instance.AttendenceStudentList = this.SelectedResultSection.StudentList;
                Session.Instance.SelectedReportManagementType = ReportManagementType.Result;
                // Index 1 is Tabular, following the order in ReportTypeList.
                if (this.SelectedReportTypeIndex == 1)
                {
                    // Both branches register the same view model. Which page appears for
                    // ResultStudentDetailTabularViewModel depends on the registration made most
                    // recently.
                    ViewFactory.Register<ResultStudentDetailTabularPage, ResultStudentDetailTabularViewModel>();
                }
                else
                {
                    ViewFactory.Register<ResultStudentDetailGraphicalPage, ResultStudentDetailTabularViewModel>();
                }
                // The next page is the student list. The result detail page registered above is
                // created later from that list.
                this.Navigation.Push(ViewFactory.CreatePage<ManagementAttendanceStudentListViewModel>());
            }
            catch (Exception)
            {
            }
        }
    }
}
