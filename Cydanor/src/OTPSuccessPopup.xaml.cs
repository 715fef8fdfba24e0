/*
 * Shows a popup bound to the OTP verification view model, with helpers that fade its content and a
 * background tap that leaves it open.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPSuccessPopup : PopupPage
    {
        public OTPSuccessPopup(OTPVerificationViewModel viewModel)
        {
            InitializeComponent();
            // Binding to the passed view model lets the popup's XAML read the same verification
            // state as its caller.
            BindingContext = viewModel;
        }
        
        /// <summary>
        /// Fades content to half opacity; the task completes when the fade finishes.
        /// </summary>
        protected virtual Task OnAppearingAnimationEnd()
            => Content.FadeTo(0.5);
 
        protected virtual Task OnDisappearingAnimationBegin()
            => Content.FadeTo(1);
 
        protected override bool OnBackButtonPressed()
            => base.OnBackButtonPressed();
 
        /// <summary>
        /// Returning false keeps the popup open when the area outside it is tapped.
        /// </summary>
        protected override bool OnBackgroundClicked()
            => false;
    }
}
