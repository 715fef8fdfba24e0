/*
 * Full-screen page whose list taps pass the tapped item to the binding context's SelectedAlbum,
 * then clear the row selection; each appearance resets App.IsListTapped.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;


namespace Cydanor
{
    public partial class PhotoGalleryList : ContentPage
    {
        List<string> photolist = new List<string>();

        public PhotoGalleryList()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                // listView exists only after InitializeComponent, so the handler is attached
                // afterwards.
                listView.ItemTapped += OnItemTapped;
            }
            catch (Exception ex)
            {
                // Setup errors are shown as an alert instead of propagating.
                Utilities.ShowOkAlert(ex.Message);
            }

        }

        public void b_ViewResultClicked(object Sender, EventArgs args)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            App.IsListTapped = false;
        }

       async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Null taps are ignored; otherwise the item is assigned and the selection cleared.
            if (e.Item == null)
                return;

            (BindingContext as PhotoGalleryListViewModel).SelectedAlbum = e.Item;

            ((ListView)sender).SelectedItem = null;
        }

    }
}
