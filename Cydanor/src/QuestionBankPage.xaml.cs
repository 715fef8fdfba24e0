/*
 * Code-behind for a compiled XAML page that builds its layout and hides the navigation bar. If
 * InitializeComponent throws, its message goes to the console and the bar stays shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionBankPage : ContentPage
    {
        public QuestionBankPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }
    }
}
