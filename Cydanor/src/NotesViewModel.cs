/*
 * Holds the notes shown on the notes screen, loading them from the user repository when
 * constructed and narrowing them as the search text changes. LoadData fills NotesList and
 * TempNotesList, and FilterData rebuilds NotesList from TempNotesList, which keeps the full list.
 * Selecting a note starts a download of its document through a service resolved with
 * DependencyService. Each bindable property raises OnPropertyChanged when set.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Cydanor.Business;

namespace Cydanor
{
    public class NotesViewModel : ViewModelBase
    {
        public NotesViewModel()
        {
            TitleName = "Notes";
            // LoadData is async void, so the constructor returns before the notes arrive, and
            // NotesList stays null until then.
            LoadData();
        }
        /// <summary>
        /// Unfiltered copy of the loaded notes. It starts empty, so filtering before a load gives
        /// an empty list.
        /// </summary>
        ObservableCollection<Notes> TempNotesList = new ObservableCollection<Notes>();
        public ObservableCollection<Notes> NotesList
        {
            get
            { return notesList; }
            set
            { notesList = value; OnPropertyChanged(nameof(NotesList)); }
        }
        private bool isListVisible = true;
        public bool IsListVisible
        {
            get
            { return isListVisible; }
            set
            {
                isListVisible = value; OnPropertyChanged(nameof(IsListVisible));
            }
        }
        public Notes NotesItemSelect
        {
            get { return notesItemSelect; }
            set
            {
                notesItemSelect = value;
                // Only a non-null selection starts a download. The returned task is not awaited,
                // so the setter and its notification finish before the download does.
                if (notesItemSelect != null)
                {
                    DownloadFunc(NotesItemSelect);
                }
                OnPropertyChanged(nameof(NotesItemSelect));
            }
        }
        public int DownloadPercent
        {
            get
            {
                return _downloadPercent;
            }
            set
            {
                _downloadPercent = value;
                OnPropertyChanged(nameof(DownloadPercent));
            }
        }

        public bool IsDownloading
        {
            get
            {
                return _isDownloading;
            }
            set
            {
                _isDownloading = value;
                OnPropertyChanged(nameof(IsDownloading));
            }
        }
        public string Searchtext
        {
            get { return searchtext; }
            set
            {
                searchtext = value;
                // Filtering runs on every change of the text, before the change notification.
                FilterData();
                OnPropertyChanged(nameof(Searchtext));
            }
        }
        public async void LoadData()
        {
            try
            {
                // When offline, the method alerts and returns, and the finally block still calls
                // HideProgress.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetNotesData();

                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        NotesList = new ObservableCollection<Notes>(response.Data);
                        // Both properties now refer to the same collection. FilterData later
                        // assigns new collections to NotesList, which leaves this one as the full
                        // list.
                        TempNotesList = NotesList;


                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        IsListVisible = false;
                        await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                {
                    // Null data hides the list without an alert, unlike a non-success status,
                    // which shows the response message.
                    IsListVisible = false;
                    ProgressDialog.HideProgress();
                }
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }

        }
        public void FilterData()
        {
            if (Searchtext != null && Searchtext.Length > 0)
            {
                // Case-insensitive substring match on NotesName: the search text "bio" keeps
                // "Biology Notes" and drops "Chemistry".
                NotesList = new ObservableCollection<Notes>(TempNotesList?.Where(x => x.NotesName.ToLower()
.Contains(Searchtext.ToLower())).ToList());
            }
            else
            {
                NotesList = TempNotesList;
            }
        }
        async Task DownloadFunc(Notes NotesItemSelect)
        {
            await DownloadDocumentCommandExecute(NotesItemSelect);
        }
        async Task DownloadDocumentCommandExecute(Notes NotesItemSelect)
        {
            try
            {
                string reqName = "";
                IsDownloading = true;
                // The extension is the text after the last dot, so "files/unit.pdf" gives "pdf".
                // With no dot, LastIndexOf returns -1, so the whole path is kept.
                var docAttchName = NotesItemSelect.NotesDocument.Substring(NotesItemSelect.NotesDocument.LastIndexOf(".") + 1);
                string contentURI = NotesItemSelect.NotesDocument;
                Boolean findSlash;
                // Slashes and then dots in the note name become spaces before it is passed on, so
                // "Part 1/2.v" becomes "Part 1 2 v".
                findSlash = NotesItemSelect.NotesName.Contains("/");
                if (findSlash)
                {

                    reqName = NotesItemSelect.NotesName.Replace('/', ' ');
                }
                else
                {
                    reqName = NotesItemSelect.NotesName;
                }
                if (reqName.Contains("."))
                {
                    reqName = reqName.Replace('.', ' ');
                }

                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(contentURI, reqName, docAttchName, this);
                // Waits two seconds after the save call returns before this method completes.
                await Task.Delay(2000);
            }
            catch (Exception ex)
            {
                // On any exception, including a null NotesDocument or NotesName, the flag is
                // cleared and the error logged.
                IsDownloading = false;
                Logger.SendErrorLog(ex);
            }
        }
        ObservableCollection<Notes> notesList;
        Notes notesItemSelect;
        int _downloadPercent;

        bool _isDownloading;
        string searchtext;
    }
}
