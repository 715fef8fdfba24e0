/*
 * Code-behind for the portal page; it loads its XAML layout and hides the navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Cydanor.Business;

namespace Cydanor
{
	public partial class WebportalPage : ContentPage
	{
		public WebportalPage()
		{
			InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
