/*
 * Drops focus from the Month and Year controls when the view model sends "MonthSelect" or
 * "YearSelect", and reruns its show-events command on each appearance while the session holds a
 * selected event.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Cydanor.Business;

namespace Cydanor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EventAndCalendarList : ContentPage
	{
		public EventAndCalendarList()
		{
			Title = "Events and Calendar";
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			// Only messages whose sender is an EventsAndCalendarListViewModel reach these
			// handlers; the page itself is the subscriber.
			MessagingCenter.Subscribe<EventsAndCalendarListViewModel>(this, "MonthSelect", (obj) =>
			{
                Month.Unfocus();
			});
            MessagingCenter.Subscribe<EventsAndCalendarListViewModel>(this, "YearSelect", (obj) =>
            {
                Year.Unfocus();
            });
		}
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Session.Instance.SelectedEvent != null)
            {
                (BindingContext as EventsAndCalendarListViewModel).ShowEventsCommand.Execute(null);
            }
        }
	}
}
