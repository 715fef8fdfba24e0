/*
 * Sets up the homework posting page: it hides the navigation bar, builds its XAML controls, then
 * listens for three view-model messages, each taking focus off one picker.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Cydanor
{
    public partial class HomeWorkPost : ContentPage
    {
        public HomeWorkPost()
        {
            try
            {
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this,false);
                // Must run before the subscriptions, because their handlers use the pickers this
                // creates.
                InitializeComponent();
                
                // Only messages sent by a HomeWorkPostVIewModel reach this handler.
                MessagingCenter.Subscribe<HomeWorkPostVIewModel>(this, "ClassSelect", (obj) =>
                {
                    ClassPicker.Unfocus();
                });
                MessagingCenter.Subscribe<HomeWorkPostVIewModel>(this, "SectionSelect", (obj) =>
                {
                    SectionPicker.Unfocus();
                });
                MessagingCenter.Subscribe<HomeWorkPostVIewModel>(this, "SubjectSelect", (obj) =>
                {
                    SubjectPicker.Unfocus();
                });
            }
            catch (Exception)
            {
            }
        }
    }
}
