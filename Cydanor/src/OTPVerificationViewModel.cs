/*
 * Drives a one-time-password screen. A three-minute countdown starts on construction, and a typed
 * or externally delivered code is compared with the code held in Session.Instance. A match saves
 * the session's user id, user list (as JSON), role and mobile number through IUserPreferences and
 * shows OTPSuccessPopup. A mismatch removes stored preferences and shows an alert. The resend
 * command asks IUserRepository for a new code, replaces Session.Instance.OTP with it and restarts
 * the countdown; the continue command, run after the popup, either pushes a user-selection page or
 * registers the device and replaces the app's main page with the menu.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Cydanor.Business;
using FactoryLib;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// The Otp Verification view model class.
    /// </summary>
    public class OTPVerificationViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// The field that holds the OTP value.
        /// </summary>
        private string oTP;

        /// <summary>
        /// The otp timer time.
        /// </summary>
        private string _oTPTimerTime;

        /// <summary>
        /// The is resend otp.
        /// </summary>
        private bool _isResendOTP;

        /// <summary>
        /// Command for OTP verification.
        /// </summary>
        private Command verifyOTPCommand;

        #endregion

        /// <summary>
        /// Resend otp command.
        /// </summary>
        private Command _resendOTPCommand;

        /// <summary>
        /// OTP success continuous command.
        /// </summary>
        private Command _oTPSuccessContinueCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="OTPVerificationViewModel"/> class.
        /// </summary>
        public OTPVerificationViewModel()
        {
            TitleName = "OTP Verification";
            IsBackbtnVisible = false;
            IsHomebtnVisible = false;
            // The countdown starts as soon as the view model exists, so IsResendOTP stays false
            // for the first 180 seconds.
            ResendOTPTimer();
            // Resets the app-wide verified flag, then routes strings delivered through
            // App.messageTarget into VerifyOTP, so a code arriving from elsewhere in the app goes
            // through the same check as a typed one.
            App.IsOPTVerified = false;
            App.messageTarget = App_MessageTarget;
        }
        #region Properties
        /// <summary>
        /// Gets or sets the OTP.
        /// </summary>
        public string OTP
        {
            get
            {
                return oTP;
            }

            set
            {
                oTP = value;
                // Raising the change lets a code written by VerifyOTP from a received message show
                // up in whatever is bound to OTP.
                OnPropertyChanged("OTP");
            }
        }

        /// <summary>
        /// Gets or sets the otp timer time.
        /// </summary>
        public string OTPTimerTime
        {
            get
            {
                return _oTPTimerTime;
            }

            set
            {
                _oTPTimerTime = value;
                OnPropertyChanged("OTPTimerTime");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is resend OTP.
        /// </summary>
        /// <value><c>true</c> if this instance is resend OTP; otherwise, <c>false</c>.</value>
        public bool IsResendOTP
        {
            get
            {
                return _isResendOTP;
            }

            set
            {
                _isResendOTP = value;
                OnPropertyChanged("IsResendOTP");
            }
        }

        /// <summary>
        /// Gets the verify OTP command.
        /// </summary>
        /// <value>The verify OTP command.</value>
        public Command VerifyOTPCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same Command. It
                // calls VerifyOTP with its empty default, which checks the typed OTP.
                return verifyOTPCommand ?? (verifyOTPCommand = new Command(async () => await VerifyOTP()));
            }
        }

        /// <summary>
        /// Gets the resend OTP command.
        /// </summary>
        /// <value>The resend OTP command.</value>
        public Command ResendOTPCommand
        {
            get
            {
                return _resendOTPCommand ?? (_resendOTPCommand = new Command(async () => await ResendOTPCommandExecute()));
            }
        }

        /// <summary>
        /// Gets the OTP success continue command.
        /// </summary>
        /// <value>The OTP success continue command.</value>
        public Command OTPSuccessContinueCommand
        {
            get
            {
                return _oTPSuccessContinueCommand ?? (_oTPSuccessContinueCommand = new Command(async () => await OTPSuccessContinueCommandExecute()));
            }
        }

        #endregion

        #region Methods
        private void App_MessageTarget(string obj)
        {
            // The received string is passed as str, so a non-blank value overwrites OTP before the
            // check runs.
            VerifyOTP(obj);
        }
    
        /// <summary>
        /// Verifies the OTP.
        /// </summary>
        private async Task VerifyOTP(string str="") 
        {
            // A blank str, as on the command path, leaves the current OTP untouched.
            if (!string.IsNullOrWhiteSpace(str))
            {
                OTP = str;
            }
            try
            {
                // Connectivity is checked before the empty-entry check, so an offline user sees
                // the connection alert even with no code typed.
                if (!NetworkProvider.IsAvailable())
                {
                  await  Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                if (string.IsNullOrWhiteSpace(OTP))
                {
                    await Utilities.ShowOkAlertAsync($"Please enter OTP.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                
                // Both sides are trimmed, so " 1234 " matches a stored "1234". The comparison is
                // local, against the code last stored in Session.Instance.OTP, which
                // ResendOTPCommandExecute replaces.
                if (OTP.Trim() == Session.Instance.OTP.Trim())
                {
                   
                        // These four values are written only after a match. UserId and RoleId are
                        // stored as strings and UsersList as JSON text.
                        DependencyService.Get<IUserPreferences>().SetString("UserId", Convert.ToString(Session.Instance.UserId));
                        DependencyService.Get<IUserPreferences>().SetString("UsersList", JsonConvert.SerializeObject(Session.Instance.UsersList));
                        DependencyService.Get<IUserPreferences>().SetString("RoleId", Convert.ToString(Session.Instance.Role));
                        DependencyService.Get<IUserPreferences>().SetString("MobileNumber", Session.Instance.MobileNumber);

                        OTPSuccessPopup obj = new OTPSuccessPopup(this);
                        await PopupNavigation.PushAsync(obj);

                }
                else
                {
                   
                        // Stored preferences are removed on a mismatch, and the progress dialog is
                        // hidden before the alert is awaited.
                        Utilities.RemoveUserPreference();
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync($"OTP verification failed.");
                    
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Runs on every exit, including the early returns, which happen before
                // ShowProgress is called.
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Resends the otp timer.
        /// </summary>
        private void ResendOTPTimer()
        {
            try
            {
                // Example: 180 gives 180 % 60 = 0 and 180 / 60 = 3, shown as "3:0". Seconds are
                // not zero-padded, so 65 seconds left reads "1:5".
                int totalSeconds = 180;
                int seconds = totalSeconds % 60;
                int minutes = totalSeconds / 60;

                string str = Convert.ToString(minutes) + ":" + Convert.ToString(seconds);
                OTPTimerTime = str;
                // Each one-second tick decrements the totalSeconds captured by the lambda and
                // rewrites the text. At 0 it clears the text, sets IsResendOTP and returns false,
                // so Device.StartTimer stops calling it. Every call to this method starts its own
                // timer with its own counter.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    totalSeconds--;
                    seconds = totalSeconds % 60;
                    minutes = totalSeconds / 60;
                    OTPTimerTime = Convert.ToString(minutes) + ":" + Convert.ToString(seconds);
                    if (totalSeconds == 0)
                    {
                        OTPTimerTime = "";
                        IsResendOTP = true;
                        return false; // True = Repeat again, False = Stop the timer
                    }
                    return true;
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resends the otp command execute.
        /// </summary>
        private async Task ResendOTPCommandExecute()
        {
            try
            {
                ProgressDialog.ShowProgress("Loading...");
                // Sends the current code as PrevOTP with Resend = 1 and the selected institute's
                // InstanceId as text. Session.Instance.SelectedInstitute must be non-null;
                // otherwise the exception is caught and no request is sent.
                OTPVerificationRequest obj = new OTPVerificationRequest()
                {
                    PrevOTP= Session.Instance.OTP,
                    Resend=1,
                    Mobile=Session.Instance.MobileNumber,
                    InstituteID=Session.Instance.SelectedInstitute.InstanceId.ToString()
                };
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetOTPDetails(obj);

                if (response != null && response.Data != null && response.Data.Count > 0)
                {
                    // Only the first item of response.Data becomes the new expected code, so later
                    // verifications compare against it.
                    Session.Instance.OTP= response.Data.FirstOrDefault(); 
                }
                else
                {
                    await Utilities.ShowOkAlertAsync("Error in sending OTP, Please try again.");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Whether or not a new code arrived, the resend option is cleared and a fresh
                // 180-second countdown starts.
                ProgressDialog.HideProgress();
                IsResendOTP = false;
                ResendOTPTimer();
            }
        }

        /// <summary>
        /// Executes the otp success continue command.
        /// </summary>
        private async Task OTPSuccessContinueCommandExecute()
        {
            try
            {
                // The success popup is closed before any navigation or main-page change happens.
                await PopupNavigation.PopAsync(true);
                // More than one user combined with a non-zero role leads to user selection. A
                // single user, or role 0, goes straight to device registration and the menu.
                if (Session.Instance.UsersList.Count>1 && Session.Instance.Role != 0)
                {
                    var obj=ViewFactory.CreatePage<UsersListForSelectionViewModel>();
                    Navigation.Push(obj);
                }
                else
                {
                    ProgressDialog.ShowProgress("Loading...");
                    // Registers with Type = 1, the device's FCM token as DeviceID and
                    // CrossDeviceInfo.Current.Id as SIMID. Any platform other than Android is
                    // reported as iOS.
                    UserDeviceDetailRequest request = new UserDeviceDetailRequest()
                    {
                        DeviceID = Session.Instance.DeviceFCMToken,
                        DeviceType = CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.Android ? DeviceType.Android : DeviceType.iOS,  // DeviceType.Android =  Android , DeviceType.iPhone= for iPhone
                        Key = "YOUR_DEVICE_INFO_KEY",
                        MobilePhone = Session.Instance.MobileNumber,
                        SIMID = CrossDeviceInfo.Current.Id,
                        Type = 1,
                        UserId = Session.Instance.UserId
                    };

                    var response = await RepositoryInitiator<IUserRepository>.Instance.SetOrRemoveDeviceInfo(request);

                    ProgressDialog.HideProgress();
                    // Replacing MainPage instead of pushing a page starts a new navigation stack
                    // with the menu as root, so the OTP screen is no longer on the stack.
                    App.Current.MainPage = new NavigationPage(ViewFactory.CreatePage<MenuViewModel>())
                    {
                        BarTextColor = Color.White,
                        BarBackgroundColor = Color.FromHex("#8bc34a")
                    };
                }
            }
            catch (Exception)
            {
                // Hides the dialog if an exception occurs between ShowProgress and the normal
                // HideProgress call.
                ProgressDialog.HideProgress();
            }
        }
        #endregion
    }
}
