/*
 * Code-behind for a XAML page that hides its navigation bar, then loads its compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ResultStudentListPage : ContentPage
	{
		public ResultStudentListPage ()
		{
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent ();
		}
	}
}
