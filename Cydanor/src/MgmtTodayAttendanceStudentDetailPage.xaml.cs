/*
 * Builds a page from its compiled XAML markup and hides the navigation bar above it.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MgmtTodayAttendanceStudentDetailPage : ContentPage
    {
        public MgmtTodayAttendanceStudentDetailPage()
        {
            // Takes effect only when this page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
