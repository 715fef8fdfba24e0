/*
 * Backs the user verification screen. SendOTPCommand runs a guarded async flow that checks
 * connectivity and the entered mobile number, then validates the user for the selected institute
 * and requests an OTP. It stores the user id, user list, OTP and mobile number in the shared
 * Session, then replaces the app's main page with the OTP verification page. The institute name
 * and logo are read from Session when the view model is created.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Cydanor.Business;
using FactoryLib;
using Xamarin.Forms;

namespace Cydanor
{
    public class UserVerificationViewModel : ViewModelBase
    {
        string _MobileNo;
        /// <summary>
        /// These initializers run before the constructor and dereference
        /// Session.Instance.SelectedInstitute, so an institute must already be selected when this
        /// view model is created.
        /// </summary>
        private string instituteName = Session.Instance.SelectedInstitute.InstanceName;
        private string instituteLogo = Session.Instance.SelectedInstitute.InstanceLogoURL;

        public string MobileNo
        {
            get
            {
                return _MobileNo;
            }
            set
            {
                _MobileNo = value;
                OnPropertyChanged("MobileNo");
            }
        }
        public bool IsBusy { get; set; }

        public string InstituteName
        {
            get { return instituteName; }
            set
            {
                instituteName = value;
                OnPropertyChanged("InstituteName");
            }
        }

        public string InstituteLogo
        {
            get { return instituteLogo; }
            set
            {
                instituteLogo = value;
                OnPropertyChanged("InstituteLogo");
            }
        }

        public UserVerificationViewModel()
        {
            TitleName = "User Verification";
            IsBackbtnVisible = true;
            IsHomebtnVisible = false;
        }

        Command sendOTPCommand;
        public Command SendOTPCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return sendOTPCommand ?? (sendOTPCommand = new Command(async () => {
                    await LoginAsync();
                }));
            }
        }

        protected async Task RunIsBusyTaskAsync(Func<Task> awaitableTask)
        {
            // A call made while a run is in progress returns at once without running its task, so
            // repeated taps do not start overlapping OTP requests.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                await awaitableTask();
            }
            finally
            {
                // The flag is reset in finally so that an exception from the task does not leave
                // the command blocked.
                IsBusy = false;
            }
        }

        private async Task LoginAsync()
        {
            await RunIsBusyTaskAsync(SendOTP);
        }

        private async Task SendOTP()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                if (Helpers.IsEmpty(MobileNo))
                {
                    await Utilities.ShowOkAlertAsync("Please enter mobile no.");
                    return;
                }

                ValidateUserRequest request = new ValidateUserRequest();

                request = new ValidateUserRequest()
                {
                    InstanceId = Session.Instance.SelectedInstitute.InstanceId,
                    Mobile = MobileNo.Trim()
                };

                // Only a non-empty Data list counts as a match; the first entry's UserId becomes
                // the session user and the whole list is kept in Session.
                var UserList = await RepositoryInitiator<IUserRepository>.Instance.ValidateUser(request);
                if (UserList != null && UserList.Data != null && UserList.Data.Any())
                {
                    Session.Instance.UserId = UserList.Data.FirstOrDefault().UserId;
                    Session.Instance.UsersList = UserList.Data.ToList();
                    // The OTP request reuses the trimmed mobile number and passes the institute id
                    // as a string.
                    OTPVerificationRequest uv = new OTPVerificationRequest()
                    {
                        PrevOTP = "0",
                        Resend = 0,
                        Mobile = MobileNo.Trim(),
                        InstituteID = Session.Instance.SelectedInstitute.InstanceId.ToString()
                    };
                    var OTPDetails = await RepositoryInitiator<IUserRepository>.Instance.GetOTPDetails(uv);

                    if (OTPDetails != null && OTPDetails.Data != null && OTPDetails.Data.Count() > 0)
                    {
                        // The first returned entry, trimmed, is kept as the session OTP together
                        // with the mobile number it was sent to.
                        Session.Instance.OTP = OTPDetails.Data.FirstOrDefault().Trim();
                        Session.Instance.MobileNumber = MobileNo.Trim();
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync("Error in sending OTP, Please try again.");
                        return;
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                    await Utilities.ShowOkAlertAsync("No user found.");
                    return;
                }

                App.IsListTapped = true;

                // Assigning MainPage replaces the whole navigation stack, so the verification page
                // is not left underneath to return to.
                Application.Current.MainPage = new NavigationPage(ViewFactory.CreatePage<OTPVerificationViewModel>())
                {
                    BarTextColor = Color.White,
                    BarBackgroundColor = Color.FromHex("#8bc34a"),
                };
            }
            catch (Exception ex)
            {
                ProgressDialog.HideProgress();
            }
            finally
            {
                // Runs on every exit path, including the early returns, so the progress indicator
                // is hidden however the flow ends.
                ProgressDialog.HideProgress();
            }
        }

    }
}
