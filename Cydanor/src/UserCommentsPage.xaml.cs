/*
 * Page built from its compiled XAML layout, with the navigation bar turned off.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserCommentsPage : ContentPage
    {
        public UserCommentsPage()
        {
            InitializeComponent();

            // Only matters when a NavigationPage hosts this page.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
