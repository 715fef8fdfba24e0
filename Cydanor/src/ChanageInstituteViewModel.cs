/*
 * Backs a screen where the user switches to a different institute. On construction it loads the
 * institute list from the user repository and selects the entry whose SelectedInstitute flag is 1.
 * Changing the selection moves that flag so only the chosen entry carries it. Confirm validates
 * the user against the chosen institute, saves the returned users and the institute to preferences
 * and Session, then opens the user-selection page. Cancel just pops the page.
 */
using Cydanor.Business;
using FactoryLib;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Xamarin.Forms;
using Cydanor.Business.ServiceCenter.Response;
namespace Cydanor
{
    public class ChanageInstituteViewModel : ViewModelBase
    {
        #region Properties        
        private ObservableCollection<InstituteDetail> instituteDetailList;
        public ObservableCollection<InstituteDetail> InstituteDetailList
        {
            get => instituteDetailList;
            set { instituteDetailList = value; OnPropertyChanged(nameof(InstituteDetailList)); }
        }
        private InstituteDetail selectedInstitute;

        public InstituteDetail SelectedInstitute
        {
            get => selectedInstitute;
            // The setter loops over the backing list, so the list must already be assigned before
            // a non-null selection is set; BindData assigns the list first and then the selection.
            set
            {
                selectedInstitute = value;
                if (this.SelectedInstitute != null)
                {

                    foreach (InstituteDetail institute in this.instituteDetailList)
                    {
                        institute.SelectedInstitute = 0;
                    }
                    // For example, if entry A was flagged 1 and B is chosen, the loop sets A to 0
                    // and this line sets B to 1.
                    this.SelectedInstitute.SelectedInstitute = 1;

                }
                OnPropertyChanged(nameof(SelectedInstitute));
            }
        }
        #endregion

        #region Properties
        public ChanageInstituteViewModel()
        {
            TitleName = "Change Institute";
            // BindData is async void and is not awaited, so the list arrives after the constructor
            // returns.
            this.BindData();
        }

        private Command cancleCommand;
        public Command CancleCommand
        {
            get { return cancleCommand ?? (cancleCommand = new Command(() => { this.CancleCommandExecute(); })); }
        }

        private Command confirmCommand;
        public Command ConfirmCommand
        {
            get { return confirmCommand ?? (confirmCommand = new Command(() => { this.ConfirmCommandExecute(); })); }
        }
        #endregion
        #region Methods
        public async void BindData()
        {
            try
            {
                // When offline, only an alert is shown and the list stays unset; the finally block
                // still runs on this return.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                var responceItems = await RepositoryInitiator<IUserRepository>.Instance.GetInstituteDetail();
                // The list is replaced only on HTTP 200 with at least one item; any other result
                // leaves the previous list as it was.
                if (responceItems.Status == (int)HttpStatusCode.OK)
                {
                    if (responceItems.Data != null && responceItems.Data.Count > 0)
                    {
                        this.InstituteDetailList = new ObservableCollection<InstituteDetail>(responceItems.Data);
                        // FirstOrDefault yields null when no entry is flagged, and the setter then
                        // skips the flag loop.
                        this.SelectedInstitute = this.instituteDetailList.Where(x => x.SelectedInstitute == 1).FirstOrDefault();
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        private void CancleCommandExecute()
        {
            // Leaves Session and stored preferences unchanged.
            this.Navigation.Pop();
        }

        private async void ConfirmCommandExecute()
        {
            if (this.SelectedInstitute == null)
            {
                Utilities.ShowOkAlert("Please select valid instiute");
                return;
            }
            try
            {
            var request = new ValidateUserRequest();
            request.InstanceId = (long)this.SelectedInstitute.InstanceId;
            request.Type = 3;
            request.Mobile = Session.Instance.MobileNumber;
            var responceItems = await RepositoryInitiator<IUserRepository>.Instance.ValidateUser(request);
            // A null response does nothing at all, with no alert and no navigation.
            if (responceItems != null)
            {
                if (responceItems.Status == (int)HttpStatusCode.OK)
                {
                    // ToList stores a separate list in Session, which is then persisted as JSON
                    // under the "UsersList" key.
                    Session.Instance.UsersList = responceItems.Data.ToList();
                    DependencyService.Get<IUserPreferences>().SetString("UsersList", JsonConvert.SerializeObject(Session.Instance.UsersList));
                    Institute institute = new Institute();
                    institute.InstanceId = this.selectedInstitute.InstanceId;
                    institute.InstanceName = this.SelectedInstitute.InstituteName;
                    var jsonRes = JsonConvert.SerializeObject(institute);
                    // The institute id and name are saved together as JSON under the "InstanceId"
                    // key.
                    DependencyService.Get<IUserPreferences>().SetString("InstanceId", jsonRes);
                    // Session's existing SelectedInstitute object is updated in place rather than
                    // replaced.
                    Session.Instance.SelectedInstitute.InstanceId = this.SelectedInstitute.InstanceId;
                    Session.Instance.SelectedInstitute.InstanceName = this.SelectedInstitute.InstituteName;
                    // The user-selection page opens only after both the preferences and Session
                    // have been updated.
                    this.Navigation.Push(ViewFactory.CreatePage<UsersListForSelectionViewModel>());
                }
                else
                {
                    // A non-200 status shows the same message as confirming with nothing selected.
                    Utilities.ShowOkAlert("Please select valid instiute");
                }
            }
            }
            catch (Exception ex)
            {
                // Any failure in the request or storage is logged, and a generic retry message is
                // shown instead of navigating.
                Logger.SendErrorLog(ex);
                Utilities.ShowOkAlert("Unable to change institute. Please try again.");
            }
        }
        #endregion
    }
}
