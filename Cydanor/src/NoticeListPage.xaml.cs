/*
 * Code-behind for a page without a navigation bar that reloads its view model's data each time it
 * appears and forwards button clicks to that view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticeListPage : ContentPage
    {
        public NoticeListPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Clearing the selection after each tap removes the row highlight.
            lv.ItemTapped += (sender, e) => lv.SelectedItem = null; ;
        }

        /// <summary>
        /// Runs on every appearance, including returning from another page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as NoticeListViewModel).LoadData();
        }

        /// <summary>
        /// Passes the clicked button's CommandParameter to the view model's detail command.
        /// </summary>
        private void View_Clicked(object sender, EventArgs e)
        {
            (this.BindingContext as NoticeListViewModel).ViewENoticeDetailCommand.Execute((sender as Button).CommandParameter);
        }
    }
}
