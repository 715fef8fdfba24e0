/*
 * View model for a fee summary report of one class section. The constructor starts loading fee
 * data for the section stored in the shared Session and the id from IDForFeeManagement, then fills
 * the bindable student list and the total, paid and due strings. ViewCommand hands a chosen
 * student record to Session and opens the student detail page.
 */
using Cydanor.Business;
using FactoryLib;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Cydanor
{
    public class StudenFeeSummeryReportViewModel : ViewModelBase
    {
        private ObservableCollection<StudentFee> studentFeeList;
        /// <summary>
        /// Placeholder text shown until the constructor sets the class and section label.
        /// </summary>
        private string sectionName = "  SECTION NAME  ";
        private string sumTotal;
        private string sumPaid;
        private string sumDue;
        public ObservableCollection<StudentFee> StudentFeeList
        {
            get { return studentFeeList; }
            set
            {
                studentFeeList = value;
                OnPropertyChanged("StudentFeeList");
            }
        }
        public string SectionName { get => sectionName; set { sectionName = value; OnPropertyChanged("SectionName"); } }

        public string SumTotal
        {
            get { return sumTotal; }
            set
            {
                sumTotal = value;
                OnPropertyChanged("SumTotal");
            }
        }

        public string SumPaid
        {
            get { return sumPaid; }
            set
            {
                sumPaid = value;
                OnPropertyChanged("SumPaid");
            }
        }

        public string SumDue
        {
            get { return sumDue; }
            set
            {
                sumDue = value;
                OnPropertyChanged("SumDue");
            }
        }

        private Command viewCommand;
        public StudenFeeSummeryReportViewModel()
        {
            // BindData is not awaited, so the title and section name can be set before the data
            // arrives.
            BindData();
          
            TitleName = "Fee Summary Report";
            // For a classification name "5" and sub-classification name "A", this gives "  Class
            // -5 | A  ".
            SectionName = "  Class -" + Session.Instance.objSelectStd.ClassificationName+ " | "+Session.Instance.SelectedSectionForManagement.SubClassificationName + "  ";
        }
        public Command ViewCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned on
                // later reads.
                return viewCommand ?? (viewCommand = new Command(obj =>
                {
                    ViewCommandExecute(obj);
                }));
            }
        }
        public async void BindData()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    // Returning here still runs the finally block, so HideProgress is called
                    // although no progress was shown.
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                FeeManagementStudentResponce reponceMsg = await RepositoryInitiator<IUserRepository>.Instance.GetStudentList(Convert.ToInt32(Session.Instance.SelectedSectionForManagement.InstanceSubClassificationId),IDForFeeManagement.AcaId);
                // Only the first item of Data is read; a null or empty Data leaves the previous
                // list and sums unchanged.
                if (reponceMsg.Data != null && reponceMsg.Data.Count > 0)
                {
                    // Assigning a new collection goes through the setter, so bound views are
                    // notified of the replaced list.
                    StudentFeeList = new ObservableCollection<StudentFee>(reponceMsg.Data.FirstOrDefault().StudentFee);
                    SumTotal = reponceMsg.Data.FirstOrDefault().SumTotal;
                    SumDue = reponceMsg.Data.FirstOrDefault().SumDue;
                    SumPaid = reponceMsg.Data.FirstOrDefault().SumPaid;
                }

            }
            catch (Exception ex)
            {

                // Failures are only logged; the user sees no message.
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }

        }
        public void ViewCommandExecute(object obj)
        {
            try
            {
                // The command parameter goes through a cast with as, so a non-StudentFee parameter
                // stores null in Session and navigation still happens.
                Session.Instance.StudentDetail = obj as StudentFee;
                Navigation.Push(ViewFactory.CreatePage<StudentDetailViewModel>());
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }
    }
}
