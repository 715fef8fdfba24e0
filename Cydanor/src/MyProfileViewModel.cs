/*
 * Loads and shows the signed-in user's profile, lets the user switch among the profiles held in
 * the session, and handles logout and the move to the edit page. The constructor starts
 * LoadUserDetail for Session.Instance.UserId and reads the classification labels from user
 * preferences, while LoadUserDetail fills the bound properties from the user repository. Setting
 * UserSelectedIndex above zero runs SetCurrentUserProfile, which unregisters the device for the
 * current user, switches Session.Instance.UserId and the stored "UserId" preference, then reloads
 * through LoadUserDetailOnChange, which registers the device again. Logout unregisters the device,
 * removes the user preferences and replaces the main page.
 */
using System;
using System.Linq;


using System.Threading.Tasks;
using Cydanor.Business;
using FactoryLib;
using Plugin.DeviceInfo;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Cydanor
{
    public class MyProfileViewModel : ViewModelBase

    {
        /// <summary>
        /// Detail list from the last successful fetch; UserDetails is set to its first element.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<UserDetail> _ListOfUserDetail;

        /// <summary>
        /// Picker entries: element 0 is the "Change profile" placeholder, followed by one
        /// "FirstName LastName" per session user in list order, so picker index i maps to UsersList
        /// element i - 1.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<string> _listOfUserString;

        private UserDetail _userDetails;

        private string _currentversion;
        
        private int _height;
        private string _classData;
        private string _ipaddress;
        private string _subclassData;
        private UriImageSource _userPhoto;
        private Command logoutCommand;
        private Command editCommand;

        public MyProfileViewModel()
        {
            TitleName = "Profile";
            // The load is started without being awaited, so the constructor returns and the labels
            // below are set before the fetch finishes; its results reach the view later through
            // property change notifications.
            LoadUserDetail(Session.Instance.UserId);
            string classname= DependencyService.Get<IUserPreferences>().GetString("ClassificationName");
            string subclassname = DependencyService.Get<IUserPreferences>().GetString("SubClassificationName");
            // A colon is appended to form a label, e.g. "Class" becomes "Class:".
            ClassData =classname+ ":";
            SubClassData = subclassname + ":";
          
        }

        public System.Collections.ObjectModel.ObservableCollection<UserDetail> ListOfUserDetail
        {
            get { return _ListOfUserDetail; }
            set
            {
                _ListOfUserDetail = value;
                OnPropertyChanged();
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> ListOfUserString
        {
            get { return _listOfUserString; }
            set
            {
                _listOfUserString = value;
                OnPropertyChanged();
            }
        }
        public UserDetail UserDetails { get => _userDetails; set { _userDetails = value; OnPropertyChanged(); } }

        public string CurrentVersion { get => _currentversion; set { _currentversion = value; OnPropertyChanged(); } }
        
        public int Height { get => _height; set { _height = value; OnPropertyChanged(); } }
        public string ClassData { get => _classData; set { _classData = value; OnPropertyChanged(); } }
        public string IPAddress { get => _ipaddress; set { _ipaddress = value; OnPropertyChanged(); } }
        public string SubClassData { get => _subclassData; set { _subclassData = value; OnPropertyChanged(); } }

        public UriImageSource UserPhoto { get => _userPhoto; set { _userPhoto = value; OnPropertyChanged(); } }

        public Command LogoutCommand
        {
            get
            {
                // The command is created on first access and cached, so every later read returns
                // the same instance.
                return logoutCommand ?? (logoutCommand = new Command(async () => { await LogoutCommandExecute(); }));
            }
        }
        public Command EditCommand
        {
            get
            {
                return editCommand ?? (editCommand = new Command(async () => { await EditCommandExecute(); }));
            }
        }
        private int _userSelectedIndex;
       
      
        private bool _isMoreProfile;
        private string _roleText;

        public int UserSelectedIndex { get => _userSelectedIndex;
            set { _userSelectedIndex = value;
                // Index 0 is the placeholder, so only a real profile choice starts a switch.
                // LoadUserDetail sets the index back to 0 after rebuilding the list, and that does
                // not trigger a switch. The switch is not awaited, so the change notification
                // fires before it completes.
                if(value > 0)
                {
                    SetCurrentUserProfile(_userSelectedIndex);
                }
              
                OnPropertyChanged(); } }

   
      
        public bool IsMoreProfile { get => _isMoreProfile; set { _isMoreProfile = value; OnPropertyChanged(); } }
        public string RoleText { get => _roleText;
            set
            { _roleText= value; OnPropertyChanged(); } }

        /// <summary>
        /// Fetches the details for userId, shows progress and alerts, and on success sets the
        /// photo, role label, app version, picker list, multi-profile flag and the session's edit
        /// link.
        /// </summary>
        private async Task LoadUserDetail(long userId)
        {
            // Placeholder with LogOut = 0 so bindings have a non-null object while the fetch runs
            // or if it fails.
            UserDetails = new UserDetail() { LogOut = 0 };
            try
            {
                // When offline the method returns before any progress dialog is shown, so there is
                // nothing to hide.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");

                UserDetailRequest req = new UserDetailRequest()
                {
                    UserId = userId,
                    DeviceId = CrossDeviceInfo.Current.Id
                };
                
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetUserDetail(req);

                if (response.Data != null)
                {
                    // The outer check already ensures Data is non-null; this also requires a
                    // Success status and at least one item, and anything else falls to the alert
                    // branch below.
                    if (response.Status == (int)ResponseStatus.Success && response.Data != null && response.Data.Count() > 0)
                    {
                        ListOfUserDetail = response.Data.ToObservableCollection();
                        UserDetails = ListOfUserDetail.FirstOrDefault();
                       
                        // A forced logout is awaited here, but the steps after it still run and
                        // set properties on this view model.
                        if (UserDetails.ForceLogOut == 1)
                        {
                          await  LogoutCommandExecute();
                        }
                        if (!string.IsNullOrWhiteSpace(UserDetails.Photo))
                        {
                            // new Uri throws UriFormatException for a string that is not an
                            // absolute URI; the catch below ends the load, leaving the properties
                            // after this point unset.
                            UserPhoto = new UriImageSource() { Uri = new Uri(UserDetails.Photo) };
                        }
                        // Trimmed, lower-cased comparison, so " Student " also selects the student
                        // label.
                        if (UserDetails.RoleName.Trim().ToLower() == "student")
                        {
                            RoleText = "Roll / Admn Number:";
                        }
                        else
                        {
                            RoleText = "Employee ID:";

                        }
                        CurrentVersion = Xamarin.Essentials.VersionTracking.CurrentVersion;
                    
                        if (Session.Instance.UsersList != null && Session.Instance.UsersList.Any())
                        {
                            var list = new System.Collections.ObjectModel.ObservableCollection<string>();
                            foreach (var item in Session.Instance.UsersList)
                            {
                                list.Add(item.FirstName + " " + item.LastName);
                            }
                            // The placeholder goes in after the names, e.g. users "A B" and "C D"
                            // give ["Change profile", "A B", "C D"].
                            list.Insert(0, "Change profile");
                            ListOfUserString = list;
                            // Shows the placeholder in the picker; the setter does not switch
                            // profiles for 0.
                            UserSelectedIndex = 0;
                        }

                        // More than two entries means at least two real profiles besides the
                        // placeholder. The ShowMultipleProfile check below assigns IsMoreProfile
                        // again, so the server flag decides its final value.
                        if (ListOfUserString != null && ListOfUserString.Count() > 2)
                        {
                            IsMoreProfile = true;
                        }
                        else
                        {
                            IsMoreProfile = false;
                        }
                        // Saved in the session for use outside this view model.
                        Session.Instance.EditProfileLink = UserDetails.EditProfileURL;

                        if (UserDetails.ShowMultipleProfile == 0)
                        {
                            IsMoreProfile = false;
                        }
                        else
                        {
                            IsMoreProfile = true;
                        }

                        // Returning inside try still runs the finally block, which hides the
                        // progress dialog.
                        return;
                    }
                    else
                    {
                        // Hidden before the alert so the dialog does not cover it; finally hides
                        // it again.
                        ProgressDialog.HideProgress();
                      
                        if (response.Data == null)
                        {
                          await  Utilities.ShowOkAlertAsync("Please enter valid User Id.");
                            return;
                        }
                        else
                        {
                          await  Utilities.ShowOkAlertAsync(response.Message);
                            return;
                        }
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                  await  Utilities.ShowOkAlertAsync("Please enter valid User Id.");
                    return;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception ends the load without an alert; finally still hides the progress
                // dialog.
                return;
            
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }
        /// <summary>
        /// Reload used after a profile switch. It skips the placeholder reset, the forced-logout
        /// check, the version and the picker rebuild, uses "Roll No:" as the student label, and on
        /// success registers the device for the new user.
        /// </summary>
        private async Task LoadUserDetailOnChange(long userId)
        {
           
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");

                UserDetailRequest req = new UserDetailRequest()
                {
                    UserId = userId,
                    DeviceId = CrossDeviceInfo.Current.Id
                };

                var response = await RepositoryInitiator<IUserRepository>.Instance.GetUserDetail(req);


                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success && response.Data != null && response.Data.Count() > 0)
                    {
                        ListOfUserDetail = response.Data.ToObservableCollection();
                        UserDetails = ListOfUserDetail.FirstOrDefault();

                        if (!string.IsNullOrWhiteSpace(UserDetails.Photo))
                        {
                            UserPhoto = new UriImageSource() { Uri = new Uri(UserDetails.Photo) };
                        }
                        if (UserDetails.RoleName.Trim().ToLower() == "student")
                        {
                            RoleText = "Roll No:";
                        }
                        else
                        {
                            RoleText = "Employee ID:";

                        }
                        if (ListOfUserString != null && ListOfUserString.Count() > 2)
                        {
                            IsMoreProfile = true;
                        }
                        else
                        {
                            IsMoreProfile = false;
                        }
                        if (UserDetails.ShowMultipleProfile == 0)
                        {
                            IsMoreProfile = false;
                        }
                        else
                        {
                            IsMoreProfile = true;
                        }
                        // Registers the device under the newly selected UserId, pairing with the
                        // Logout call SetCurrentUserProfile made for the previous user.
                        await SetOrRemoveUserDeviceDetails(DeviceInfoApiType.Login);
                        return;
                    }
                    else
                    {
                        ProgressDialog.HideProgress();

                        if (response.Data == null)
                        {
                          await  Utilities.ShowOkAlertAsync("Please enter valid User Id.");
                            return;
                        }
                        else
                        {
                          await  Utilities.ShowOkAlertAsync(response.Message);
                            return;
                        }
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                  await  Utilities.ShowOkAlertAsync("Please enter valid User Id.");
                    return;
                }
            }
            catch (System.Exception ex)
            {
                return;

            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }
        public class Product
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public int Salary { get; set; }
        }
        /// <summary>
        /// The device removal runs first, before preferences are removed and the page is replaced.
        /// If any step throws, the error is logged, an alert is shown and the user stays on this
        /// page.
        /// </summary>
        private async Task LogoutCommandExecute()
        {
            try
            {
                await SetOrRemoveUserDeviceDetails(DeviceInfoApiType.Logout);
                Utilities.RemoveUserPreference();
                // Assigning a new NavigationPage as MainPage drops the existing navigation stack.
                Application.Current.MainPage = new Xamarin.Forms.NavigationPage(ViewFactory.CreatePage<MainViewModel>()) { BarTextColor = Color.White, BarBackgroundColor = Color.FromHex("#8bc34a") };
            }
            catch (System.Exception ex)
            {
                Logger.SendErrorLog(ex);
                await Utilities.ShowOkAlertAsync("Unable to log out. Please try again.");
            }
        }
        /// <summary>
        /// Pushes the edit profile page; exceptions are only logged, with no alert.
        /// </summary>
        private async Task EditCommandExecute()
        {
            try
            {
                Navigation.Push(ViewFactory.CreatePage<EditProfileViewModel>());
               
            }
            catch (System.Exception ex)
            { Logger.SendErrorLog(ex); }

        }
        /// <summary>
        /// Switches the session to the user chosen at picker position index. Example: index 2
        /// selects UsersList element 1. An index past the list end makes ElementAt throw
        /// ArgumentOutOfRangeException, which the catch swallows.
        /// </summary>
        private async Task SetCurrentUserProfile(int index)
        {
            try
            {
                ProgressDialog.ShowProgress("Loading...");
                // Must run before UserId changes, because the request takes its UserId from the
                // session.
                await SetOrRemoveUserDeviceDetails(DeviceInfoApiType.Logout);
                if (Session.Instance.UsersList != null && Session.Instance.UsersList.Count > 0)
                {
                    var user = Session.Instance.UsersList.ElementAt(index - 1);
                    Session.Instance.UserId = user.UserId;
                    // Stored as a string preference alongside the session value.
                    DependencyService.Get<IUserPreferences>().SetString("UserId", Convert.ToString(user.UserId));
                    await LoadUserDetailOnChange(user.UserId);
                }
            }
            catch (System.Exception ex)
            {
                return;

            }
            finally
            {
                // LoadUserDetailOnChange also hides the dialog in its own finally; this covers the
                // paths that never reach it.
                ProgressDialog.HideProgress();
            }
        }
        /// <summary>
        /// Builds a device request from session values, with Type set from the enum value cast to
        /// int, and on a successful response selects the service base URL.
        /// </summary>
        private async Task SetOrRemoveUserDeviceDetails(DeviceInfoApiType reqApiType)
        {
            // The version is read from the app's package info. It is stored in the session and
            // sent with the request.
            string AppVersionName = Xamarin.Essentials.VersionTracking.CurrentVersion;

            Session.Instance.VersionNumber = AppVersionName;
            // Any platform other than "Android" is reported as iOS.
            UserDeviceDetailRequest req = new UserDeviceDetailRequest()
            {
                DeviceID = Session.Instance.DeviceFCMToken,
                DeviceType = Device.RuntimePlatform == "Android" ? DeviceType.Android : DeviceType.iOS,
                Key = "YOUR_DEVICE_API_KEY",
                MobilePhone = Session.Instance.MobileNumber,
                SIMID = CrossDeviceInfo.Current.Id,
                Type = (int)reqApiType,
                UserId = Session.Instance.UserId,
                Version = AppVersionName
            };

            var response = await RepositoryInitiator<IUserRepository>.Instance.SetOrRemoveDeviceInfo(req);
            // A null response or a non-success status leaves ServiceHelper.ServiceUrl unchanged.
            if (response != null && response.Status == (int)ResponseStatus.Success)
            {
                var IsCountrySelkected = DependencyService.Get<IUserPreferences>().GetString("IsCountrySelected");
                // Only the exact value "yes" selects the stored "baseurl" preference; any other
                // value, empty or missing falls back to Constants.BASE_URL.
                if (!string.IsNullOrEmpty(IsCountrySelkected) && IsCountrySelkected == "yes")
                {
                    string url = DependencyService.Get<IUserPreferences>().GetString("baseurl");
                    ServiceHelper.ServiceUrl = url;
                }
                else
                {
                    ServiceHelper.ServiceUrl = Constants.BASE_URL;
                }
            }
        }
        public async Task IPAddressGet()
        {
            var result = new IPAddressResponse();
            string endPoint = "https://api.ipify.org/?format=json";
        }
    }
}
