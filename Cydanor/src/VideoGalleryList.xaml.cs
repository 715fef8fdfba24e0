/*
 * Shows a video gallery list page with its navigation bar hidden, and refreshes the
 * VideoGalleryViewModel's data each time the page appears. Tapping a row passes the tapped item to
 * the view model, while other taps run the view model's rotate command or open a menu page
 * modally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoGalleryList : ContentPage
    {
        public VideoGalleryList()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();

                listView.ItemTapped += OnItemTapped;
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag is cleared on every appearance, before any data reload.
            App.IsListTapped = false;

            // The type check skips loading when the binding context is null or another type.
            if (this.BindingContext is VideoGalleryViewModel)
            {
                (this.BindingContext as VideoGalleryViewModel).LoadData();
            }
        }

        public void OnTapGesturePrevious(object sender, EventArgs args)
        {
            // A new MenuPage is pushed modally each time, rather than popping this page.
            Navigation.PushModalAsync(new MenuPage());
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new MenuPage());
        }

        void Handle_Tapped(object sender, EventArgs e)
        {
            try
            {
                (this.BindingContext as VideoGalleryViewModel).RotateVideoTapCommand.Execute(null);
            }
            catch(Exception ex)
            {
                // A null binding context also lands here, because the cast yields null and the
                // member access throws.
                Utilities.ShowOkAlert(ex.Message);
            }
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                (this.BindingContext as VideoGalleryViewModel).SelectedVideo = e.Item;
                // Clearing the selection after handing the item over keeps the row from staying
                // selected.
                listView.SelectedItem = null;
            }
        }

    }
}
