/*
 * Builds a Xamarin.Forms page with its navigation bar hidden and its XAML layout loaded, logging
 * any startup exception instead of throwing it.
 */
using System;
using Xamarin.Forms;

namespace Cydanor
{
    public partial class Postforeachstudentpage : ContentPage
    {
        public Postforeachstudentpage()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
            }
            catch(Exception e)
            {
                // The exception is not rethrown, so the constructor still returns a page even if
                // the layout failed to load.
                Logger.SendErrorLog(e);
            }
        }
    }
}
