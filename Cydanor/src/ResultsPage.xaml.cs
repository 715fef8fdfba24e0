/*
 * Shows exam results without a navigation bar: on appearing it awaits the bound ResultViewModel's
 * BindExam, and tapping an item passes the item's text to that view model's GetResult.
 */
using System;
using Xamarin.Forms;

namespace Cydanor
{
    public partial class ResultsPage : ContentPage
    {
        public ResultsPage()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
            }
            catch (Exception e)
            {

                // Construction errors are logged and swallowed, so the page can still be created
                // half-initialized.
                Logger.SendErrorLog(e);
            }
        }

        protected override async void OnAppearing()
        {

            base.OnAppearing();
            // BindingContext must already be a ResultViewModel; otherwise the cast yields null and
            // the next call throws.
            var viewmodel = this.BindingContext as ResultViewModel;
            await viewmodel.BindExam();
        }
        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {

            (this.BindingContext as ResultViewModel).GetResult(e.Item.ToString());
        }


    }
}
