/*
 * Shows a fee payment web page whose address is fetched from the user repository when the view
 * model is built. The constructor starts GetPaymentURL without waiting for it. PaymentUrl is set
 * only after a successful response arrives, and its change notice lets a bound web view load the
 * page then. The back command asks the user before it pushes the menu page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Cydanor.Business;
using FactoryLib;

namespace Cydanor
{
    public class FeePaymentWebViewModel : ViewModelBase
    {
        private string paymentUrl;

        public string PaymentUrl
        {
            get { return paymentUrl; }
            set
            {
                paymentUrl = value;
                OnPropertyChanged("PaymentUrl");
            }
        }
        public FeePaymentWebViewModel()
        {
            // GetPaymentURL is async void, so the title and back-button settings below run before
            // the URL request finishes.
            GetPaymentURL();
            TitleName = "Fee Payment";
            IsBackbtnVisible = false;
        }


        private Command _mybackPressCommand = null;

        public Command MyBackPressCommand
        {
            get
            {
                // The command is created on first read and cached, so every later read returns the
                // same instance.
                return _mybackPressCommand ?? (_mybackPressCommand =
                                               new Command(() => { AcknowledgeBackCommandExecute(); }));
            }

        }
        /// <summary>
        /// Network failures, repository errors and empty responses all leave PaymentUrl unchanged;
        /// exceptions are logged and not rethrown.
        /// </summary>
        public async void GetPaymentURL()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetFeePaymentURL();

                if (response != null && response.Status == (int)ResponseStatus.Success && response.Data != null && response.Data.Count > 0)
                {
                // Only the first returned record is used, and a null URL is stored as an empty
                // string.
                PaymentUrl = response.Data.FirstOrDefault().PaymentURL ?? "";
                }
            }
            catch (Exception exc)
            {
                Logger.SendErrorLog(exc);
            }
            finally
            {
                // This also runs on the offline path above, because the return inside try still
                // passes through finally.
                ProgressDialog.HideProgress();
            }
        }
        public async void AcknowledgeBackCommandExecute()
        {
            var navigate = await Utilities.ShowYesNowAlert("Are you sure you want to go home page");
            if (navigate)
            {
                Navigation.Push(ViewFactory.CreatePage<MenuViewModel>());
            }

        }

    }
}
