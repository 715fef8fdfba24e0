/*
 * Code-behind for a Xamarin.Forms page that hides its navigation bar and hands button clicks to
 * the bound view model's ViewCommand.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Cydanor
{
    public partial class SectionFeeSummeryRepoertClassPage : ContentPage
    {
        public SectionFeeSummeryRepoertClassPage()
        {
            // Exceptions during setup are logged instead of thrown, so the page is still
            // constructed.
            try
            {
                InitializeComponent();
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }

        /// <summary>
        /// Expects BindingContext to be a SectionFeeSummeryRepoertViewModel; a CommandParameter
        /// that is not a SectionFee reaches the command as null.
        /// </summary>
        private void ViewClick(object sender, EventArgs e)
        {
            (BindingContext as SectionFeeSummeryRepoertViewModel).ViewCommand.Execute((sender as Xamarin.Forms.Button).CommandParameter as Cydanor.Business.SectionFee);
        }
    }
}
