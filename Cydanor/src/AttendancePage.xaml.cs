/*
 * Sets up a page that hides its navigation bar, then loads the layout defined in its XAML.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;



namespace Cydanor
{
    public partial class AttendancePage : ContentPage
    {
        public AttendancePage()
        {
            try
            {
                // This attached property only takes effect when the page is hosted inside a
                // NavigationPage.
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
            }
            catch(Exception ex)
            {

            }
        }
    }
}
