/*
 * Shows a popup page bound to the given menu view model, with its frame sized from the app's
 * screen width.
 */
namespace Cydanor
{
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Enums;
    using Rg.Plugins.Popup.Services;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class ChangeProfilePopup : global::Rg.Plugins.Popup.Pages.PopupPage
    {
        
        public ChangeProfilePopup(MenuViewModel viewModel)
        {
            this.InitializeComponent();
            this.BindingContext = viewModel;
            this.ApplypopUpFrame.WidthRequest = ((App.ScreenWidth) 
                        * (0.7));
            // Height is also taken from ScreenWidth, so the frame is square: a 400-unit-wide
            // screen gives a 280 by 280 frame.
            this.ApplypopUpFrame.HeightRequest = ((App.ScreenWidth) 
                        * (0.7));
        }

    }
}
