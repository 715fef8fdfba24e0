/*
 * Hosts the web view and hides the navigation bar. It checks each navigation URL for a document
 * extension and, on a match, passes it to the bound CommonWebViewModel to download. The back
 * button defers to the view model's confirmation.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CommonWebViewPage : ContentPage
	{
		public CommonWebViewPage()
		{
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

	    /// <summary>
	    /// The event args are never cancelled, so the web view carries on with the navigation while
	    /// the download check runs.
	    /// </summary>
	    async void Handle_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                DownloadImageFromUrl(e.Url);
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }

        private async void DownloadImageFromUrl(string url)
        {
            try
            {
            var PaymentUrl = (BindingContext as CommonWebViewModel).PaymentUrl;

            // The match is a case-sensitive substring test anywhere in the URL, so "x.pdf?y=1"
            // matches but "X.PDF" does not.
            if (url.Contains(".png") || url.Contains(".pdf") || url.Contains(".jpg") || url.Contains(".jpeg") || url.Contains(".pjpeg") || url.Contains(".gif") || url.Contains(".docx") || url.Contains(".doc") || url.Contains(".xlsx") || url.Contains(".xls") || url.Contains(".txt") || url.Contains(".ppt") || url.Contains(".pptx"))
            {
                await (BindingContext as CommonWebViewModel).DownloadDocumentCommandExecute(url);
            }
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            (base.BindingContext as CommonWebViewModel).AcknowledgeBackCommandExecute();
            // Returning true stops the default back navigation; the page is left only through the
            // view model's confirmation.
            return true;
        }
    }
}
