/*
 * Builds a page from its compiled XAML with the navigation bar hidden; any setup exception is
 * written to the console and swallowed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAQDetailPage : ContentPage
    {
        public FAQDetailPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception ex)
            {
                System.Console.Write(ex.Message);
            }
        }
    }
}
