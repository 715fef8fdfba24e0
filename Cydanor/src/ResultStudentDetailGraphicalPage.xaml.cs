/*
 * Xamarin.Forms page that hides its navigation bar, then loads its XAML layout.
 */
using Cydanor;
using Xamarin.Forms;

namespace Cydanor
{
    public partial class ResultStudentDetailGraphicalPage : ContentPage
    {
        public ResultStudentDetailGraphicalPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // Builds the controls declared in this page's paired XAML markup.
            InitializeComponent();
           
        }
    }
}
