/*
 * Builds the visit record page from its XAML and hides the navigation bar, logging any
 * construction error instead of rethrowing it.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Cydanor
{
	public partial class VisitRecordPage : ContentPage
	{
        public VisitRecordPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception ex)
            {
				Logger.SendErrorLog(ex);
            }
        }
	}

	public class CustomEditorBorder : Editor
    {
	}
}
