/*
 * Backs a page that shows a web address fetched from the user repository and downloads documents
 * the page navigates to. Construction starts GetPaymentURL, which fills PaymentUrl from the first
 * returned item, and sets the title from the session's menu type name.
 * DownloadDocumentCommandExecute splits a link into a file name and type and hands them, with this
 * view model, to the platform's IDownloadDocument service. The back command and
 * AcknowledgeBackCommandExecute ask the user before pushing the menu page.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Essentials;

using Cydanor.Business;
using FactoryLib;
using Plugin.Geolocator;


namespace Cydanor
{
   public class CommonWebViewModel : ViewModelBase
    {
        #region variable
        string paymentUrl;
        int _downloadPercent;
        bool _isDownloading;
        Command _mybackPressCommand;

        /// <summary>
        /// Raises PropertyChanged so bindings on PaymentUrl pick up the fetched address; it is
        /// written only after a successful fetch in GetPaymentURL.
        /// </summary>
        public string PaymentUrl
        {
            get { return paymentUrl; }
            set
            {
                paymentUrl = value;
                OnPropertyChanged("PaymentUrl");
            }
        }

        public int DownloadPercent
        {
            get
            {
                return _downloadPercent;
            }

            set
            {
                _downloadPercent = value;
                OnPropertyChanged("DownloadPercent");
            }
        }

        public bool IsDownloading
        {
            get
            {
                return _isDownloading;
            }

            set
            {
                _isDownloading = value;
                OnPropertyChanged("IsDownloading");
            }
        }

        #endregion
        public CommonWebViewModel()
        {
            GetPaymentURL();
            TitleName = Business.Session.Instance.MenuTypeName;
            IsBackbtnVisible = false;
        }

        public Command MyBackPressCommand
        {
            get
            {
                // Created on first read and cached, so every later read returns the same Command
                // instance.
                return _mybackPressCommand ?? (_mybackPressCommand = new Command(() =>
                {
                    AcknowledgeBackCommandExecute();
                }));
            }
        }

        /// <summary>
        /// As an async void method it is not awaited by the constructor, so PaymentUrl is filled in
        /// later. When offline it alerts and returns, and the finally block still calls
        /// HideProgress.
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
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetCommonURL();
                if (response != null)
                {
                    // Only a 200 status with at least one item updates PaymentUrl; any other
                    // result leaves its earlier value. A null RedirectURL becomes an empty string.
                    if (response.Status == (int)HttpStatusCode.OK && response.Data != null && response.Data.Count > 0)
                    {
                        PaymentUrl = response.Data.FirstOrDefault().RedirectURL ?? "";
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, because no caller can await an async void
                // method.
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }

        }

        private static Random random = new Random();

        public static string RandomString(int length)
        {
            return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
              .Select(s => s[random.Next(s.Length)]).ToArray());
        }

        public async Task DownloadDocumentCommandExecute(String url)
        {
            try
            {
                // Shows the progress overlay. On success this method does not clear the flag itself; the view
                // model is handed to SavePictureToDisk below.
                IsDownloading = true;
                // For "a/b/report.pdf", fileName is "report.pdf" and fileType is "pdf"; a dot in
                // an earlier path segment does not affect fileType, because only the piece after
                // the last dot is kept.
                String fileName = url.Split('/').Last();
                String fileType = url.Split('.').Last();

                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(url, fileName, fileType, this);
            }
            catch (Exception ex)
            {
                // Clears the progress flag on failure, including a null url, which throws at the
                // Split calls.
                IsDownloading = false;
                Logger.SendErrorLog(ex);
            }
        }

        #region Command

        public async void AcknowledgeBackCommandExecute()
        {
            // The menu page is pushed only when the user answers yes; otherwise the page stays as
            // it is.
            bool response = await Utilities.ShowYesNowAlert("Are you sure you want to go home page");
            if (response)
            {
                Navigation.Push(ViewFactory.CreatePage<MenuViewModel>());
            }
        }

        #endregion

    }
}
