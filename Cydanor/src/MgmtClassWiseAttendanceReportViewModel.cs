/*
 * Loads today's class-wise attendance report into a bindable student list, narrowed by the class
 * and section held in the shared Session. The constructor only queues LoadData on the UI thread,
 * so StudentList is filled after construction and bound views learn of it through change
 * notification. LoadData checks connectivity, shows progress, fetches, filters and alerts when
 * nothing remains.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    public class MgmtClassWiseAttendanceReportViewModel : ViewModelBase
    {
        private ObservableCollection<StudentInfo> _studentList;

        public ObservableCollection<StudentInfo> StudentList
        {
            get { return _studentList; }
            set { _studentList = value; OnPropertyChanged("StudentList"); }
        }

        /// <summary>
        /// Built once at construction, so the date, formatted month-day-year, does not advance
        /// while the view model lives.
        /// </summary>
        private string _reportTypeText = Session.Instance.SelectedReportType.ToString() + "(" + DateTime.Now.ToString("MM-dd-yyyy") + "):";

        public string ReportTypeText
        {
            get { return _reportTypeText; }
            set { _reportTypeText = value; OnPropertyChanged("ReportTypeText"); }
        }

        public MgmtClassWiseAttendanceReportViewModel()
        {
            TitleName = "Today Absentees";
            // The constructor returns before loading finishes; alerts and dialogs in LoadData run
            // on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LoadData();
            });
        }

        private async Task LoadData()
        {
            try
            {
                // When offline, only an alert is shown and StudentList stays null; the finally
                // block still runs.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetClassWiseTodayAttendanceReport();
                if (null != response)
                {
                    ProgressDialog.HideProgress();
                    if (response.Status == (int)ResponseStatus.Success && response.Data != null && response.Data.Any())
                    {
                        // Matching is case-insensitive through ToLower: with class and section
                        // both set a record must match both, with one set only that one, and with
                        // neither all records are kept.
                        if (!Helpers.IsEmpty(Session.Instance.SelectedClass) && !Helpers.IsEmpty(Session.Instance.SelectedSection))
                        {
                            StudentList = response.Data.Where(x => x.ClassificationName.ToLower().Equals(Session.Instance.SelectedClass.ToLower()) && x.SubClassificationName.ToLower().Equals(Session.Instance.SelectedSection.ToLower())).ToObservableCollection();
                        }
                        else if (!Helpers.IsEmpty(Session.Instance.SelectedClass))
                        {
                            StudentList = response.Data.Where(x => x.ClassificationName.ToLower().Equals(Session.Instance.SelectedClass.ToLower())).ToObservableCollection();
                        }
                        else if (!Helpers.IsEmpty(Session.Instance.SelectedSection))
                        {
                            StudentList = response.Data.Where(x => x.SubClassificationName.ToLower().Equals(Session.Instance.SelectedSection.ToLower())).ToObservableCollection();
                        }
                        else
                        {
                            StudentList = response.Data.ToObservableCollection();
                        }
                        // Alerts when filtering leaves nothing, such as a selected section absent
                        // from the response.
                        if (null == StudentList || !StudentList.Any())
                        {
                            Utilities.ShowOkAlert("No records found.");
                        }
                    }
                    else if (response.Status == (int)ResponseStatus.NotFound && !Helpers.IsEmpty(response.Message))
                    {
                        // Other statuses, or NotFound without a message, leave the list unchanged
                        // without an alert.
                        Utilities.ShowOkAlert(response.Message);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every exit path, including after exceptions, which the empty catch
                // discards.
                ProgressDialog.HideProgress();
            }
        }
    }
}
