/*
 * Shows a popup page whose XAML-defined bindings read from the events and calendar view model its
 * caller passes in.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventDetailsPopup : PopupPage
    {
        public EventDetailsPopup(EventsAndCalendarViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }
    }
}
