/*
 * Sets up a page with no navigation bar whose four pickers lose focus when
 * DailyManageDetailActivityViewModel sends the matching message; setup errors are logged, not
 * thrown.
 */
using System;
using Cydanor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DailyManageDetailActivityPage : ContentPage
    {
        public DailyManageDetailActivityPage()
        {
			try
			{
				NavigationPage.SetHasNavigationBar(this, false);

				InitializeComponent();

				// Handlers fire only for messages sent by that view model type under this exact
				// name, and the page is registered as the subscriber.
				MessagingCenter.Subscribe<DailyManageDetailActivityViewModel>(this, "YearsSelect", (obj) =>
				{
					YearPicker.Unfocus();
				});

				MessagingCenter.Subscribe<DailyManageDetailActivityViewModel>(this, "SectionSelect", (obj) =>
				{
					SectionPicker.Unfocus();
				});

				MessagingCenter.Subscribe<DailyManageDetailActivityViewModel>(this, "SubjectSelect", (obj) =>
				{
					SubjectPicker.Unfocus();
				});

				MessagingCenter.Subscribe<DailyManageDetailActivityViewModel>(this, "ActivitySelect", (obj) =>
				{
					ActivityPicker.Unfocus();
				});
			}
			catch (Exception ex)
			{
				Logger.SendErrorLog(ex);
			}
        }        
    }
}
