/*
 * Builds the page from its XAML layout and hides the bar a hosting NavigationPage would show.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Cydanor
{
    public partial class ChanageInstitutePage : ContentPage
    {
        public ChanageInstitutePage()
        {
            InitializeComponent();
            // Only has a visible effect when this page is shown inside a NavigationPage.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

    }
}
