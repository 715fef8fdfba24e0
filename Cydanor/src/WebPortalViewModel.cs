/*
 * Loads one portal address from the user repository when the view model is created, and opens it
 * in the device browser when BroswerCommand runs. GetPaymentURL fills PaymentUrl and
 * AcknowledgeBackCommandExecute reads it. Until the fetch stores a non-empty address, the command
 * does nothing.
 */
using System;
using System.Linq;
using System.Net;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    public class WebPortalViewModel : ViewModelBase
    {
        private string paymentUrl;
        private int _downloadPercent;
        private bool _isDownloading;

        public string PaymentUrl
        {
            get => paymentUrl;
            set
            {
                paymentUrl = value;
                OnPropertyChanged(nameof(PaymentUrl));
            }
        }
        public int DownloadPercent
        {
            get => _downloadPercent;
            set
            {
                _downloadPercent = value;
                OnPropertyChanged(nameof(DownloadPercent));
            }
        }
        public bool IsDownloading
        {
            get => _isDownloading;
            set
            {
                _isDownloading = value;
                OnPropertyChanged(nameof(IsDownloading));
            }
        }
        public WebPortalViewModel()
        {
            // GetPaymentURL is async void, so the constructor returns, and sets the title, before
            // the address arrives.
            GetPaymentURL();
            TitleName = "Cloud Portal";
        }
        Command _broswerCommand;
        public Command BroswerCommand
        {
            get
            {
                // Created on first read and cached for later bindings.
                return _broswerCommand ??
                       (_broswerCommand = new Command(() =>
                       {
                           AcknowledgeBackCommandExecute();
                       }));
            }


        }

        public async void GetPaymentURL()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    // Returns before the progress dialog is shown, but the finally block still
                    // calls HideProgress.
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                var objResponse = await RepositoryInitiator<IUserRepository>.Instance.GetWebPortal();
                if (objResponse != null && objResponse.Status == (int)HttpStatusCode.OK && objResponse.Data != null && objResponse.Data.Count > 0)
                {
                    // Only the first entry is used; a null baseURL becomes an empty string, which
                    // later counts as no address.
                    PaymentUrl = objResponse.Data.FirstOrDefault().baseURL ?? "";
                }
            }
            catch (Exception ex)
            {
                // On failure PaymentUrl keeps its previous value and the error is only logged.
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        public async void AcknowledgeBackCommandExecute()
        {
            // Guards against tapping before the fetch has completed or after it returned no
            // address.
            if (!string.IsNullOrEmpty(PaymentUrl))
            {
                Device.OpenUri(new Uri(PaymentUrl));
            }
        }
    }
}
