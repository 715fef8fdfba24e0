/*
 * Page code-behind that hides the navigation bar, binds a SelectRootViewModel and, whenever it
 * appears with session role 5, awaits the view model's driver root load.
 */
using System;
using Cydanor.Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectRootPage : ContentPage
    {
        public SelectRootPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = new SelectRootViewModel();
            }
            catch (Exception)
            {
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (Session.Instance.Role == 5)
            {
                // Runs on every appearance, and the cast depends on the view model set in the
                // constructor.
                await (BindingContext as SelectRootViewModel).GetDriverRoot();
            }
        }
    }
}
