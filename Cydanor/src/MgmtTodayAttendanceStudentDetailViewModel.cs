/*
 * Loads today's attendance record for the student selected in the session and exposes it for
 * binding. The constructor sets the title and starts LoadData without awaiting it, so the record
 * arrives later through StudentDetail's change notification. LoadData checks connectivity, queries
 * the user repository and formats the first returned record.
 */
using Cydanor.Business;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Cydanor
{
    public class MgmtTodayAttendanceStudentDetailViewModel : ViewModelBase
    {
        StudentInfo _studentDetail;
        public StudentInfo StudentDetail
        {
            get => _studentDetail;
			set
			{
				_studentDetail = value;
				OnPropertyChanged(nameof(StudentDetail));
			}
			
        }

        public MgmtTodayAttendanceStudentDetailViewModel()
        {
			TitleName = "Attendance Report";
			LoadData();
		}

        /// <summary>
        /// Exceptions are caught and discarded, so a failed request leaves StudentDetail unset and
        /// shows no message.
        /// </summary>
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

                var param = new AttedanceRequest();
                // Session.Instance.SelectedStudent must be set before this view model is built.
                param.UserId = (long)Session.Instance.SelectedStudent.UserId;

                var response = await RepositoryInitiator<IUserRepository>.Instance.GetTodayStudentAttendanceReport(param);
                if (response != null)
                {
                    ProgressDialog.HideProgress();


                    if (response.Status == (int)ResponseStatus.Success && response.Data != null && response.Data.Any())
                    {
						StudentDetail = response.Data.FirstOrDefault();

						// Only the first record is used: Percentage "85" becomes "85%" and
						// TodayDate "d" becomes "(d)".
						StudentDetail.Percentage += "%";
						StudentDetail.TodayStatus = StudentDetail.TodayStatus.ToUpper();
						StudentDetail.TodayDate = "(" + StudentDetail.TodayDate + ")";
					}
                    
                    else if (response.Status == (int)ResponseStatus.NotFound && !Helpers.IsEmpty(response.Message))
                    {
                        Utilities.ShowOkAlert(response.Message);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // This also runs after the offline return, before any progress was shown.
                ProgressDialog.HideProgress();
            }
        }


	}
}
