/*
 * Loads and shows the exam results of Session.Instance.SelectedStudent. The constructor starts
 * LoadData without awaiting it. LoadData checks the network, fetches the student's results by
 * UserId, and keeps all of them when Session.Instance.SelectedExam is empty, or otherwise only
 * those whose ExamID equals it.
 */
using System;
using System.Threading.Tasks;
using Cydanor.Business;
using System.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace Cydanor
{
    public class ResultStudentDetailTabularViewModel : ViewModelBase
    {
        private ObservableCollection<ExamDetail> examDetailList;
        public ObservableCollection<ExamDetail> ExamDetailList
        {
            get { return examDetailList; }
            set
            {
                examDetailList = value;
                this.OnPropertyChanged(nameof(ExamDetailList));
            }
        }

        /// <summary>
        /// Read once during construction, so Session.Instance.SelectedStudent must be set before
        /// this view model is created.
        /// </summary>
        private string studentName = Session.Instance.SelectedStudent.Name;
        public string StudentName
        {
            get { return studentName; }
            set
            {
                studentName = value;
                this.OnPropertyChanged(nameof(StudentName));
            }
        }

        public ResultStudentDetailTabularViewModel() : base()
        {
            this.TitleName = "Result Report";
            // Not awaited: the constructor returns at the first await, and LoadData catches its
            // own exceptions.
            this.LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                StudentExamResultResponse response = await RepositoryInitiator<IUserRepository>.Instance.GetStudentExamResults(Session.Instance.SelectedStudent.UserId.ToString());
                if (response != null && response.Data != null)
                {
                    var examDetailListLocal = response.Data.ToObservableCollection<ExamDetail>();
                    if (examDetailListLocal != null && examDetailListLocal.Any())
                    {
                        // SelectedExam is left empty by ResultGetViewModel when the exam picker
                        // stays on its placeholder.
                        if (Helpers.IsEmpty(Session.Instance.SelectedExam))
                        {
                            this.ExamDetailList = examDetailListLocal;
                        }
                        else
                        {
                            // If no exam matches, ExamDetailList becomes an empty collection and
                            // no alert is shown.
                            this.ExamDetailList = examDetailListLocal.Where(x => x.ExamID.Equals(Session.Instance.SelectedExam)).ToObservableCollection<ExamDetail>();
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync("No records found.");
                    }
                }
                else
                {
                    await Utilities.ShowOkAlertAsync("No records found.");
                    ProgressDialog.HideProgress();
                }
            }
            catch(Exception)
            {
            }
            finally
            {
                // Hides the dialog on every path, including the offline return, where it was never
                // shown.
                ProgressDialog.HideProgress();
            }
        }
    }
}
