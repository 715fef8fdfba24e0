// Stand-in for Rg.Plugins.Popup (not served by NuGet here): the popup page base class.
// Nothing is drawn; the host shows PopupNavigation.PopupStack on top of the current page.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage));

        /// <summary>The open/close animation; kept only, never run here.</summary>
        public IPopupAnimation Animation
        {
            get { return (IPopupAnimation)GetValue(AnimationProperty); }
            set { SetValue(AnimationProperty, value); }
        }

        /// <summary>
        /// Called when the background around the popup is tapped. True (the default) means the
        /// popup should close. Nothing is drawn here, so no background is tapped.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return true;
        }
    }
}
