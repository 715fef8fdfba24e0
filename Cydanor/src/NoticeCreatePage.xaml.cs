using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Cydanor.Business;
using Acr.UserDialogs;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticeCreatePage : ContentPage
    {
        public NoticeCreatePage()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();

                // When the view model sends "NoticeTypeSelect", the notice type field loses focus;
                // the sender argument is not used.
                MessagingCenter.Subscribe<NoticeCreateViewModel>(this, "NoticeTypeSelect", (sender) =>
                {
                    this.NoticeType.Unfocus();
                });
            }
            catch (Exception)
            {

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // BindingContext must already be a NoticeCreateViewModel here. Data reloads each time
            // the page appears, unless IsAttachment is true, in which case the current data is
            // kept.
            if (!(this.BindingContext as NoticeCreateViewModel).IsAttachment)
            {
                (this.BindingContext as NoticeCreateViewModel).LoadData();
            }
        }

    }
}
