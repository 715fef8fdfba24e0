/*
 * Page that hides its navigation bar, binds a new ManagementBusSelectRootViewModel, and passes
 * each tap's parameter to that view model's CallCommand.
 */
using System;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor {
    public partial class AvailableRoot : ContentPage {
        public AvailableRoot() {
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false );
			BindingContext = new ManagementBusSelectRootViewModel();
			this.Title = "Cydanor";
		}
        /// <summary>
        /// Runs on each appearance, so Available trip tracking is requested again whenever the page
        /// returns to view.
        /// </summary>
        protected override void OnAppearing() {
            base.OnAppearing();
            (BindingContext as ManagementBusSelectRootViewModel).ManagementBusTrack(BusTripType.Available);

        }
		void Handle_Tapped (object sender, EventArgs e)
		{
			var s = (e as TappedEventArgs).Parameter;
			(BindingContext as ManagementBusSelectRootViewModel).CallCommand.Execute(s);
		}
	}
}
