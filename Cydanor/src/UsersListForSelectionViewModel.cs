/*
 * Lets a user choose one of the profiles kept in the session. LoadData copies
 * Session.Instance.UsersList into a list with a "Select Profile" placeholder at index 0 and builds
 * matching display names. Picking a later index through SelectedIndex stores that user's id,
 * registers the device for that user, and on success replaces the main page with the menu.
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
    public class UsersListForSelectionViewModel : ViewModelBase
    {
        int _selectedIndex;
        /// <summary>
        /// Profiles with the placeholder at index 0, parallel to UsersListString, so one picker
        /// index addresses both.
        /// </summary>
        public ObservableCollection<ValidateUser> _usersList;
        ObservableCollection<string> _usersListString;

        public UsersListForSelectionViewModel()
        {
            TitleName = "Profile Selection";
            IsBackbtnVisible = false;
            IsHomebtnVisible = false;
            // LoadData is not awaited, so the lists appear only after it finishes.
            LoadData();
        }
      

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                // Index 0 is the placeholder. A positive index starts SelectUserAndRedirect
                // without awaiting it, so the setter returns before the request finishes.
                if (value > 0 && UsersList != null && UsersList.Any())
                {
                    SelectUserAndRedirect(value);
                }
                OnPropertyChanged("SelectedIndex");
            }
        }

        public ObservableCollection<ValidateUser> UsersList
        {
            get { return _usersList; }
            set
            {
                _usersList = value;
                OnPropertyChanged("UsersList");
            }
        }

        public ObservableCollection<string> UsersListString
        {
            get { return _usersListString; }
            set
            {
                _usersListString = value;
                OnPropertyChanged("UsersListString");
            }
        }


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

                // When the session holds no profiles, only an alert is shown and both lists stay
                // null.
                if (Session.Instance.UsersList != null && Session.Instance.UsersList.Count > 0)
                {
                    UsersList = new ObservableCollection<ValidateUser>(Session.Instance.UsersList);
                    // UserId 0 marks the placeholder. Its empty last name makes the display text
                    // "Select Profile " with a trailing space.
                    UsersList.Insert(0, new ValidateUser { FirstName = "Select Profile", UserId = 0, LastName = "" });

                    UsersListString = new ObservableCollection<string>(UsersList.Select(x => string.Format("{0} {1}", x.FirstName, x.LastName)).ToList());
                }
                else
                {
                    await Utilities.ShowOkAlertAsync("No users found.");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every exit, including the offline return and exceptions, which the catch
                // block swallows without any message.
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// indexValue counts the placeholder, so 1 selects the first profile in the session.
        /// </summary>
        public async Task SelectUserAndRedirect(int indexValue)
        {
            try
            {
                ProgressDialog.ShowProgress("Loading...");
                var currentVersionNumber = Xamarin.Essentials.VersionTracking.CurrentVersion;
                // The user id is written to the session and to preferences before the request, so
                // it stays set even if registration fails.
                Session.Instance.UserId = UsersList.ElementAt(indexValue).UserId;
                DependencyService.Get<IUserPreferences>().SetString("UserId", Session.Instance.UserId.ToString());
                // A missing FCM token is sent as the text "null", and any platform other than
                // Android is reported as iOS.
                var request = new UserDeviceDetailRequest { DeviceID =
                    Session.Instance.DeviceFCMToken == null ? "null":  Session.Instance.DeviceFCMToken, 
                    DeviceType = Device.OS == TargetPlatform.Android ? DeviceType.Android : DeviceType.iOS, Key = "g55s44",
                    MobilePhone = Session.Instance.MobileNumber, SIMID = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id,
                    Type = 1, 
                    UserId = Session.Instance.UserId, Version = currentVersionNumber
                };

                var response = await RepositoryInitiator<IUserRepository>.Instance.SetOrRemoveDeviceInfo(request);

                if (response != null && response.Status == (int)ResponseStatus.Success)
                {
                    // Replacing MainPage discards this page and its navigation stack, and the menu
                    // becomes the new root.
                    App.Current.MainPage = new NavigationPage(ViewFactory.CreatePage<MenuViewModel>())
                    {
                        BarTextColor = Color.White,
                        BarBackgroundColor = Color.FromHex("#8bc34a")
                    };
                }
                else
                {
                    // A null response or any non-success status shows this alert and leaves the
                    // selection page in place.
                    Utilities.ShowOkAlertAsync("Selected user not found.");
                }

               
            }
            catch (Exception)
            {
              
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }
        #endregion
    }
}
