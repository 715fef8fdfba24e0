/*
 * Hides the navigation bar on this Xamarin.Forms page and, each time the page appears, runs the
 * view model's show-events command if the shared session holds a selected event.
 */
using Cydanor.Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsAndCalendar : ContentPage
    {
        public EventsAndCalendar()
        {
           this.Title = "Events and Calendar";
			NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The check runs on every appearance, so returning to this page after an event is
            // selected elsewhere refreshes the events view.
            if (Session.Instance.SelectedEvent != null)
            {
                (BindingContext as EventsAndCalendarViewModel).ShowEventsCommand.Execute(null);
            }
        }
    }
}
