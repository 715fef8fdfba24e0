/*
 * Loads one student's fee summary and exposes it as bindable properties for display. The
 * constructor starts BindData without awaiting it, then fills the name, class, section and roll
 * number from the shared Session. BindData checks the network and shows a progress dialog. It then
 * requests fee details for the session student's UserId and IDForFeeManagement.AcaId, and copies
 * the first result's fee rows and totals into the properties.
 */
using Cydanor.Business;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cydanor
{
    public class StudentDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced as a whole with a new collection on each successful load, so the view gets one
        /// change notification rather than per-item ones.
        /// </summary>
        private ObservableCollection<StudentFeeDetail> studentFeeDetailList;
        public ObservableCollection<StudentFeeDetail> StudentFeeDetailList
        {
            get { return studentFeeDetailList; }
            set
            {
                studentFeeDetailList = value;
                OnPropertyChanged(nameof(StudentFeeDetailList));
            }
        }
        private string studentName;
        public string StudentName
        {
            get { return studentName; }
            set
            {
                studentName = value;
                OnPropertyChanged(nameof(StudentName));
            }
        }
        private string studentClass;
        public string StudentClass
        {
            get { return studentClass; }
            set
            {
                studentClass = value;
                OnPropertyChanged(nameof(StudentClass));
            }
        }
        private string studentSection;
        public string StudentSection
        {
            get { return studentSection; }
            set
            {
                studentSection = value;
                OnPropertyChanged(nameof(StudentSection));
            }
        }
        private string studentRollno;
        public string StudentRollno
        {
            get { return studentRollno; }
            set
            {
                studentRollno = value;
                OnPropertyChanged(nameof(StudentRollno));
            }
        }
        /// <summary>
        /// The totals are kept as strings exactly as the service returns them; no arithmetic or
        /// formatting is done here.
        /// </summary>
        private string sumTotal;
        public string SumTotal
        {
            get { return sumTotal; }
            set
            {
                sumTotal = value;
                OnPropertyChanged(nameof(SumTotal));
            }
        }
        private string sumPaid;
        public string SumPaid
        {
            get { return sumPaid; }
            set
            {
                sumPaid = value;
                OnPropertyChanged(nameof(SumPaid));
            }
        }
        private string sumDue;
        public string SumDue
        {
            get { return sumDue; }
            set
            {
                sumDue = value;
                OnPropertyChanged(nameof(SumDue));
            }
        }
        public StudentDetailViewModel()
        {
            // BindData is async void, so it returns at its first await and the Session lookups
            // below run while the fee request may still be pending.
            BindData();
            TitleName = "Fee Summary Report";
            StudentName = Session.Instance.StudentDetail.FirstName;
            StudentClass = Session.Instance.objSelectStd.ClassificationName;
            StudentSection = Session.Instance.SelectedSectionForManagement.SubClassificationName;
            StudentRollno = Session.Instance.StudentDetail.RollNo;
        }
        public async void BindData()
        {

            try
            {
                // When offline, an alert is shown and the method returns; the finally block still
                // calls HideProgress even though no progress was shown.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");
                FeeManagementStudentDetailResponce resposne = await RepositoryInitiator<IUserRepository>.Instance.GetStudentFeeDetail(Session.Instance.StudentDetail.UserId, IDForFeeManagement.AcaId);

                // Only the first entry of Data is used. With null or empty Data the list and sums
                // keep their earlier values, which are null on a new instance.
                if (resposne.Data != null && resposne.Data.Count > 0)
                {
                    StudentFeeDetailList = new ObservableCollection<StudentFeeDetail>(resposne.Data.FirstOrDefault().StudentFee);
                    SumTotal = resposne.Data.FirstOrDefault().SumTotal;
                    SumDue = resposne.Data.FirstOrDefault().SumDue;
                    SumPaid = resposne.Data.FirstOrDefault().SumPaid;
                }

            }
            catch (Exception exc)
            {
                // Any exception from the request or the copy is logged and not rethrown, so the
                // screen simply stays unfilled.
                Logger.SendErrorLog(exc);

            }

            finally
            {
                ProgressDialog.HideProgress();
            }
        }

    }
}
