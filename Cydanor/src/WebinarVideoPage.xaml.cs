/*
 * Code-behind for a XAML content page that hides its navigation bar and then loads its compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebinarVideoPage : ContentPage
    {
        public WebinarVideoPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

    }
}
