/*
 * Shows the homework for one day at a time and lets the user step back or forward by a day and
 * download an attached document. LoadData holds the flow: it records the requested date, fetches
 * that day's homework from the user repository, keeps the items dated that day, and sets
 * HasRecords for the view. The previous and next commands both compute from CurrentDateOfhomeWork,
 * which LoadData sets before any network call, so the date moves even when a load fails. The
 * download command hands the document to a platform download service through DependencyService.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Cydanor.Business;
using Xamarin.Forms;
using Acr.UserDialogs;
using System.Threading.Tasks;

namespace Cydanor
{
    public class SubjectHomeworkViewModel : ViewModelBase
    {
        private ObservableCollection<SubjectHomework> _subjectHomeWorkList;

        public ObservableCollection<SubjectHomework> SubjectHomeWorkList
        {
            get { return _subjectHomeWorkList; }
            set
            {
                _subjectHomeWorkList = value;
                OnPropertyChanged("SubjectHomeWorkList");
            }
        }

        private ObservableCollection<SubjectHomework> _dailSubjectHomeWorkListToday;

        public ObservableCollection<SubjectHomework> DailSubjectHomeWorkListToday
        {
            get { return _dailSubjectHomeWorkListToday; }
            set
            {
                _dailSubjectHomeWorkListToday = value;
                OnPropertyChanged("DailSubjectHomeWorkListToday");
            }
        }

        private DateTime _currentDateOfhomeWork;

        public DateTime CurrentDateOfhomeWork
        {
            get { return _currentDateOfhomeWork; }
            set
            {
                _currentDateOfhomeWork = value;
                OnPropertyChanged("CurrentDateOfhomeWork");
            }

        }

        private string dateOfWorkSchedule;
        public string DateOfWorkSchedule
        {
            get { return dateOfWorkSchedule; }
            set
            {
                dateOfWorkSchedule = value;
                OnPropertyChanged("DateOfWorkSchedule");
            }
        }

        private bool _hasRecords = false;
        public bool HasRecords
        {
            get { return _hasRecords; }
            set
            {
                _hasRecords = value;
                OnPropertyChanged("HasRecords");
            }
        }

        private bool _isDownloading;
        public bool IsDownloading
        {
            get { return _isDownloading; }
            set
            {
                _isDownloading = value;
                OnPropertyChanged("IsDownloading");
            }
        }

        private int _downloadPercent;

        public int DownloadPercent
        {
            get
            {
                return _downloadPercent;
            }
            set
            {
                _downloadPercent = value;
                OnPropertyChanged("DownloadPercent");
            }
        }

        public SubjectHomeworkViewModel()
        {
            TitleName = "Homework";
            // The returned Task is not awaited, so construction finishes before the first load
            // completes.
            LoadData(DateTime.Today);
        }

        private Command _previousDayTapCommand = null;

        public Command PreviousDayTapCommand
        {
            get
            {
                // Each tap moves one day from the last requested date, not from the last date that
                // loaded successfully.
                return _previousDayTapCommand ?? (_previousDayTapCommand = new Command(async () => await LoadData(CurrentDateOfhomeWork.AddDays(-1))));
            }
        }

        private Command _nextDayTapCommand = null;

        public Command NextDayTapCommand
        {
            get
            {
                return _nextDayTapCommand ?? (_nextDayTapCommand = new Command(async () => await LoadData(CurrentDateOfhomeWork.AddDays(1))));
            }
        }


        private async Task LoadData(DateTime currentDate)
        {
            try
            {

                // The date and its display text are set before the network check, so the header
                // changes even when offline or when the request fails.
                CurrentDateOfhomeWork = currentDate;
                // The pattern gives a two-digit day, the abbreviated month name and a four-digit
                // year.
                DateOfWorkSchedule = currentDate.ToString("dd MMM yyyy");

         
                // When offline, execution continues to the HasRecords check below, which then uses
                // the filtered list kept from the previous load.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
                else
                {
                    var response = await RepositoryInitiator<IUserRepository>.Instance.GetSubjectHomework(currentDate.Date);

                    if (response.Data != null)
                    {
                        // A non-success status with non-empty data matches neither branch, leaves
                        // both lists unchanged and falls through to the HasRecords check.
                        if (response.Status == (int)ResponseStatus.Success && response.Data != null && response.Data.Count() > 0)
                        {
                            SubjectHomeWorkList = response.Data.ToObservableCollection();
                            // Only items whose Date equals the requested day exactly are kept for
                            // display.
                            DailSubjectHomeWorkListToday = SubjectHomeWorkList.Where(x => x.Date == currentDate.Date).ToObservableCollection();

                        }
                        else if (response.Data == null || !response.Data.Any())
                        {
                            HasRecords = false;
                            return;
                        }
                    }
                    else
                    {
                        await Utilities.ShowOkAlertAsync("No SubjectHomework found.");
                        return;
                    }
                }

                if (DailSubjectHomeWorkListToday.Count == 0)
                {
                    HasRecords = false;
                }
                else
                {
                    HasRecords = true;
                }
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
            finally
            {
                // No progress dialog is shown in this method; this only hides one that may be
                // showing.
                ProgressDialog.HideProgress();
            }
        }
        private Command documentDownloadCommand;

        public Command DocumentDownloadCommand
        {
            // The Task returned by the execute method is discarded, so errors are handled inside
            // that method.
            get { return documentDownloadCommand ?? (documentDownloadCommand = new Command((obj) => DocumentDownloadCommandExecute(obj as SubjectHomework))); }
        }

        /// <summary>
        /// If the command parameter is not a SubjectHomework, the cast gives null and the first
        /// line throws; the catch then clears IsDownloading and logs it.
        /// </summary>
        async Task DocumentDownloadCommandExecute(SubjectHomework subjectHomework)
        {
            try
            {
                string doc = subjectHomework.DocumentName;
                IsDownloading = true;
                // Takes the text after the last dot as the extension, so "notes.pdf" gives "pdf";
                // with no dot, LastIndexOf returns -1 and the whole name is used.
                string fileName = subjectHomework.DocumentName.Substring(subjectHomework.DocumentName.LastIndexOf(".") + 1);

                string fileUrl = subjectHomework.DocumentName;
                // DocumentName doubles as the download URL, and the saved file is named after the
                // subject with the extracted extension, for example "Maths.pdf"; this view model
                // is passed to the service as well.
                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(fileUrl,subjectHomework.SubjectName+"."+ fileName, fileName,this);
                // IsDownloading is cleared only in the catch below, so after a successful save it
                // stays true once this delay ends.
                await Task.Delay(2000);
            }
            catch (Exception ex)
            {
                IsDownloading = false;
                Logger.SendErrorLog(ex);
            }
        }
    }
}
