/*
 * Hosts a video gallery page that binds to a view model handed in by the caller instead of
 * creating its own.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullScreenVideoGallery : ContentPage
    {
        public FullScreenVideoGallery(VideoGalleryViewModel viewmodel)
        {
            InitializeComponent();
            BindingContext = viewmodel;
        }
    }
}
