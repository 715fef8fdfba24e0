/*
 * Hosts a web view with a loading indicator that runs from each navigation start until it
 * completes, and hands the back button to the bound view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeePaymentWebViewPage : ContentPage
    {
        public FeePaymentWebViewPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        void Handle_Navigated(object sender, WebNavigatedEventArgs e)
        {
            Loading.IsRunning = false;
        }

        void Handle_Navigating(object sender, WebNavigatingEventArgs e)
        {
            Loading.IsRunning = true;
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as FeePaymentWebViewModel).AcknowledgeBackCommandExecute();
            // Returning true consumes the back press, so the page is not popped here.
            return true;
        }
    }
}
