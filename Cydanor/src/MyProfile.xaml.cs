/*
 * Profile page with its navigation bar hidden; each time it disappears, it copies the stored base
 * URL into the static service URL.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfile : ContentPage
    {
        public MyProfile()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Runs after the base handler, so later service calls use the stored value.
            var baseurl = DependencyService.Get<IUserPreferences>().GetString("baseurl");
            Business.ServiceHelper.ServiceUrl = baseurl;
        }
    }
}
