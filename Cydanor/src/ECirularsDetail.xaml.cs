/*
 * Builds a Xamarin.Forms page from its compiled XAML with the navigation bar hidden, and catches
 * and ignores any exception thrown during construction.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ECirularsDetail : ContentPage
    {
        public ECirularsDetail()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }
    }

}
