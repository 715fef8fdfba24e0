/*
 * Shows a list of roles whose rows toggle a selection flag when tapped, and a button that submits
 * through the bound view model and, on success, leaves both this page and the page below it.
 */
using System;
using Cydanor.Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticePostForPage : ContentPage
    {
        public NoticePostForPage()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);

                InitializeComponent();

                // Each tap flips IsSelected on the tapped item, and clearing SelectedItem removes
                // the list's own highlight, so only the flag marks a selection.
                lvRoles.ItemTapped += delegate (object sender, ItemTappedEventArgs e) {
                    (e.Item as NoticePostData).IsSelected = !(e.Item as NoticePostData).IsSelected;
                    lvRoles.SelectedItem = null;
                };
            }
            catch (Exception ex)
            {
            }
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (await (BindingContext as NoticePostForViewModel).SubmitCommandExecute())
                    {
                        // Removes the page just below this one before popping, so a successful
                        // submit returns two levels back.
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.PopAsync();
                    }
                }
                catch (Exception ex)
                {
                }
            });
        }
    }
}
