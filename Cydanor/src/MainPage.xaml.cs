/*
 * Code-behind for the main page: it builds the XAML-defined layout and hides the navigation bar,
 * catching any exception thrown while doing so.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception ex)
            {

            }
        }
    }
}
