/*
 * Shows a chat page without a navigation bar, and a view model that takes its chat URL from the
 * session and raises change notifications when it is set.
 */
using Cydanor.Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChatPage : ContentPage
	{
		public ChatPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
		}
	}
	public class ChatViewModel :ViewModelBase{
		private string chatUrl;

		public string ChatUrl {
			get { return chatUrl; }
			set { chatUrl = value;
				OnPropertyChanged(nameof(ChatUrl));
			}
		}
		public ChatViewModel()
		{
			TitleName = "Chat";
			// This reads the session value once, so the property holds whatever URL the session
			// had when the view model was created.
			ChatUrl = Cydanor.Business.Session.Instance.ChatUrl;
		}
	}
}
