/*
 * Shows fee rows in a list with a custom row template and no navigation bar, and passes a row
 * button's ClassFee to the view model's ViewCommand.
 */
using Cydanor.Business;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeeSummaryReportForManagementPage : ContentPage
    {
        public FeeSummaryReportForManagementPage()
        {
            try
            {
                InitializeComponent();
                listView.ItemTemplate = new DataTemplate(new FeeRowTemplate { root = this }.LoadDataTemplate);

                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception e)
            {
                // Setup failures are logged, not rethrown, so the page can still be created with a
                // partial UI.
                Logger.SendErrorLog(e);
            }
        }
        /// <summary>
        /// Needs the BindingContext to be the report view model and the sender to be a Button.
        /// </summary>
        private void ViewClick(object sender, EventArgs e)
        {
            (BindingContext as FeeSummaryReportForManagementViewModel).ViewCommand.Execute((((sender as Button).CommandParameter as ClassFee)));
        }
    }
}
