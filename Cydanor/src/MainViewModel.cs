/*
 * Backs the institute-code entry screen. SearchCommand runs LoadData, which checks connectivity
 * and input, sets the session role flags from the code, and queries the institute repository
 * against a default endpoint. On success it stores the first returned institute in the session and
 * in user preferences, switches the shared service URL to that institute's host, and pushes the
 * user-verification page. Failures are shown as OK alerts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Cydanor.Business;
using FactoryLib;
using Newtonsoft.Json;
using Xamarin.Forms;
using Cydanor.Business.ServiceCenter.Request;

namespace Cydanor
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for the code the user types; the setter raises change notification so
        /// bound controls refresh.
        /// </summary>
        string instituteName;
        public string InstituteName
        {
            get
            {
                return instituteName;
            }
            set
            {
                instituteName = value;
                OnPropertyChanged(nameof(InstituteName));
            }
        }
        public MainViewModel()
        {
            TitleName = "Institute Verification";
            IsBackbtnVisible = false;
            IsHomebtnVisible = false;
        }

        Command searchCommand;
        /// <summary>
        /// Created lazily on first access and then cached; the bool returned by LoadData is
        /// discarded here.
        /// </summary>
        public Command SearchCommand => searchCommand ?? (searchCommand = new Command(async () => await LoadData()));


        public async Task<bool> LoadData()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return true;

                }

                if (Helpers.IsEmpty(InstituteName))
                {
                    await Utilities.ShowOkAlertAsync("Please enter valid Institute Code.");
                    return false;
                }
                // The lowercased, trimmed copy is used only for the driver check; the request
                // below sends InstituteName unchanged.
                var name = InstituteName.ToLower().Trim();
                // Any code containing "-driver", for example "abc-driver", flags a driver session;
                // every other code clears both the driver and management flags.
                if (name.Contains("-driver"))
                {
                    Session.Instance.Role = 5;
                    Session.Instance.IsManagement = false;
                    Session.Instance.IsDriver = true;
                }
                else
                {
                    Session.Instance.Role = 3;
                    Session.Instance.IsManagement = false;
                    Session.Instance.IsDriver = false;
                }

                ProgressDialog.ShowProgress("Loading...");
                // Resets the shared base URL so the lookup goes to the default endpoint instead of
                // a host left by an earlier selection.
                SetDefaultBaseURL();
                var model = new InstituteRequest
                {
                    Name = InstituteName
                };
                var result = await RepositoryInitiator<IInstituteRepository>.Instance.GetInstituteInfo(model);
                if (result != null)
                {
                    // When several institutes come back, only the first is kept.
                    if (result.Status == (int)ResponseStatus.Success && result.Data.Any())
                    {
                        Session.Instance.SelectedInstitute = result.Data.FirstOrDefault();
                        // The selected institute is persisted as JSON under the "InstanceId" key.
                        DependencyService.Get<IUserPreferences>().SetString("InstanceId", JsonConvert.SerializeObject(Session.Instance.SelectedInstitute));
                        var SelectedURL = Session.Instance.SelectedInstitute.BaseURL;
                        Constants.BASE_URL = SelectedURL;
                        ServiceHelper.ServiceUrl = "http://www." + Constants.BASE_URL + "/api";
                        DependencyService.Get<IUserPreferences>().SetString("baseurl", "http://www." + Constants.BASE_URL + "/api");
                        DependencyService.Get<IUserPreferences>().SetString("IsCountrySelected", "yes");
                        Navigation.Push(ViewFactory.CreatePage<UserVerificationViewModel>());
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync(result.Message);
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                    await Utilities.ShowOkAlertAsync("No record found.");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                // Runs on every exit, including exceptions that return false, so the dialog is
                // hidden whichever path was taken.
                ProgressDialog.HideProgress();
            }
        }

        private void SetDefaultBaseURL()
        {
            // Both shared values point at the same default endpoint until an institute is
            // selected.
            Constants.BASE_URL = "http://api.campus-service.example/api/";
            ServiceHelper.ServiceUrl = Constants.BASE_URL;
        }
    }
}
