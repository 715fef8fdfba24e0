/*
 * A Xamarin.Forms page with its navigation bar hidden that unfocuses its month picker when its
 * view model sends a message, and reloads the view model's data each time it appears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ECircularsList : ContentPage
    {
        public ECircularsList()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                // ECircularsListViewModel sends this message to close the month picker;
                // unfocusing it dismisses the picker.
                MessagingCenter.Subscribe<ECircularsListViewModel>(this, "MonthPickerEcircular", (obj) =>
                {
                    MonthName.Unfocus();
                });
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag is reset to false on every appearance, including returns from other pages.
            App.IsListTapped = false;
            // A null binding context or one of another type skips loading.
            if (BindingContext is ECircularsListViewModel)
            {
                (BindingContext as ECircularsListViewModel).LoadData();
            }
        }
    }
}
