/*
 * Shows a profile-editing page without a navigation bar, backed by a view model whose bindable
 * BrowserUrl comes from the session's edit-profile link.
 */
using Cydanor.Business;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    public class EditProfileViewModel : ViewModelBase
    {
        private string browserurl;
        public string BrowserUrl
        {
            get => browserurl;
            set
            {
                browserurl = value;
                OnPropertyChanged(nameof(BrowserUrl));
            }
        }
        public EditProfileViewModel()
        {
            // Without a link, the property is never assigned, so it stays null and no change
            // notification is raised.
            if (Session.Instance.EditProfileLink != null)
            {
                BrowserUrl = Session.Instance.EditProfileLink;
            }
            TitleName = "Edit Profile";
        }
    }
   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {
        public EditProfilePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
