/*
 * Code-behind for a news list page shown without a navigation bar. It unfocuses the month and
 * category pickers on messages from LatestNewsListViewModel, has that view model load data
 * whenever the page appears, and opens MenuPage modally on taps.
 */
using Cydanor.Business;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LatestNewsList : ContentPage
    {
        public LatestNewsList()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();

                // Only messages sent by a LatestNewsListViewModel with these exact names reach
                // these handlers.
                MessagingCenter.Subscribe<LatestNewsListViewModel>(this, "MonthPicker", (obj) =>
                {
                    MonthName.Unfocus();                    
                });

                MessagingCenter.Subscribe<LatestNewsListViewModel>(this, "CategoryPicker", (obj) =>
                {
                    CategoryName.Unfocus();
                });
            }
            catch (Exception)
            {
            }  
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.IsListTapped = false;

            // Loading is skipped when the binding context is null or of another type.
            if (this.BindingContext is LatestNewsListViewModel)
            {
                (this.BindingContext as LatestNewsListViewModel).LoadData();
            }            
        }

        public void OnTapGesturePrevious(object sender, EventArgs args)
        {
            Navigation.PushModalAsync(new MenuPage());
        }
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {            
            Navigation.PushModalAsync(new MenuPage());           
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the platform's default back action
        /// does not run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopAsync(true);
            Navigation.PopAsync();
            Navigation.PopToRootAsync();
            return true;
        }
    }
}
