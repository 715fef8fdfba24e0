/*
 * Loads the page's XAML layout and hides its navigation bar, discarding any exception either step
 * throws.
 */
using Xamarin.Forms;

namespace Cydanor
{
    public partial class UserVerification : ContentPage
    {
        public UserVerification()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (System.Exception)
            {
            }
        }
    }
}
