using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using System.Threading.Tasks;
namespace Cydanor
{
    public partial class VideoGalleryPopup : PopupPage
    {
       
        public VideoGalleryPopup(VideoGalleryViewModel viewmodel)
        {
            InitializeComponent();
            // The colour string is in ARGB form, so the first byte is alpha and the black backdrop
            // stays partly see-through.
            BackgroundColor = Color.FromHex("#90000000");
            this.BindingContext = viewmodel;
        }

        protected virtual Task OnAppearingAnimationEnd()
        {
            // Fades the content to half opacity over 250 milliseconds.
            return Content.FadeTo(0.5, 250);
        }

        // Invoked right before the popup is faded.
        protected virtual Task OnDisappearingAnimationBegin()
        {
            return Content.FadeTo(1, 250);
        }

        protected override bool OnBackButtonPressed()
        {
               return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            // Returning false keeps the popup open when the area outside it is tapped.
            return false;
        }
        protected override void OnAppearing()
        {
            
            // Tells subscribers the video popup is showing; the "return" message on disappearing
            // pairs with it.
            MessagingCenter.Send<VideoGalleryPopup>(this, "video");
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
           
            MessagingCenter.Send<VideoGalleryPopup>(this, "return");
            base.OnDisappearing();
            // Sets both the player and the view model to about:blank, so playback stops and the
            // binding cannot restore the old address.
            this.videoplayer.Source = "about:blank";
            if (this.BindingContext is VideoGalleryViewModel videoGalleryViewModel)
            {
                videoGalleryViewModel.SouceUrl = "about:blank";
            }
        }
        void Handle_Tapped(object sender, System.EventArgs e)
        {
            // Any exception, including a null cast when the context is another type, is shown in
            // an alert.
            try
            {
                (this.BindingContext as VideoGalleryViewModel).RotateVideoTapCommand.Execute(this);

            }
            catch (Exception x)
            {
                Utilities.ShowOkAlert(x.Message);
            }
        }
        void Handle_Navigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            // Hides the progress dialog once the web view finishes navigating.
            ProgressDialog.HideProgress();
        }
    }
}
