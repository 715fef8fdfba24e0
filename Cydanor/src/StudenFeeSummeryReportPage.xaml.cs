/*
 * Code-behind for a report page: it hides the navigation bar and passes a tapped button's
 * StudentFee parameter to the view model's ViewCommand.
 */
using Xamarin.Forms;

namespace Cydanor
{
    public partial class StudenFeeSummeryReportPage : ContentPage
    {
        #region Constructor
        public StudenFeeSummeryReportPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (System.Exception ex)
            {
                #region Logging
                // Construction errors are logged and not rethrown.
                Logger.SendErrorLog(ex);
                #endregion
            }
        }
        #endregion

        /// <summary>
        /// Needs BindingContext set to a StudenFeeSummeryReportViewModel before any tap.
        /// </summary>
        void ViewClick(object sender, System.EventArgs e)
        {
            (BindingContext as StudenFeeSummeryReportViewModel).ViewCommand.Execute((sender as Button).CommandParameter as Cydanor.Business.StudentFee);
        }
    }
}
