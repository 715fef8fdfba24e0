/*
 * Xamarin.Forms page whose constructor hides the navigation bar, then builds its XAML-defined
 * layout.
 */
using Xamarin.Forms;

namespace Cydanor
{
    public partial class MgmtClassWiseSummaryAttendanceReportPage : ContentPage
    {
        public MgmtClassWiseSummaryAttendanceReportPage()
        {
            NavigationPage.SetHasNavigationBar(this , false);
            InitializeComponent();

        }
    }
}
