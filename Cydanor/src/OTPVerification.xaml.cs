/*
 * Builds a Xamarin.Forms page with its navigation bar hidden, and resets the app-wide list-tap
 * flag whenever the page appears.
 */
using System;
using Xamarin.Forms;

namespace Cydanor
{
    public partial class OTPVerification : ContentPage
    {
        public OTPVerification()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The reset runs on every appearance, including when the user returns to this page.
            App.IsListTapped = false;
        }
    }
}
