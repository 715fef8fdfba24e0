/*
 * Builds the notes page from its XAML and hides the navigation bar, writing any exception message
 * to the console instead of rethrowing. The search button handler does nothing.
 */
using System;
using Cydanor.Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotesPage : ContentPage
    {

        public NotesPage()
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

        void Handle_SearchButtonPressed(object sender, EventArgs e) { }
    }
}
