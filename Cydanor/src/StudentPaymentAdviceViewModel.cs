/*
 * Backs the payment advice list. On construction it fetches items through the user repository,
 * keeps the full result in TempNotesList and exposes NotesList for binding. Setting Searchtext
 * rebuilds NotesList from TempNotesList, so filtering only has data once a load has succeeded.
 * Setting NotesItemSelect starts a download of that item's document through a platform service,
 * which is given the URL, title and extension along with this view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    public class StudentPaymentAdviceViewModel : ViewModelBase
    {
        #region Get set
        private ObservableCollection<PaymentAdvice> notesList;
        public ObservableCollection<PaymentAdvice> NotesList
        {
            get
            {
                return notesList;
            }
            set
            {
                notesList = value;
                OnPropertyChanged(nameof(NotesList));
            }
        }
        public bool IsListVisible
        {
            get
            {
                return isListVisible;
            }
            set
            {
                isListVisible = value;
                OnPropertyChanged(nameof(IsListVisible));
            }
        }
        /// <summary>
        /// Unfiltered list from the last successful load. After loading it is the same instance as
        /// NotesList, and filtering never changes it; filtering only builds new collections from
        /// it.
        /// </summary>
        private ObservableCollection<PaymentAdvice> TempNotesList = new ObservableCollection<PaymentAdvice>();
        private bool isListVisible = true;
        private PaymentAdvice notesItemSelect;

        public PaymentAdvice NotesItemSelect
        {
            get
            {
                return notesItemSelect;
            }
            set
            {
                notesItemSelect = value;
                // A non-null selection starts the download without awaiting it, so the setter
                // raises its notification while the download is still running; setting null only
                // notifies.
                if (notesItemSelect != null)
                {
                    
                    DownloadFunc(NotesItemSelect);
                }
                OnPropertyChanged(nameof(NotesItemSelect));
            }
        }

        public int DownloadPercent
        {
            get { return this._downloadPercent; }
            set
            {
                this._downloadPercent = value;
                OnPropertyChanged(nameof(DownloadPercent));
            }
        }

        private int _downloadPercent;

        public bool IsDownloading
        {
            get { return this._isDownloading; }
            set
            {
                this._isDownloading = value;
                OnPropertyChanged(nameof(IsDownloading));
            }
        }

        private bool _isDownloading;

        public string Searchtext
        {
            get
            {
                return searchtext;
            }
            // Each assignment refilters before notifying, so the list and the text change
            // together.
            set
            {
                searchtext = value;
                FilterData();
                OnPropertyChanged(nameof(Searchtext));
            }
        }
        private string searchtext;
        #endregion
        #region Constructor

        public StudentPaymentAdviceViewModel()
        {
            TitleName = "Student PaymentAdvice";
            LoadData();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns early with an alert when offline. Otherwise it shows a progress dialog, and the
        /// finally block hides it on every exit, including after a logged exception.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                StudentPaymentAdviceResponse response = await RepositoryInitiator<IUserRepository>.Instance.GetPaymentAdviceData();
                // NotesList is replaced only when data is present and the status is Success. A
                // non-success status with data shows the server message, and missing data hides
                // the list without an alert.
                if (response.Data != null)
                {
                    
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        NotesList = new ObservableCollection<PaymentAdvice>(response.Data);
                        TempNotesList = NotesList;
                    }
                    else
                    {
                           ProgressDialog.HideProgress();
                    IsListVisible = false;
                        await Utilities.ShowOkAlertAsync(response.Message);

                    }
                }
                else {
                  
                 IsListVisible = false;
                 ProgressDialog.HideProgress();
                  }
             
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the list and its visibility stay as they
                // were.
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        public void FilterData()
        {
            // Null or empty text restores the full list. Otherwise titles are matched by
            // case-insensitive substring: "fee" keeps "Term Fee Advice" and drops "Exam Result".
            if (Searchtext != null && Searchtext.Length > 0)
            {
                NotesList = new ObservableCollection<PaymentAdvice>(TempNotesList?.Where(x => x.QuestionBankTitle.ToLower().Contains(Searchtext.ToLower()))?.ToList());
            }
            else
            {
                NotesList = TempNotesList;
            }
        }
        private async Task DownloadFunc(PaymentAdvice NotesItemSelect) => await DownloadDocumentCommandExecute(NotesItemSelect);

        private async Task DownloadDocumentCommandExecute(PaymentAdvice NotesItemSelect)
        {
              try
            {
                string title="";

                this.IsDownloading = true;
                // The extension is the text after the last '.', so "docs/advice.pdf" gives "pdf".
                // With no '.', LastIndexOf returns -1 and the whole string is used.
                var filetype = NotesItemSelect.QuestionBankDocument.Substring(NotesItemSelect.QuestionBankDocument.LastIndexOf(".") + 1);
                var DocumentUrl = NotesItemSelect.QuestionBankDocument;
                // Slashes and then dots in the title become spaces, so "Fee 1/2.v1" becomes "Fee 1
                // 2 v1" before it is passed on as the title.
                bool spacecheck = NotesItemSelect.QuestionBankTitle.Contains("/");
                if (spacecheck)
                {
                    title = NotesItemSelect.QuestionBankTitle.Replace('/',' ');
                }
                else
                {
                    title = NotesItemSelect.QuestionBankTitle;
                }

                if(title.Contains("."))
                {
                    title= title.Replace('.', ' ');
                }
                await Xamarin.Forms.DependencyService.Get<IDownloadDocument>().SavePictureToDisk(DocumentUrl, title, filetype, this);
                // The method completes two seconds after the save call finishes.
                await  Task.Delay(2000);
            
            }
            catch (Exception ex)
            {
                // Only this failure path clears the downloading flag; the exception is logged here
                // rather than reaching the selection setter.
                this.IsDownloading = false;
                Logger.SendErrorLog(ex);
            }
        }
        #endregion
    }
}
