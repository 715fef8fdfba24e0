/*
 * Code-behind for the payment advice page: it builds the XAML-defined content and hides the
 * navigation bar, and writes any construction error's message to the console.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentPaymentAdvice : ContentPage
    {
        public StudentPaymentAdvice()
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
