/*
 * Shows a popup for choosing the app language, sized from the screen width and bound to the
 * MenuViewModel it is given. Tapping a language item asks the user to confirm, then has the view
 * model switch to that language and updates the selected language text.
 */
using Cydanor.Business;
using Rg.Plugins.Popup.Pages;
using System;
using Cydanor.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor.PopupViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePopupPage : PopupPage
    {
        public LanguagePopupPage(MenuViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
            // The frame is 70% of the screen width wide and 50% of it high, so a 400-wide screen
            // gives a 280 by 200 frame.
            ApplypopUpFrame.WidthRequest = App.ScreenWidth * 0.7;
            ApplypopUpFrame.HeightRequest = App.ScreenWidth * 0.5;
        }
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                var Itemtap = (e as TappedEventArgs);
                var data = Itemtap.Parameter as LanguageList;
                // Items without a language code are ignored, and the confirmation alert is not
                // shown for them.
                if (data != null && !string.IsNullOrEmpty(data.LanguageCode))
                {
                    // The language changes only when the user picks Yes.
                    bool response = await App.Current.MainPage.DisplayAlert("Cydanor", AppResources.ChangeLanguageMSG, AppResources.Yes, AppResources.No);
                    if (response)
                    {
                        (this.BindingContext as MenuViewModel).ChangeLanguageFromList(data.LanguageName, data.LanguageCode, true);
                        (this.BindingContext as MenuViewModel).SelectedLanguageText = data.LanguageName;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged here and not rethrown.
                Logger.SendErrorLog(ex);
            }
        }
    }
}
