/*
 * Full-screen page that hosts a web view, sends a MessagingCenter message from itself when it
 * appears and when it disappears, points its web content at about:blank on leaving, and hides the
 * progress dialog once a navigation finishes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoGallery : ContentPage
    {
        public VideoGallery()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }
        protected override void OnDisappearing()
        {
            MessagingCenter.Send(this, "return");
            // The view model's URL is reset along with the web view's own source.
            wv.Source = "about:blank";
            if (BindingContext is VideoGalleryViewModel)
                ((VideoGalleryViewModel)BindingContext).SouceUrl = "about:blank";
            base.OnDisappearing();
        }
        protected override void OnAppearing()
        {
            MessagingCenter.Send(this, "graphic");
            base.OnAppearing();
        }
        void Handle_Navigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            // Called when the web view finishes a navigation.
            ProgressDialog.HideProgress();
        }
    }
}
