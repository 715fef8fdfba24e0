/*
 * Loads the signed-in user's attendance records when the view model is built and exposes them for
 * binding. The constructor sets the title and starts LoadData. LoadData checks the network, shows
 * a progress dialog and sends a request carrying Session.Instance.UserId through the
 * IUserRepository instance. On success it replaces ListofAttedance with the returned records, and
 * every other outcome ends in an alert.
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
    public class AttendanceViewModel : ViewModelBase
    {
        #region Attributes
        private ObservableCollection<Attedance> _ListofAttedance;
        private Attedance _listSelectedItem;
        #endregion
        #region Properties
        public ObservableCollection<Attedance> ListofAttedance
        {
            get
            {
                return _ListofAttedance;
            }
            set
            {
                _ListofAttedance = value;
                OnPropertyChanged(nameof(ListofAttedance));
            }
        }
        public Attedance ListSelectedItem
        {
            get { return _listSelectedItem; }
            set
            {
                // The assigned value is dropped and null is stored, so after the notification a
                // two-way bound list reads back null and shows no selected row.
                _listSelectedItem = null;
                OnPropertyChanged(nameof(ListSelectedItem));
            }
        }
        #endregion
        #region Constructor
        public AttendanceViewModel()
        {
            TitleName = "Attendance";
            // LoadData is not awaited, so the constructor returns before the request finishes; the
            // list fills in later through its change notification.
            LoadData();
        }
        #endregion
        #region Methods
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
                AttedanceRequest req = new AttedanceRequest
                {
                    UserId = Session.Instance.UserId,

                };
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetAttendanceByUser(req);
                // Records are taken only when Data is non-null and Status equals
                // ResponseStatus.Success; a non-success status with an empty Data list shows "No
                // records Found", otherwise the server's message.
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        ListofAttedance = response.Data.ToObservableCollection();
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        if (response.Data == null || !response.Data.Any())
                {
                    await Utilities.ShowOkAlertAsync("No records Found");
                }
                else await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                    await Utilities.ShowOkAlertAsync("Please enter valid institute name.");
                }
            }
            catch (Exception)
            {
                ProgressDialog.HideProgress();
                await Utilities.ShowOkAlertAsync("Unable to load attendance. Please try again.");
            }
            finally
            {
                // HideProgress is called on every exit path, including the offline early return
                // and the catch.
                ProgressDialog.HideProgress();
            }
        }
        #endregion
    }
}
