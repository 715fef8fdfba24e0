using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    /// <summary>
    /// Photo viewer of the gallery: bound to the PhotoGalleryListViewModel that opens it, which
    /// drives previous/next, the slideshow, rotate, zoom and share.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectedGalleryPage : ContentPage
    {
        readonly PhotoGalleryListViewModel viewModel;

        public SelectedGalleryPage(PhotoGalleryListViewModel viewmodel)
        {
            try
            {
                InitializeComponent();
                // Hidden because the page draws its own header via HeaderNavBarView in the top
                // 40-unit row.
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
            viewModel = viewmodel;
            BindingContext = viewmodel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
            UpdatePosition();
        }

        /// <summary>
        /// Leaving the viewer stops a running slideshow, so its timer does not keep stepping the
        /// photos in the background.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            if (viewModel.IsStop)
            {
                viewModel.StopSlideshow.Execute(null);
            }
        }

        void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PhotoGalleryListViewModel.SelectedPhoto))
            {
                UpdatePosition();
            }
        }

        /// <summary>
        /// ShareImageCommand shares ListPhotoGallery[Position], while previous/next and the
        /// slideshow move SelectedPhoto, so Position follows the photo shown.
        /// </summary>
        void UpdatePosition()
        {
            var list = viewModel.ListPhotoGallery;
            if (list == null || viewModel.SelectedPhoto == null)
                return;
            var index = list.IndexOf(viewModel.SelectedPhoto);
            if (index >= 0)
            {
                viewModel.Position = index;
            }
        }
    }
}
