/*
 * Backs a virtual-class timetable screen by fetching one day of classes at a time from the user
 * repository and exposing them through bindable properties. LoadData is the only path that changes
 * the shown day. The constructor starts it for today, and the day commands restart it relative to
 * CurrentDateOfhomeWork, so that property is the state paging depends on. A class link can be
 * opened in two ways: selecting an item opens it directly, while JoinCommand reports the join to
 * the server first and opens the link only on an OK reply. Both paths require a non-empty LinkURL
 * and TimeCheck equal to 1.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    public class VirtualClassRoomViewModel : ViewModelBase
    {
        #region Fields

        private ObservableCollection<VirtualClass> _virtualClassList;

        private ObservableCollection<VirtualClass> _dailSubjectHomeWorkListToday;
        

        private DateTime _currentDateOfhomeWork;

        #endregion

        #region Properties
        /// <summary>
        /// Replaced as a whole by LoadData, and only after a successful, non-empty fetch; an empty
        /// or failed fetch leaves the previous day's items here.
        /// </summary>
        public ObservableCollection<VirtualClass> VirtualClassList
        {
            get => _virtualClassList;
            set
            {
                _virtualClassList = value;
                OnPropertyChanged(nameof(VirtualClassList));
            }
        }
        public ObservableCollection<VirtualClass> DailSubjectHomeWorkListToday
        {
            get => _dailSubjectHomeWorkListToday;
            set
            {
                _dailSubjectHomeWorkListToday = value;
                OnPropertyChanged(nameof(DailSubjectHomeWorkListToday));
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

        private string dateOfWorkSchedule;
        public string DateOfWorkSchedule
        {
            get => dateOfWorkSchedule;
            set
            {
                dateOfWorkSchedule = value;
                OnPropertyChanged(nameof(DateOfWorkSchedule));
            }
        }

        private bool _hasRecords;

        public bool HasRecords
        {
            get => _hasRecords;
            set
            {
                _hasRecords = value;
                OnPropertyChanged(nameof(HasRecords));
            }
        }

        private bool _isDownloading;
        public bool IsDownloading
        {
            get => _isDownloading;
            set
            {
                _isDownloading = value;
                OnPropertyChanged(nameof(IsDownloading));
            }
        }

        private int _downloadPercent;
        public int DownloadPercent
        {
            get => _downloadPercent;
            set
            {
                _downloadPercent = value;
                OnPropertyChanged(nameof(DownloadPercent));
            }
        }

        private object _selectedlist;

        /// <summary>
        /// Works as a tap trigger rather than a stored selection, and any exception in it is
        /// swallowed.
        /// </summary>
        public object SelectedList
        {
            get => _selectedlist;
            set
            {
                try
                {
                    if(value != null)
                    {
                        // MarkNewsRead contains no await, so it finishes before the selection is
                        // cleared.
                        MarkNewsRead(value);
                    }
                    // Setting the value back to null and raising the change clears the list
                    // highlight, so the same item can be tapped again.
                    _selectedlist = null;
                    OnPropertyChanged(nameof(SelectedList));
                }
                catch (Exception)
                {
                }
               
            }
        }
        #endregion
        #region Constructor
        public VirtualClassRoomViewModel()
        {
            TitleName = "Virtual Class";

            // Not awaited, so the view model is returned before the fetch ends and results arrive
            // through change notifications.
            LoadData(DateTime.Today);
        }
        #endregion

        #region Commands

        Command _previousDayTapCommand;

        public Command PreviousDayTapCommand
        {
            get
            {
                // Built on first read and cached, so the binding reuses one command instance.
                return _previousDayTapCommand ??
                       (_previousDayTapCommand = new Command(async () =>
                       {
                           // Steps from the day currently shown, not from today, so repeated taps
                           // walk back one day per tap.
                           await LoadData(CurrentDateOfhomeWork.AddDays(-1));
                       }));
            }


        }

        Command _nextDayTapCommand;

        public Command NextDayTapCommand
        {
            get
            {
                return _nextDayTapCommand ??
                       (_nextDayTapCommand = new Command(async () =>
                       {
                           await LoadData(CurrentDateOfhomeWork.AddDays(1));
                       }));
            }


        }

        public ICommand JoinCommand
        {
            get
            {
                // A new command is created on every read; the tapped item arrives as e, and
                // JoinCommandExecute runs without being awaited.
                return new Command((e) =>
                {
                    this.JoinCommandExecute(e);
                });
            }
        }
        #endregion

        #region Methods
        private async Task LoadData(DateTime currentDate)
        {
            try
            {
                // The date and label are set before the network check, so the header shows the
                // requested day even when the fetch fails.
                this.CurrentDateOfhomeWork = currentDate;
                // Gives a two-digit day, an abbreviated month name and a four-digit year.
                this.DateOfWorkSchedule = currentDate.ToString("dd MMM yyyy");
                if (!NetworkProvider.IsAvailable())
                {
                    // There is no return here, so an offline load falls through to the count check
                    // against whatever list is already loaded.
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
                else
                {
                    var objResponse = await RepositoryInitiator<IUserRepository>.Instance.GetVirtualClass(currentDate.Date);

                    if (objResponse.Data != null)
                    {
                        // If the status is not OK but items exist, neither branch runs, and
                        // HasRecords is recomputed from the previous list.
                        if (objResponse.Status == (int)HttpStatusCode.OK && objResponse.Data != null && objResponse.Data.Count() > 0)
                        {
                            VirtualClassList = objResponse.Data.ToObservableCollection();
                        }
                        else if (objResponse.Data == null || !objResponse.Data.Any())
                        {
                            // The old VirtualClassList is kept but hidden behind HasRecords being
                            // false.
                            HasRecords = false;
                            return;
                        }
                    }
                    else
                    {
                        // A null Data returns without changing HasRecords.
                        await Utilities.ShowOkAlertAsync("No virtual class details found.");
                        return;
                    }
                }

                if (VirtualClassList.Count == 0)
                {
                    HasRecords = false;
                    return;
                }
                else
                {
                    // HasRecords follows the list count as it stands after the fetch.
                    HasRecords = true;
                }

            }
            catch (Exception ex)
            {
                // Failures are only logged; the user sees no message.
                Logger.SendErrorLog(ex);
            }
            finally
            {
                // Runs on every exit, including the early returns, although LoadData never shows a
                // progress dialog itself.
                ProgressDialog.HideProgress();
            }
        }

        private async Task MarkNewsRead(object objlist)
        {
            try
            {
                // Unlike JoinCommandExecute, this opens the link without reporting the join to the
                // server; a value that is not a VirtualClass fails inside the try and is ignored.
                var data = objlist as VirtualClass;

                if (!string.IsNullOrEmpty(data.LinkURL) && data.TimeCheck == 1)
                {
                    Device.OpenUri(new Uri(data.LinkURL));
                }
            }
            catch (Exception)
            {
            }
        }

        public async Task JoinCommandExecute(object e)
        {
            try
            {
                // The network is checked before the item is inspected, so an offline tap always
                // shows the alert.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                var data = e as VirtualClass;

                // Items without a link or with TimeCheck other than 1 do nothing and show no
                // message.
                if (!string.IsNullOrEmpty(data.LinkURL) && data.TimeCheck == 1)
                {
                    ProgressDialog.ShowProgress("Loading...");
                    // Both ids are sent as strings, and the join is reported before the browser
                    // opens.
                    var objResponse = await RepositoryInitiator<IUserRepository>.Instance.VirtualClassJoin(data.VirtualClassId.ToString(), data.TimetabledetailsId.ToString());
                    if (objResponse != null && objResponse.Status == (int)HttpStatusCode.OK)
                    {
                        Device.OpenUri(new Uri(data.LinkURL));
                    }
                    else
                    {
                        // A non-OK reply shows the server's own message instead of opening the
                        // link.
                        await Utilities.ShowOkAlertAsync(objResponse.Message);
                    }
                    // Hides the dialog on the normal path; the catch below hides it when the call
                    // throws.
                    ProgressDialog.HideProgress();
                }
            }
            catch (Exception)
            {
                ProgressDialog.HideProgress();
            }
        }
        #endregion
    }
}
