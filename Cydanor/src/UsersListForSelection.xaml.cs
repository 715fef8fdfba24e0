/*
 * Xamarin.Forms page that hides its navigation bar and ignores the device back button, so back
 * navigation cannot leave it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UsersListForSelection : ContentPage
    {
        
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled, so the default pop of this page does not
            // happen.
            return true;
        }
        public UsersListForSelection ()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent ();
		}

        
    }
}
