/*
 * Sets up the menu page and refreshes shared state each time it appears. On appearing, it clears
 * the static fee management ids, marks the menu as tapped in its view model, sets the service URL,
 * and loads notification data. On Android, pressing back closes the app through a platform
 * service.
 */
using Acr.UserDialogs;
using Cydanor.Pages;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Cydanor.Business;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {

        /// <summary>
        /// Set in the constructor, so it refers to the most recently built menu page.
        /// </summary>
        public static MenuPage menu;

        public MenuPage()
        {
            try
            {
                InitializeComponent();

                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

                // Reached only if InitializeComponent did not throw.
                menu = this;

            }
            catch (Exception ex)
            {
                string msg = ex.Message.ToString();
            }


        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            BindDetails();


        }


        public void BindDetails()
        {
            try
            {

                App.IsListTapped = false;
                // Zeroes the shared static ids used by fee management.
                ResetFeeManagementSession();
                (this.BindingContext as MenuViewModel).IsMenuTapped = true;

                // Only the exact value "yes" selects the stored base URL; null, empty or any other
                // value falls back to Constants.BASE_URL.
                var isCountrySelected = DependencyService.Get<IUserPreferences>().GetString("IsCountrySelected");
                if (!string.IsNullOrEmpty(isCountrySelected) && isCountrySelected == "yes")
                {
                    string url = DependencyService.Get<IUserPreferences>().GetString("baseurl");
                    ServiceHelper.ServiceUrl = url;
                }
                else
                {
                    ServiceHelper.ServiceUrl = Constants.BASE_URL;
                }

                // BindDetails returns before loading finishes, so exceptions from
                // LoadNotificationData are not caught by the surrounding try block.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await (this.BindingContext as MenuViewModel).LoadNotificationData();

                });
            }
            catch (Exception ex)
            {

                Logger.SendErrorLog(ex);
            }


        }

        private void ResetFeeManagementSession()
        {
            IDForFeeManagement.AcaId = 0;
            IDForFeeManagement.ClassId = 0;
            IDForFeeManagement.secId = 0;
            IDForFeeManagement.SectionId = 0;
            IDForFeeManagement.StudenID = 0;
            IDForFeeManagement.termId = 0;
            IDForFeeManagement.typeId = 0;

        }

        protected override bool OnBackButtonPressed()
        {

            // On other platforms only the base back handling runs.
            if (Device.RuntimePlatform == Device.Android)
            {
                DependencyService.Get<ICloseApp>().CloseApp();

            }
            return base.OnBackButtonPressed();
        }
    }
}
