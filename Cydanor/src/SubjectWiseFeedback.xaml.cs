/*
 * Prepares the feedback page by hiding the navigation bar, loading its layout and resizing the
 * Android window for the soft keyboard; errors during setup are ignored.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace Cydanor
{
    public partial class SubjectWiseFeedback : ContentPage
    {
        public SubjectWiseFeedback()
        {
            try
            {
                // Remove Default NavigationBar
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                // Applies to the whole app through Application.Current, not only to this page.
                Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            }
            catch (Exception)
            {
            }
        }
    }
}
