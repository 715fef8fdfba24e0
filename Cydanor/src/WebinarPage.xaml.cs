/*
 * Builds a page without a navigation bar whose three pickers each drop focus when a
 * WebinarpageViewModel sends that picker's message.
 */
using System;
using Xamarin.Forms;
namespace Cydanor
{
    public partial class WebinarPage : ContentPage
    {
        public WebinarPage()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // Creates the named XAML elements, such as SelectType, that the handlers below
                // unfocus.
                InitializeComponent();

                // Only messages named "NoticeIndex" from a WebinarpageViewModel reach this
                // handler.
                MessagingCenter.Subscribe<WebinarpageViewModel>(this, "NoticeIndex", (obj) =>
                {
                    SelectType.Unfocus();
                });
                MessagingCenter.Subscribe<WebinarpageViewModel>(this, "VideoIndex", (obj) =>
                {
                    VideoPicker.Unfocus();
                });
                MessagingCenter.Subscribe<WebinarpageViewModel>(this, "MonthIndex", (obj) =>
                {
                    MonthPicker.Unfocus();
                });
            }
            catch (Exception)
            {
            }
        }       
    }
}
