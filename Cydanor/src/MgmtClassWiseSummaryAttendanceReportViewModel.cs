/*
 * Fetches the class-wise attendance summary when the view model is built, filters it by the
 * session's selected class and section, and publishes the rows as StudentList for binding. The
 * constructor queues LoadData on the main thread, so loading begins after construction returns.
 * Offline state, an empty result and a not-found message each produce an alert instead of a list.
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
	public class MgmtClassWiseSummaryAttendanceReportViewModel : ViewModelBase
	{
		private ObservableCollection<StudentInfo> _studentList;
		public ObservableCollection<StudentInfo> StudentList
		{
			get { return _studentList; }
			set {
				_studentList = value;
				OnPropertyChanged(nameof(StudentList));
			}
		}

		public MgmtClassWiseSummaryAttendanceReportViewModel()
		{
			TitleName = "Attendance Report";
			// A constructor cannot await, so the load is queued on the main thread rather than
			// awaited here.
			Device.BeginInvokeOnMainThread(async () =>
			{
				await LoadData();
			});
		}

		private async Task LoadData()
		{
			try
			{
				// The offline check runs before the progress dialog is shown, so this early return
				// leaves no dialog open.
				if (NetworkProvider.IsAvailable() == false)
				{
					await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
					return;
				}
				ProgressDialog.ShowProgress("Loading...");

				var response = await RepositoryInitiator<IUserRepository>.Instance.GetClassWiseSummaryAttendanceReport();
				if (response is object)
                {
					ProgressDialog.HideProgress();
					if (response.Status == (int)ResponseStatus.Success && response.Data is object && response.Data.Any())
					{
						// When both class and section are selected, rows must match both; when
						// only one is selected, only that one is matched; with neither, all rows
						// are kept. Matching ignores case through ToLower, so a selected class "V"
						// matches a row named "v".
						if (!Session.Instance.SelectedClass.IsEmpty() && !Session.Instance.SelectedSection.IsEmpty())
						{
							StudentList = Logger.ToObservableCollection(response.Data.Where(x => x.ClassificationName.ToLower().Equals(Session.Instance.SelectedClass.ToLower()) && x.SubClassificationName.ToLower().Equals(Session.Instance.SelectedSection.ToLower())));
						}
						else if ((!Session.Instance.SelectedClass.IsEmpty()))
						{
							StudentList = Logger.ToObservableCollection(response.Data.Where(x => x.ClassificationName.ToLower().Equals(Session.Instance.SelectedClass.ToLower())));
						}
						else if ((!Session.Instance.SelectedSection.IsEmpty()))
						{
							StudentList = Logger.ToObservableCollection(response.Data.Where(x => x.SubClassificationName.ToLower().Equals(Session.Instance.SelectedSection.ToLower())));
						}
						else
						{
							StudentList = Logger.ToObservableCollection(response.Data);
						}						

						// A filter that matches nothing yields an empty collection, which triggers
						// this alert.
						if (StudentList is null || !StudentList.Any())
						{
							Utilities.ShowOkAlert("No records found.");
						}
					}
					else if (response.Status == (int)ResponseStatus.NotFound && !response.Message.IsEmpty())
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
				// The dialog is hidden here on every path, including a null response or an
				// exception swallowed by the empty catch.
				ProgressDialog.HideProgress();
			}
		}
	}
}
