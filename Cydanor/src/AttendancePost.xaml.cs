/*
 * Shows an attendance page without a navigation bar, asks its bound view model to load data each
 * time the page appears, and removes focus from the class, section or slot picker when that view
 * model sends the matching message.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendancePost : ContentPage
    {
      
        public AttendancePost()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                // Only messages sent by an AttendancePostViewModel under these exact names reach
                // these handlers.
                MessagingCenter.Subscribe<AttendancePostViewModel>(this, "SelectClass", (obj) =>
                {
                    this.Classpicker.Unfocus();
                });
                MessagingCenter.Subscribe<AttendancePostViewModel>(this, "SectionPicker", (obj) =>
                {
                    this.SectionPicker.Unfocus();
                });
                MessagingCenter.Subscribe<AttendancePostViewModel>(this, "SlotSelect", (obj) =>
                {
                    this.SlotPicker.Unfocus();
                });
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            // The binding context must be an AttendancePostViewModel by this point, or the cast
            // yields null and the LoadData call throws.
            base.OnAppearing();

            (BindingContext as AttendancePostViewModel).LoadData();
        }

        void CheckBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
