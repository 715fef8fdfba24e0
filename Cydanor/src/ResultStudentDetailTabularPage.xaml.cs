/*
 * Shows a page built from compiled XAML, with its navigation bar hidden and list selection cleared
 * after every tap.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultStudentDetailTabularPage : ContentPage
    {
        public ResultStudentDetailTabularPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            this.lv.ItemTapped += (sender, e) =>
            {
                // Resetting selection removes the tapped row's highlight.
                this.lv.SelectedItem = null;
            };
        }
    }
}
