/*
 * Code-behind for a homework page that builds its XAML layout with the navigation bar hidden,
 * logging any construction error, and hands download taps to the view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace Cydanor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SubjectHomeworkPage : ContentPage
	{
        public SubjectHomeworkPage()
		{
			try
			{
				InitializeComponent();
				Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			}
			catch (Exception e)
			{
				Logger.SendErrorLog(e);
			}
		}

        /// <summary>
        /// Needs BindingContext to be a SubjectHomeworkViewModel and the sender a Button whose
        /// CommandParameter is the homework item to download.
        /// </summary>
        private void DocumentDownload_Clicked(object sender, EventArgs e)
        {
            (this.BindingContext as SubjectHomeworkViewModel).DocumentDownloadCommand.Execute((sender as Button).CommandParameter as Business.SubjectHomework);
        }
    }
}
