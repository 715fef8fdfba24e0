/*
 * Feeds a month-based events screen. The constructor fills the month and year picker lists, then
 * starts GetMonthFromDate for today without awaiting it. GetMonthFromDate makes sure the full
 * event list is loaded and keeps that month's events in SelectedDateEventsList. It then moves the
 * picker indices, whose setters broadcast "MonthSelect" and "YearSelect" through MessagingCenter.
 * The previous and next commands only shift current_datetime by seven days, and
 * CurrentWeekDatesCommand reloads for that date. ShowEventsCommand reloads for the month and year
 * picked in the lists.
 */
using Acr.UserDialogs;
using Cydanor.Business;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Cydanor
{
    public class EventsAndCalendarListViewModel : ViewModelBase
    {
        /// <summary>
        /// Full event list from the repository. LoadData fetches it only while it is null or empty,
        /// so after the first successful load later months are filtered from this cached copy.
        /// </summary>
        private ObservableCollection<EventDetail> _eventListData;
        public ObservableCollection<EventDetail> EventListData
        {
            get { return _eventListData; }
            set
            {
                _eventListData = value;
                OnPropertyChanged("EventListData");
            }
        }

        private ObservableCollection<EventDetail> _selectedDateEventsList;
        public ObservableCollection<EventDetail> SelectedDateEventsList
        {
            get { return _selectedDateEventsList; }
            set
            {
                _selectedDateEventsList = value;
                OnPropertyChanged("SelectedDateEventsList");
            }
        }
        
        /// <summary>
        /// Set by GetMonthFromDate: true when the filtered month list is null or empty, false when
        /// it has events.
        /// </summary>
        private bool _hasSelectedDateEvent;
        public bool HasSelectedDateEvent
        {
            get { return _hasSelectedDateEvent; }
            set
            {
                _hasSelectedDateEvent = value;
                OnPropertyChanged("HasSelectedDateEvent");
            }
        }

        private ObservableCollection<EventMst> _datesListEvent;
        public ObservableCollection<EventMst> DatesListEvent
        {
            get { return _datesListEvent; }
            set
            {
                _datesListEvent = value;
                OnPropertyChanged("DatesListEvent");
            }
        }
        /// <summary>
        /// Starts at today through its backing field. Changing it raises a property change but does
        /// not reload any events by itself.
        /// </summary>
        public DateTime current_datetime { get { return _current_datetime; } set { _current_datetime = value; OnPropertyChanged("current_datetime"); } }

        private double _cellWidthDay;
        public double CellWidthDay
        {
            get { return _cellWidthDay; }
            set
            {
                _cellWidthDay = value;
                OnPropertyChanged("CellWidthDay");
            }
        }

        private ObservableCollection<string> _listMonthString;
        public ObservableCollection<string> ListMonthString
        {
            get { return _listMonthString; }
            set
            {
                _listMonthString = value;
                OnPropertyChanged("ListMonthString");
            }
        }
        private ObservableCollection<string> _listYearString;
        public ObservableCollection<string> ListYearString
        {
            get { return _listYearString; }
            set
            {
                _listYearString = value;
                OnPropertyChanged("ListYearString");
            }
        }
        private int _selectedMonthIndex;
        public int SelectedMonthIndex
        {
            get { return _selectedMonthIndex; }
            set
            {
                _selectedMonthIndex = value;
                OnPropertyChanged("SelectedMonthIndex");
                // The message is sent on every assignment, including the ones GetMonthFromDate
                // makes, so subscribers hear about programmatic changes as well as picker changes.
                MessagingCenter.Send<EventsAndCalendarListViewModel>(this, "MonthSelect");
            }
        }
        private int _selectedYearIndex;
        /// <summary>
        /// Index into ListYearString, where 0 is the placeholder. GetMonthFromDate can set it to -1
        /// when the year is outside the list.
        /// </summary>
        public int SelectedYearIndex
        {
            get { return _selectedYearIndex; }
            set
            {
                _selectedYearIndex = value;
                OnPropertyChanged("SelectedYearIndex");
                MessagingCenter.Send<EventsAndCalendarListViewModel>(this, "YearSelect");
            }
        }


        private string _selectedMonthName;
        public string SelectedMonthName
        {
            get { return _selectedMonthName; }
            set
            {
                _selectedMonthName = value;
                OnPropertyChanged("SelectedMonthName");
            }
        }

        private EventDetail _selectedEvent;
        private DateTime _current_datetime = DateTime.Today;

        public EventDetail SelectedEvent
        {
            get { return _selectedEvent; }
            // The assigned value is discarded: the field is always reset to null and a change is
            // raised.
            set 
            {
                
                _selectedEvent = null;
                OnPropertyChanged("SelectedEvent");
            }
        }

        public EventsAndCalendarListViewModel()
        {
            TitleName = "Events and Calendar";
            // bindMonthYear must run first because GetMonthFromDate looks up the year in
            // ListYearString. The load that follows is not awaited, so the lists fill in after the
            // constructor returns.
            bindMonthYear();
            GetMonthFromDate(DateTime.Today);
        }
        Command _getPreviousMonthCommand;
        public Command GetPreviousMonthCommand
        {
            get
            {
                // The command is built on first access and reused after that.
                return _getPreviousMonthCommand ?? (_getPreviousMonthCommand = new Command(async () => await GetPrevMonthMethod()));
            }
        }

        /// <summary>
        /// Moves the date seven days back and nothing more. The events shown change only when
        /// GetMonthFromDate runs again, for example through CurrentWeekDatesCommand.
        /// </summary>
        public async Task GetPrevMonthMethod()
        {
            current_datetime = current_datetime.AddDays(-7);
        }

        Command _getNextMonthCommand;
        public Command GetNextMonthCommand
        {
            get
            {
                return _getNextMonthCommand ?? (_getNextMonthCommand = new Command(async () => await GetNextMonthMethod()));
            }
        }

        public async Task GetNextMonthMethod()
        {
            current_datetime = current_datetime.AddDays(7);
        }

        Command _currentWeekDatesCommand;
        public Command CurrentWeekDatesCommand
        {
            get
            {
                return _currentWeekDatesCommand ?? (_currentWeekDatesCommand = new Command(async () => await GetCurrentWeekDates()));
            }
        }

        public async Task GetCurrentWeekDates()
        {
            // Splits the screen into seven day cells: a width of 420 gives 60, then 59.4 after the
            // 0.6 subtracted for spacing.
            double width = App.ScreenWidth / 7;
            CellWidthDay = width - 0.6;
            GetMonthFromDate(current_datetime);
        }
        Command _showEventsCommand;
        public Command ShowEventsCommand
        {

            get
            {
                return _showEventsCommand ?? (_showEventsCommand = new Command(async () => await ShowEventsCommandExecute()));
            }
        }

        public async Task GetMonthFromDate(DateTime dt)
        {
            // The "Y" format gives the current culture's year-month pattern.
            SelectedMonthName = dt.ToString("Y");

            #region Monthwise List of Days

            // The bool result is ignored; the code below reads EventListData directly.
            await LoadData();
            if (EventListData != null && EventListData.Count > 0)
            {
                // Matches on month and year only, so the day of dt does not matter. When
                // EventListData is empty, the list from the previous call is kept.
                SelectedDateEventsList = new ObservableCollection<EventDetail>(EventListData.Where(x => x.Date.Month == dt.Month && x.Date.Year == dt.Year));
            }
            if (SelectedDateEventsList == null || SelectedDateEventsList.Count == 0)
            {
                HasSelectedDateEvent = true;
            }
            else
            {
                HasSelectedDateEvent = false;
            }
            // Month numbers 1 to 12 line up with ListMonthString indices because index 0 holds the
            // placeholder.
            SelectedMonthIndex = dt.Month;
            // IndexOf returns -1 when dt's year falls outside the seven-year window. For current
            // year Y the list is placeholder, Y-3 … Y+3, so Y maps to index 4.
            SelectedYearIndex = ListYearString.IndexOf(dt.Year.ToString());
            #endregion
        }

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

            // Inclusive bounds give seven years around the current one, so the list holds eight
            // entries with the placeholder.
            for (int i = DateTime.Now.Year - 3; i <= DateTime.Now.Year + 3; i++)
            {
                ListYearString.Add(i.ToString());
            }
        }

        private async Task<bool> LoadData()
        {
            try
            {
                // When offline, only an alert is shown. The method still falls through to the
                // check below and returns true if events were cached earlier.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");                    
                }
                else
                {
                    ProgressDialog.ShowProgress("Loading...");
                    // Skipping the fetch once data exists means the list is never refreshed during
                    // this view model's lifetime.
                    if (EventListData == null || EventListData.Count == 0)
                    {
                        var listRes = await RepositoryInitiator<IUserRepository>.Instance.GetEventList(Session.Instance.SelectedInstitute.InstanceId);
                        if (listRes.Data != null)
                        {
                            // Data is accepted only with a Success status. Otherwise EventListData
                            // stays as it was, and the method returns false if it is empty.
                            if (listRes.Status == (int)ResponseStatus.Success)
                            {
                                EventListData = listRes.Data.ToObservableCollection();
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
                // Any exception from the network check, the repository call or the dialog is
                // swallowed and reported as false.
                return false;
            }
            finally
            {
                // Runs on every path, so the progress dialog is hidden even after an early return
                // or an exception.
                ProgressDialog.HideProgress();
            }

        }

        private async Task ShowEventsCommandExecute()
        {
            // Both indices must be above 0, which excludes the placeholders and the -1 year. The
            // month index is the month number, and the year index is looked up and parsed: index 4
            // gives the current year, and the first of that month is loaded.
            if (SelectedMonthIndex > 0 && SelectedYearIndex > 0)
            {
                //bind the events accordingly
                await GetMonthFromDate(new DateTime(Convert.ToInt32(ListYearString[SelectedYearIndex]), Convert.ToInt32(SelectedMonthIndex), 1));
            }
        }
    }
}
