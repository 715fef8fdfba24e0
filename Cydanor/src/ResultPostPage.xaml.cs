/*
 * Builds a content page from its compiled XAML and hides the navigation bar above it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultPostingPage : ContentPage
    {
        public ResultPostingPage()
        {
            try
            {
                InitializeComponent();
                // The attached property only has an effect when the page is hosted in a
                // NavigationPage.
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception)
            {

            }

        }
    }
}
