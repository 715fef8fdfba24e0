/*
 * Shows one news item's details and controls its media playback through the shared
 * CrossMediaManager playback controller and the IPlayAudio dependency service. The page loads its
 * details through the view model each time it appears. When it disappears, it stops both players
 * and resets the view model's media sources to about:blank.
 */
using Plugin.MediaManager;
using Plugin.MediaManager.Abstractions;
using Plugin.MediaManager.Abstractions.EventArguments;
using Splat;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LatestNewsDetail : ContentPage
    {
        public LatestNewsDetail()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();

                // Each playback change writes the reported progress to the console.
                CrossMediaManager.Current.PlayingChanged += (sender, e) =>
                {
                    System.Console.WriteLine(e.Progress);

                };
            }
            catch (Exception ex)
            {
                // Construction errors are sent to the error log instead of being rethrown.
                Logger.SendErrorLog(ex);
            }

        }
        /// <summary>
        /// The controller is fetched from the shared manager on every access, never cached.
        /// </summary>
        private IPlaybackController PlaybackController => CrossMediaManager.Current.PlaybackController;
        private void Handle_Clicked(object sender, System.EventArgs e)
        {

            PlaybackController.Stop();

        }
        private void PlayClicked(object sender, EventArgs e)
        {

        }
        private void PauseClicked(object sender, EventArgs e)
        {

            PlaybackController.Pause();
        }
        protected override void OnDisappearing()
        {
            PlaybackController.Stop();
            // Both the plugin player and the platform audio service are stopped.
            DependencyService.Get<IPlayAudio>().Stop(true);
            if (BindingContext is LatestNewsDetailViewModel)
            {
                // The video source is reset only when HasExtension is false, while the audio
                // source is always reset.
                if (!((LatestNewsDetailViewModel)BindingContext).HasExtension)
                {
                    ((LatestNewsDetailViewModel)BindingContext).NewsDescriptionVideo = "about:blank";


                }
                ((LatestNewsDetailViewModel)BindingContext).NewsDescriptionAudio = "about:blank";
            }
            base.OnDisappearing();
        }
        protected override void OnAppearing()
        {
            try
            {
                // Details reload on every appearance, and any exception here is discarded without
                // logging.
                base.OnAppearing();
                (BindingContext as LatestNewsDetailViewModel).NewsDetailsMethodByid();
            }
            catch (Exception ex)
            {
                _ = ex.Message.ToString();
            }



        }
    }
}
