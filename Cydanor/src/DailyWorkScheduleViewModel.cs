/*
 * Shows the work schedule for a single day and lets the user step backward or forward one day at a
 * time. Every load goes through LoadData. It records the selected date and its display text,
 * checks connectivity, fetches that day's entries from the user repository and keeps only those
 * whose work date matches. Each bound property raises a change notification when set, and
 * HasRecords tells the view whether the filtered list has anything to show.
 */
using Cydanor.Business;

using Plugin.Connectivity;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Cydanor
{
    public class DailyWorkScheduleViewModel : ViewModelBase
    {
        private ObservableCollection<DailyWorkSchedual> _dailWorkScedulList;
        private ObservableCollection<DailyWorkSchedual> _dailWorkScedulListToday;
        private bool _isDownloading;
        private DateTime _currentDateOfhomeWork;
        private string dateOfWorkSchedule;
        private bool _hasRecords;
        private Command _previousDayTapCommand;
        private Command _nextDayTapCommand;
        public ObservableCollection<DailyWorkSchedual> DailWorkScedulList
        {
            get => _dailWorkScedulList;
            set
            {
                _dailWorkScedulList = value;
                OnPropertyChanged(nameof(DailWorkScedulList));
            }
        }
        public ObservableCollection<DailyWorkSchedual> DailWorkScedulListToday
        {
            get => _dailWorkScedulListToday;
            set
            {
                _dailWorkScedulListToday = value;
                OnPropertyChanged(nameof(DailWorkScedulListToday));
            }
        }
        public bool IsDownloading
        {
            get => _isDownloading;
            set
            {
                _isDownloading = value;
                OnPropertyChanged(nameof(IsDownloading));
            }
        }

        public DateTime CurrentDateOfhomeWork
        {
            get => _currentDateOfhomeWork;
            set
            {
                _currentDateOfhomeWork = value;
                OnPropertyChanged(nameof(CurrentDateOfhomeWork));
            }
        }

        public string DateOfWorkSchedule
        {
            get => dateOfWorkSchedule;

            set
            {
                dateOfWorkSchedule = value;
                OnPropertyChanged(nameof(DateOfWorkSchedule));
            }
        }

        public bool HasRecords
        {
            get => _hasRecords;
            set
            {
                _hasRecords = value;
                OnPropertyChanged(nameof(HasRecords));
            }
        }

        /// <summary>
        /// Starts loading today's schedule without awaiting it, so the constructor returns before
        /// any data arrives; failures are logged inside LoadData rather than thrown here.
        /// </summary>
        public DailyWorkScheduleViewModel()
        {
            TitleName = "Daily Activity";

            LoadData(DateTime.Today);
        }
        /// <summary>
        /// Built once on first access and then reused. It steps from CurrentDateOfhomeWork, which
        /// LoadData sets before anything else, so repeated taps move back one more day each time,
        /// even when a load finds nothing.
        /// </summary>
        public Command PreviousDayTapCommand => _previousDayTapCommand ?? (_previousDayTapCommand = new Command(async () =>
        {
            await LoadData(CurrentDateOfhomeWork.AddDays(-1));

        }));

        public Command NextDayTapCommand => _nextDayTapCommand ?? (_nextDayTapCommand = new Command(async () =>
        {
            await LoadData(CurrentDateOfhomeWork.AddDays(1));

        }));

        /// <summary>
        /// Exceptions are logged and swallowed, and the finally block hides the progress dialog on
        /// every exit path, including each early return.
        /// </summary>
        private async Task LoadData(DateTime currentDate)
        {
            try
            {
                // Set first so the date header and both day-step commands follow the requested day
                // whatever the fetch returns.
                CurrentDateOfhomeWork = currentDate;
                // Formats the date as a two-digit day, an abbreviated month name and a four-digit
                // year.
                DateOfWorkSchedule = currentDate.ToString("dd MMM yyyy");
                // When offline, the visible list is cleared so entries from the previously shown
                // day don't appear under the new date.
                if (!NetworkProvider.IsAvailable())
                {
                    HasRecords = false;
                    DailWorkScedulListToday = new ObservableCollection<DailyWorkSchedual>();
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                var dailyWorkSchedualResponce = await RepositoryInitiator<IUserRepository>.Instance.GetDailyWorkSchedual(currentDate.Date);
                if (dailyWorkSchedualResponce.Data != null)
                {
                    if (dailyWorkSchedualResponce.Status == (int)ResponseStatus.Success && dailyWorkSchedualResponce.Data != null && dailyWorkSchedualResponce.Data.Count() > 0)
                    {
                        DailWorkScedulList = Logger.ToObservableCollection(dailyWorkSchedualResponce.Data);
                        // Entries are compared by date part only, so the time of day in WorkDate
                        // is ignored; the unfiltered response stays in DailWorkScedulList.
                        DailWorkScedulListToday = Logger.ToObservableCollection(DailWorkScedulList.Where(x => x.WorkDate.Date == currentDate.Date));
                    }
                    else if (dailyWorkSchedualResponce.Data == null || dailyWorkSchedualResponce.Data.Any() == false)
                    {
                        HasRecords = false;
                        return;
                    }
                }
                else
                {
                    HasRecords = false;
                    DailWorkScedulListToday = new ObservableCollection<DailyWorkSchedual>();
                    await Utilities.ShowOkAlertAsync("No Daily Activity found.");
                    return;
                }

                // A response that has entries, none of them on the requested day, ends here with
                // HasRecords false.
                if (DailWorkScedulListToday.Count == 0)
                {
                    HasRecords = false;
                    return;
                }
                HasRecords = true;
            }
            catch (Exception ex)
            {
                // Errors are only logged; the user sees no alert for them.
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

    }
}
