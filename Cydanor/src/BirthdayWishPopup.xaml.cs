/*
 * A popup page bound to a new BirthdayViewModel. It fades its content with its own animation
 * methods, stays open when the background is tapped, and leaves back-button handling to PopupPage.
 */
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace Cydanor
{
    public partial class BirthdayWishPopup : PopupPage
    {
        public BirthdayWishPopup()
        {
            InitializeComponent();

            // The binding context is set after the XAML elements exist, so they bind to this view
            // model.
            this.BindingContext = new BirthdayViewModel();
        }

        #region Custom overriden methods

        protected virtual Task OnAppearingAnimationEnd()
        {
            // Fades the content to half opacity.
            return Content.FadeTo(0.5);
        }

        protected virtual Task OnDisappearingAnimationBegin()
        {
            return Content.FadeTo(1);
        }

        /// <summary>
        /// Define if the background is clickable
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            // Returning false keeps the popup open when the background is tapped.
            return false;
        }
        #endregion

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
    }
}
