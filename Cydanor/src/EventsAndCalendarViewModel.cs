/*
 * Builds a Monday-first month grid of day cells for a calendar page and attaches to each day the
 * events fetched for the session's selected institute. GetMonthFromDate is the central path. It
 * loads or reuses EventListData through LoadData, lays out 42 EventMst cells, marks the days that
 * have events, syncs the month and year picker indexes, and then publishes DatesListEvent. The
 * pickers drive ShowEventsCommand, which rebuilds the grid for the first of the chosen month.
 * Tapping a cell opens EventDetailsPopup bound to this view model with that day's events. Both
 * picker lists begin with a placeholder at index 0, so a month's picker index equals its month
 * number.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Cydanor.Business;
using FactoryLib;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Cydanor
{
    public class EventsAndCalendarViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Holds every event returned for the institute; GetMonthFromDate filters it per day, and
        /// LoadData fetches only while it is null or empty, so later months reuse it.
        /// </summary>
        ObservableCollection<Cydanor.Business.EventDetail> _eventListData;
        ObservableCollection<Cydanor.Business.EventDetail> _selectedDateEventsList;
        /// <summary>
        /// Set to true when the tapped day's event list is null or empty.
        /// </summary>
        bool _hasSelectedDateEvent;
        ObservableCollection<EventMst> _datesListEvent;
        /// <summary>
        /// Anchor date for the week-step and current-month commands; it is nullable but always
        /// holds a value, because it starts at today and the setter only receives a non-null
        /// DateTime.
        /// </summary>
        DateTime? _current_datetime = DateTime.Today;
        DateTime _SelectedDate = DateTime.Now;
        /// <summary>
        /// Width each day cell gets: one seventh of the screen width minus a margin, copied into
        /// every EventMst that is built.
        /// </summary>
        double _cellWidthDay;
        ObservableCollection<string> _listMonthString;
        ObservableCollection<string> _listYearString;
        /// <summary>
        /// Index into ListMonthString; because index 0 is the placeholder, it equals the month
        /// number 1 to 12, and 0 means no month is chosen.
        /// </summary>
        int _selectedMonthIndex;
        /// <summary>
        /// Index into ListYearString; 0 is the placeholder, and -1 results when a year is not in
        /// the list.
        /// </summary>
        int _selectedYearIndex;
        string _selectedMonthName;
        /// <summary>
        /// Counter bumped by every GetMonthFromDate call, so a call whose LoadData finishes after a
        /// newer call has started drops its result.
        /// </summary>
        int _monthRequest;

        Command _getPreviousMonthCommand;
        Command _getNextMonthCommand;
        Command _currentWeekDatesCommand;
        Command _showEventsCommand;
        Command _closeButtonTapCommand;
        #endregion Fields

        #region properties
        public ObservableCollection<Cydanor.Business.EventDetail> EventListData
        {
            get { return _eventListData; }
            set { _eventListData = value; OnPropertyChanged("EventListData"); }
        }

        public ObservableCollection<Cydanor.Business.EventDetail> SelectedDateEventsList
        {
            get { return _selectedDateEventsList; }
            set
            {
                _selectedDateEventsList = value;
                OnPropertyChanged("SelectedDateEventsList");
            }
        }

        public bool HasSelectedDateEvent
        {
            get { return _hasSelectedDateEvent; }
            set
            {
                _hasSelectedDateEvent = value;
                OnPropertyChanged("HasSelectedDateEvent");
            }
        }

        public ObservableCollection<EventMst> DatesListEvent
        {
            get { return _datesListEvent; }
            set { _datesListEvent = value; OnPropertyChanged("DatesListEvent"); }
        }

        /// <summary>
        /// The getter unwraps the nullable field with .Value; the field is never set to null, so
        /// the getter does not throw.
        /// </summary>
        public DateTime current_datetime
        {
            get { return _current_datetime.Value; }
            set
            {
                _current_datetime = value; OnPropertyChanged("current_datetime");
            }
        }
        public double CellWidthDay
        {
            get { return _cellWidthDay; }
            set { _cellWidthDay = value; OnPropertyChanged("CellWidthDay"); }
        }

        public ObservableCollection<string> ListMonthString
        {
            get { return _listMonthString; }
            set
            {
                _listMonthString = value;
                OnPropertyChanged("ListMonthString");
            }
        }

        public ObservableCollection<string> ListYearString
        {
            get { return _listYearString; }
            set
            {
                _listYearString = value;
                OnPropertyChanged("ListYearString");
            }
        }

        public int SelectedMonthIndex
        {
            get { return _selectedMonthIndex; }
            set
            {
                _selectedMonthIndex = value;
                OnPropertyChanged("SelectedMonthIndex");
            }
        }

        public int SelectedYearIndex
        {
            get { return _selectedYearIndex; }
            set
            {
                _selectedYearIndex = value;
                OnPropertyChanged("SelectedYearIndex");
            }
        }

        public string SelectedMonthName
        {
            get { return _selectedMonthName; }
            set {_selectedMonthName = value;OnPropertyChanged("SelectedMonthName"); }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Starts loading the current month without awaiting it, then fills the picker lists;
        /// bindMonthYear may immediately start another month load when a session event is selected.
        /// </summary>
        public EventsAndCalendarViewModel()
        {
            TitleName = "Events and Calendar";
            GetMonthFromDate(DateTime.Today);
            bindMonthYear();
        }
        #endregion

        #region Commands

        public Command GetPreviousMonthCommand
        {
            get
            {
                return _getPreviousMonthCommand ??
                       (_getPreviousMonthCommand = new Command(async () =>
                           await GetPrevMonthMethod()));
            }
        }

        /// <summary>
        /// Moves the anchor date back seven days; no grid rebuild happens here, only the property
        /// change notification.
        /// </summary>
        public async Task GetPrevMonthMethod()
        {
            current_datetime = current_datetime.AddDays(-7);
        }

        public Command GetNextMonthCommand
        {
            get
            {
                return _getNextMonthCommand ??
                       (_getNextMonthCommand = new Command(async () => await GetNextMonthMethod()));
            }
        }

        /// <summary>
        /// Moves the anchor date forward seven days; the grid is not rebuilt here.
        /// </summary>
        public async Task GetNextMonthMethod()
        {
            current_datetime = current_datetime.AddDays(7);
        }

        public Command CurrentWeekDatesCommand
        {
            get
            {
                return _currentWeekDatesCommand ??
                       (_currentWeekDatesCommand = new Command(async () => await GetCurrentWeekDates()));
            }
        }

        /// <summary>
        /// Rebuilds the grid for the month containing current_datetime; GetMonthFromDate sets
        /// CellWidthDay again before building the cells, so the cells use its value and not the one
        /// computed here.
        /// </summary>
        public async Task GetCurrentWeekDates()
        {
            double cellWidth = App.ScreenWidth / 7;
            CellWidthDay = cellWidth - 0.6;
            GetMonthFromDate(_current_datetime.Value);
        }
        public Command ShowEventsCommand
        {
            get
            {
                return _showEventsCommand ??
                       (_showEventsCommand = new Command(async () => await ShowEventsCommandExecute()));
            }
        }

        /// <summary>
        /// Loads events if needed and publishes a 42-cell grid for dt's month. The cells run from
        /// the Monday on or before the 1st through the month's last day, then continue day by day
        /// to six full weeks. The request number taken before the await lets only the newest call
        /// publish, so quick picker changes cannot replace a later month with an earlier one.
        /// </summary>
        public async Task GetMonthFromDate(DateTime dt)
        {
            double cellWidth = App.ScreenWidth / 7;
            // Example: on a screen 360 units wide, 360 / 7 ≈ 51.43, so the cell width becomes
            // about 45.83.
            CellWidthDay = cellWidth - 0.6 - 5;
            // "Y" is the culture's year-month pattern, so the header shows the month name with its
            // year.
            SelectedMonthName = dt.ToString("Y");
            // Taken before the await; if another call increments the counter meanwhile, the check
            // below returns without touching the grid.
            int request = ++_monthRequest;
            await LoadData();
            if (request != _monthRequest)
                return;
            var lstDatesEvents = new ObservableCollection<EventMst>();
            DateTime fd1 = new DateTime(dt.Year, dt.Month, 1);
            int offset1 = 0;

            // DayOfWeek numbers Sunday as 0, so a Sunday 1st needs -6 to reach the preceding
            // Monday. Other days use 1 minus their number: a Wednesday 1st (3) gives -2, which
            // starts the grid on the Monday two days earlier.
            if (fd1.DayOfWeek == DayOfWeek.Sunday)
            {
                offset1 = -6;
            }
            else
            {
                offset1 = 1 - (int)fd1.DayOfWeek;
            }

            DateTime startDay = fd1.AddDays(offset1);

            // Last day of the month: the first of the next month minus one day.
            DateTime endDay = fd1.AddMonths(1).AddDays(-1);
            for (DateTime d = startDay; d <= endDay; d = d.AddDays(1))
            {
                // Days before the 1st belong to the previous month and are flagged IsCurrentMonth
                // false; any cell that equals today starts out selected.
                if (d < fd1)
                    lstDatesEvents.Add(new EventMst { Date = d, IsSelected = (d.Date == DateTime.Today.Date) ? true : false, CellWidth = CellWidthDay,IsCurrentMonth=false });
                else
                    lstDatesEvents.Add(new EventMst { Date = d, IsSelected = (d.Date == DateTime.Today.Date) ? true : false, CellWidth = CellWidthDay, IsCurrentMonth = true });
            }
            // Event matching runs only when events are loaded; otherwise every cell keeps HasEvent
            // false and MyEvents null.
            if (EventListData != null && EventListData.Count > 0)
            {
                // An exception anywhere in this loop is swallowed, so cells after the failing one
                // keep no events while the grid is still published.
                try
                {

                    foreach (var item in lstDatesEvents)
                    {
                        // The two bounds together select the events that fall on exactly this
                        // cell's day, ignoring the time of day.
                        var myEvents = EventListData.Where(x => x.Date.Date <= item.Date.Date && x.Date.Date >= item.Date.Date);
                        if (myEvents != null && myEvents.Count() > 0)
                        {
                            item.MyEvents = new ObservableCollection<EventDetail>(myEvents);
                            if (item.MyEvents.Count > 0)
                            {
                                item.HasEvent = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // At most 6 leading days plus 31 month days make 37 cells, so this always pads, adding
            // following days up to 42 (six rows of seven); padding cells get no events and are
            // never selected.
            if (lstDatesEvents.Count < 42)
            {
                for (int i = lstDatesEvents.Count; i < 42; i++)
                {
                    lstDatesEvents.Add(new EventMst { Date = startDay.AddDays(i), IsSelected = false, CellWidth = CellWidthDay,IsCurrentMonth=false });
                }
            }
            // Syncs the month picker to the shown month; the index equals the month number because
            // of the placeholder at index 0.
            SelectedMonthIndex = dt.Month;
            // Relies on bindMonthYear having filled ListYearString; IndexOf gives -1 for a year
            // outside the list's seven-year window.
            SelectedYearIndex = ListYearString.IndexOf(dt.Year.ToString());
            // Assigned last, as a new collection, so the view receives the grid once with all
            // cells filled.
            DatesListEvent = lstDatesEvents;
        }

        /// <summary>
        /// Fills both picker sources, each with a placeholder at index 0. If the session names a
        /// selected event, it then points the pickers at that event's month and year and runs
        /// ShowEventsCommand.
        /// </summary>
        private void bindMonthYear()
        {
            ListMonthString = new ObservableCollection<string>();

            ListMonthString.Add("Select Month");
            ListMonthString.Add("January");
            ListMonthString.Add("February");
            ListMonthString.Add("March");
            ListMonthString.Add("April");
            ListMonthString.Add("May");
            ListMonthString.Add("June");
            ListMonthString.Add("July");
            ListMonthString.Add("August");
            ListMonthString.Add("September");
            ListMonthString.Add("October");
            ListMonthString.Add("November");
            ListMonthString.Add("December");

            ListYearString = new ObservableCollection<string>();
            ListYearString.Add("Select Year");
            var presentYear = DateTime.Now.Year;
            // Years run from three before to three after the current year: seven entries at
            // indexes 1 to 7.
            var pastYear = presentYear - 3;
            while (pastYear <= presentYear + 3)
            {
                ListYearString.Add(pastYear.ToString());
                pastYear = pastYear + 1;
            }
            try
            {
                // When a session event is set, the calendar jumps to that event's month and year.
                // The constructor calls GetMonthFromDate without awaiting it; only the most recent
                // GetMonthFromDate call builds the grid after LoadData.
                if (Session.Instance.SelectedEvent != null)
                {
                    DateTime dt = Session.Instance.SelectedEvent.Date;
                    SelectedMonthIndex = dt.Month;
                    SelectedYearIndex = ListYearString.IndexOf(dt.Year.ToString());
                    // Execute starts the async rebuild without awaiting it;
                    // ShowEventsCommandExecute skips the rebuild when the event's year is outside
                    // the list (index -1).
                    ShowEventsCommand.Execute(null);
                }
            }
            catch(Exception)
            {

            }
        }
        /// <summary>
        /// Returns a new Command on every read; the view passes the tapped EventMst as its
        /// parameter.
        /// </summary>
        public ICommand iSelectedDateCommand
        {
            get
            {
                return new Command<EventMst>(iSelectedDateMethod);
            }
        }
        /// <summary>
        /// Copies the tapped cell's date and events into the properties the popup binds to, then
        /// shows EventDetailsPopup with this view model without awaiting the push. A padding cell
        /// or a day with no events has a null list, which sets HasSelectedDateEvent to true.
        /// </summary>
        private void iSelectedDateMethod(EventMst obj)
        {
            SelectedDate = obj.Date;
            SelectedDateEventsList = obj.MyEvents;
            HasSelectedDateEvent = SelectedDateEventsList == null || SelectedDateEventsList.Count == 0
                                       ? true
                                       : false;
            var show = new EventDetailsPopup(this);
            PopupNavigation.PushAsync(show);
        }

        public Command CloseButtonTapCommand
        {
            get
            {
                // Pops the top popup with animation; the returned task is not awaited.
                return _closeButtonTapCommand ??
                       (_closeButtonTapCommand = new Command(() => PopupNavigation.PopAsync(true)));
            }
        }

        #endregion Commands

        #region methods

        public DateTime SelectedDate
        {
            get { return _SelectedDate; }
            set
            {
                _SelectedDate = value; OnPropertyChanged("SelectedDate");
            }
        }

        /// <summary>
        /// Returns true when events are available afterwards. Offline, it shows an alert and only
        /// reports on what is already cached. Online, it calls the repository only while
        /// EventListData is null or empty, and keeps the old list when the status is not success.
        /// Progress is hidden in finally on every path, any exception yields false, and
        /// GetMonthFromDate awaits the call without using its result.
        /// </summary>
        async Task<bool> LoadData()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
                else
                {
                    ProgressDialog.ShowProgress("Loading...");
                    if (EventListData == null || EventListData.Count == 0)
                    {
                        var data = await RepositoryInitiator<IUserRepository>.Instance.GetEventList(Session.Instance.SelectedInstitute.InstanceId);
                        if (data.Data != null)
                        {
                            if (data.Status == (int)ResponseStatus.Success)
                            {
                                EventListData = data.Data.ToObservableCollection();
                            }
                        }
                        else
                        {
                            ProgressDialog.HideProgress();
                        }
                    }
                }

                if (EventListData == null || EventListData.Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Runs only when both pickers are past their placeholder; the year comes from the picker
        /// text and the month index serves as the month number, giving the 1st of that month.
        /// </summary>
        private async Task ShowEventsCommandExecute()
        {
            if (SelectedMonthIndex > 0 && SelectedYearIndex > 0)
            {
                await GetMonthFromDate(new DateTime(Convert.ToInt32(ListYearString[SelectedYearIndex]), Convert.ToInt32(SelectedMonthIndex), 1));
            }
        }
        #endregion methods
    }
    /// <summary>
    /// Day cell with the same shape as EventMst except for IsCurrentMonth; only HasEvent raises a
    /// change notification.
    /// </summary>
    public class EventDates : ViewModelBase, ISelectable
    {
        bool _hasEvent;
        public bool IsSelected { get; set; }
        public DateTime Date { get; set; }
        public bool HasEvent
        {
            get { return _hasEvent; }
            set
            {
                _hasEvent = value;
                OnPropertyChanged("HasEvent");
            }
        }
        public ObservableCollection<EventDetail> MyEvents { get; set; }
        public double CellWidth { get; set; }
    }
    /// <summary>
    /// One calendar grid cell. Only HasEvent notifies bindings; the other properties are set when
    /// GetMonthFromDate builds the cell, before the collection is published.
    /// </summary>
    public class EventMst : ViewModelBase, ISelectable
    {
        bool _hasEvent;
        public bool IsSelected { get; set; }
        public DateTime Date { get; set; }
        public bool HasEvent
        {
            get { return _hasEvent; }
            set
            {
                _hasEvent = value;
                OnPropertyChanged("HasEvent");
            }
        }
        public ObservableCollection<EventDetail> MyEvents { get; set; }
        public double CellWidth { get; set; }
        /// <summary>
        /// False for the leading previous-month days and the trailing padding days; true only for
        /// days of the shown month.
        /// </summary>
        public bool IsCurrentMonth { get; set; }
    }
}
