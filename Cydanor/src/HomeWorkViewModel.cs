/*
 * Shows homework one day at a time and downloads an item's document with progress text. The first
 * successful LoadData fetches all of the user's homework into HomeWorkList. Later calls, from the
 * previous-day and next-day commands, only filter that cached list by date into HomeWorkListToday.
 * HasRecords is set true when the chosen day has no items. Downloads go through the platform
 * IDownloadDocument from DependencyService, whose progress events rewrite the DownloadPercent text
 * of the matching item in HomeWorkListToday.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Cydanor.Business;
using FactoryLib;
using Xamarin.Forms;
using IDependencyFetchTarget = Xamarin.Forms.DependencyFetchTarget;
using Cydanor.Business.ServiceCenter.Request;

namespace Cydanor
{
    public class HomeWorkViewModel : ViewModelBase
    {
        #region fields

        /// <summary>
        /// Every homework item for the user; while it is non-empty, LoadData filters it instead of
        /// calling the service.
        /// </summary>
        ObservableCollection<Cydanor.Business.HomeWork> _homeworklist;

        ObservableCollection<Cydanor.Business.HomeWork> _homeworkListToday;
      
        string dateOfhomeWork;
        /// <summary>
        /// The day currently shown; the day commands step from it by one day.
        /// </summary>
        DateTime _currentDateOfhomeWork;

        bool _hasRecords;
        Command _previousDayTapCommand;
        Command _nextDayTapCommand;
        int _downloadPercent;
        bool _isDownloading;

        #endregion fields

        #region properties

        public ObservableCollection<Cydanor.Business.HomeWork> HomeWorkList
        {
            get { return _homeworklist; }
            set { _homeworklist = value; OnPropertyChanged("HomeWorkList"); }
        }

        public ObservableCollection<Cydanor.Business.HomeWork> HomeWorkListToday
        {
            get { return _homeworkListToday; }
            set { _homeworkListToday = value; OnPropertyChanged("HomeWorkListToday"); }
        }
        public string DateOfHomeWork
        {
            get { return dateOfhomeWork; }
            set
            {
                dateOfhomeWork = value;
                OnPropertyChanged("DateOfHomeWork");
            }
        }

        public DateTime CurrentDateOfhomeWork
        {
            get { return _currentDateOfhomeWork; }
            set
            {
                _currentDateOfhomeWork = value;
                OnPropertyChanged("CurrentDateOfhomeWork");
            }
        }



        public bool HasRecords
        {
            get { return _hasRecords; }
            set
            {
                _hasRecords = value;
                OnPropertyChanged("HasRecords");
            }
        }

        /// <summary>
        /// Each tap loads the day before the one shown; the date and heading update before the
        /// network check, so they change even when offline.
        /// </summary>
        public Command PreviousDayTapCommand
        {
            get
            {
                return _previousDayTapCommand ??
                      (_previousDayTapCommand = new Command(async () => await LoadData(CurrentDateOfhomeWork.AddDays(-1))));
            }
        }
        public Command NextDayTapCommand
        {
            get
            {
                return _nextDayTapCommand ??
                       (_nextDayTapCommand = new Command(async () => await LoadData(CurrentDateOfhomeWork.AddDays(+1))));
            }
        }

        public int DownloadPercent
        {
            get { return _downloadPercent; }
            set
            {
                _downloadPercent = value;
                OnPropertyChanged("DownloadPercent");
            }
        }

        public bool IsDownloading
        {
            get { return _isDownloading; }
            set
            {
                _isDownloading = value;
                OnPropertyChanged("IsDownloading");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Loads today's homework without awaiting; the result arrives through property change
        /// notifications.
        /// </summary>
        public HomeWorkViewModel()
        {
            TitleName = "Homework";
            LoadData(DateTime.Today);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the shown date and its heading first, formatted as two-digit day, abbreviated month
        /// and four-digit year, then returns after an alert if offline. With a cached list it
        /// filters by calendar day. Otherwise it requests all homework for Session.Instance.UserId
        /// and caches it only when the status is success and at least one item came back. The
        /// finally hides progress on every path, and exceptions are swallowed.
        /// </summary>
        private async Task LoadData(DateTime currentDate)
        {
            try
            {
                CurrentDateOfhomeWork = currentDate;
                DateOfHomeWork = currentDate.ToString("dd MMM yyyy");
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                if (HomeWorkList != null && HomeWorkList.Count > 0)
                {
                    // Compares dates only, so items at any time of day on currentDate match.
                    HomeWorkListToday = new ObservableCollection<Cydanor.Business.HomeWork>(HomeWorkList.Where(x => x.Date.Date == currentDate.Date));
                }
                else
                {
                    HomeWorkRequest request = new HomeWorkRequest() { UserId = Session.Instance.UserId };
                    var res = await RepositoryInitiator<IUserRepository>.Instance.GetHomeWorkDetailByUser(request);
                    if (res.Data != null)
                    {
                        // An empty result counts as failure here, so the cache stays empty and the
                        // next day change calls the service again.
                        if (res.Status == (int)ResponseStatus.Success && res.Data != null && res.Data.Count() > 0)
                        {
                            HomeWorkList = res.Data.ToObservableCollection();
                            HomeWorkListToday = new ObservableCollection<Cydanor.Business.HomeWork>(HomeWorkList.Where(x => x.Date.Date == currentDate.Date));
                        }
                        else
                        {
                            ProgressDialog.HideProgress();
                            // Empty or missing data shows the fixed no-homework alert; only a
                            // non-success status that still carries items shows the service's own
                            // message.
                            if (res.Data == null || !res.Data.Any())
                            {
                                await Utilities.ShowOkAlertAsync("No homework found.");
                                return;
                            }
                            await Utilities.ShowOkAlertAsync(res.Message);
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync("No homework found.");
                        return;
                    }
                }
                // HasRecords is true for a day with no items and false when the day has items.
                if (HomeWorkListToday.Count == 0)
                {
                    HasRecords = true;
                }
                else
                {
                    HasRecords = false;
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }


        /// <summary>
        /// Shows progress and sets IsDownloading, then saves obj's DocumentName through the
        /// platform service and resets both flags afterwards; when the save throws, the outer catch
        /// resets them.
        /// </summary>
        public async Task DownloadDocumentCommandExecute(Cydanor.Business.HomeWork obj)
        {
            try
            {
                // GlobalInstance returns the same IDownloadDocument every time. Each call to this
                // method adds an OnDownloadChanged handler to it and removes it when the download ends.
                var instance = Xamarin.Forms.DependencyService.Get<IDownloadDocument>(IDependencyFetchTarget.GlobalInstance);
                ProgressDialog.ShowProgress("Loading...");
                IsDownloading = true;
                // Looks obj up in the current day's list on every event, so if the user has moved
                // to another day the lookup returns -1 and nothing is updated. Example: 42 gives
                // "Downloading..42%" and 100 gives "Downloaded".
                EventHandler handler = (object sender, EventArgs e) =>
                {
                    int percentage = (e as DownloadProgressEventArgs).Percent;

                    int index = HomeWorkListToday.IndexOf(obj);
                    if (index > -1)
                    {
                        if (percentage == 100)
                        {
                            HomeWorkListToday[index].DownloadPercent = "Downloaded";
                        }
                        else
                        {
                            HomeWorkListToday[index].DownloadPercent = "Downloading.." + percentage.ToString() + "%";
                        }
                    }

                };
                instance.OnDownloadChanged += handler;
                try
                {
                    // If this throws, the finally still detaches the handler before the outer
                    // catch resets the progress state.
                    await instance.SavePictureToDisk(obj.DocumentName);
                }
                finally
                {
                    instance.OnDownloadChanged -= handler;
                }

                ProgressDialog.HideProgress();
                IsDownloading = false;

            }
            catch (Exception)
            {
                ProgressDialog.HideProgress();
                IsDownloading = false;
            }
        }
        #endregion

    }
}
