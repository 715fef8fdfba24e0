/*
 * Builds a page from its XAML markup and shows it without a navigation bar.
 */
using Xamarin.Forms;
 
namespace Cydanor
{
    public partial class ResultDetailPage : ContentPage
    {
        public ResultDetailPage()
        {
            InitializeComponent();
            // This attached property only has an effect while a NavigationPage hosts this page.
            SetValue(NavigationPage.HasNavigationBarProperty, false);
        }
    }
}
