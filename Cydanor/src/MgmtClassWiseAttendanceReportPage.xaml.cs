/*
 * Xamarin.Forms page that hides its navigation bar, then loads its XAML layout.
 */
using Xamarin.Forms;

namespace Cydanor
{
	public partial class MgmtClassWiseAttendanceReportPage : ContentPage
	{
		public MgmtClassWiseAttendanceReportPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
		}
	}
}
