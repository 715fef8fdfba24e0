/*
 * Page code-behind that hides the navigation bar, has its bound view model load data every time
 * the page appears, and routes button clicks to that view model's command.
 */
using System;
using Xamarin.Forms;

namespace Cydanor
{
    public partial class FeedbackList : ContentPage
    {
        public FeedbackList()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            FeedbackListViewModel vm = this.BindingContext as FeedbackListViewModel;
            vm.LoadData();
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            //For a Button 
            Button button = sender as Button;
            // The clicked button's CommandParameter is passed unchanged as the command's argument.
            var data = button.CommandParameter;

            FeedbackListViewModel vm = this.BindingContext as FeedbackListViewModel;
            vm.ButtonViewClickCommand.Execute(data);
        }
    }
}
