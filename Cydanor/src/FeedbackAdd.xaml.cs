/*
 * Builds a page without a navigation bar that takes focus away from classPicker whenever a
 * FeedbackAddViewModel publishes the "SelectedCategory" message.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackAdd : ContentPage
    {
        public FeedbackAdd()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                // Subscribes after InitializeComponent, so classPicker already exists by the time
                // any message reaches HandleAction.
                MessagingCenter.Subscribe<FeedbackAddViewModel>(this, "SelectedCategory", (obj) => HandleAction(obj));
            }
            catch (Exception)
            {
            }
        }
        private void HandleAction(FeedbackAddViewModel obj)
        {
            classPicker.Unfocus();
        }
    }
}
