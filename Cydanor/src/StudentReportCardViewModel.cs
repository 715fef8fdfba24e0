/*
 * Loads the student's report cards when constructed, shows them in a list, filters the list by
 * title as search text changes, and downloads the document of whichever item is selected. The full
 * loaded list is kept in TempNotesList, and each filter rebuilds NotesList from it. Selecting an
 * item hands the document path, a cleaned title and the file extension to the platform
 * IDownloadDocument service. The view model passes itself along with them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Cydanor.Business;
namespace Cydanor
{
    public class StudentReportCardViewModel : ViewModelBase
    {
        ObservableCollection<ReportCard> notesList;
        ReportCard notesItemSelect;
        /// <summary>
        /// Holds the unfiltered list. After loading, it points to the same collection object as
        /// NotesList.
        /// </summary>
        ObservableCollection<ReportCard> TempNotesList = new ObservableCollection<ReportCard>();
        public ObservableCollection<ReportCard> NotesList
        {
            get { return notesList; }
            set { notesList = value; OnPropertyChanged(nameof(NotesList)); }
        }
        bool isListVisible = true;
        public bool IsListVisible
        {
            get { return isListVisible; }
            set { isListVisible = value; OnPropertyChanged(nameof(IsListVisible)); }
        }
        public ReportCard NotesItemSelect
        {
            get { return notesItemSelect; }
            set
            {
                notesItemSelect = value;
                // A non-null selection starts the download, and the setter returns while the
                // download carries on. Clearing the selection only raises the change notification.
                if (notesItemSelect != null)
                {
                    DownloadFunc(NotesItemSelect);
                }
                OnPropertyChanged(nameof(NotesItemSelect));
            }
        }
        private int _downloadPercent;
        public int DownloadPercent
        {
            get { return _downloadPercent; }
            set { _downloadPercent = value; OnPropertyChanged(nameof(DownloadPercent)); }

        }
        private bool _isDownloading;
        public bool IsDownloading
        {
            get { return _isDownloading; }
            set { _isDownloading = value; OnPropertyChanged(nameof(IsDownloading)); }
        }
        private string searchtext;
        public string Searchtext
        {
            get
            {
                return searchtext;
            }
            set
            {
                searchtext = value;
                // The filter runs before the notification, so NotesList already matches the new
                // text when Searchtext is reported as changed.
                FilterData();
                OnPropertyChanged(nameof(Searchtext));
            }
        }
        public StudentReportCardViewModel()
        {
            TitleName = "Student ReportCard";
            LoadData();

        }
        /// <summary>
        /// Called from the constructor. When offline it shows an alert and returns before any
        /// progress dialog appears.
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
                var responce = await RepositoryInitiator<IUserRepository>.Instance.GetReportCardData();
                if (responce.Data != null)
                {
                    if (responce.Status == (int)ResponseStatus.Success)
                    {
                        NotesList = new ObservableCollection<ReportCard>(responce.Data);
                        // Assigns a reference, not a copy, so the unfiltered list and the first
                        // displayed list are one collection.
                        TempNotesList = NotesList;
                    }
                    else
                    {
                        // A failing status hides the list and shows the server message. The
                        // finally block hides the progress dialog again on every path.
                        ProgressDialog.HideProgress();
                        IsListVisible = false;
                        await Utilities.ShowOkAlertAsync(responce.Message);
                    }
                }
                else
                {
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
                // The match is a case-insensitive substring on QuestionBankTitle, so "math"
                // matches "Maths Term 1".
                NotesList = new ObservableCollection<ReportCard>(TempNotesList.Where(x => x.QuestionBankTitle.ToLower().Contains(Searchtext.ToLower())).ToList());
            }
            else
            {
                // Null or empty search text restores the full list.
                NotesList = TempNotesList;
            }
        }
        async Task DownloadFunc(ReportCard NotesItemSelect)
        {
            await DownloadDocumentCommandExecute(NotesItemSelect);
        }
        async Task DownloadDocumentCommandExecute(ReportCard NotesItemSelect)
        {
            try
            {
                string title;
                IsDownloading = true;
                // The format is the text after the last dot, so "docs/term1.pdf" gives "pdf". With
                // no dot, LastIndexOf returns -1 and the whole path is used.
                var format = NotesItemSelect.QuestionBankDocument.Substring(NotesItemSelect.QuestionBankDocument.LastIndexOf(".") + 1);
                string document = NotesItemSelect.QuestionBankDocument;
                // Slashes and dots in the title become spaces, so "Term 1/2.5" becomes "Term 1 2
                // 5".
                bool containsSlash = NotesItemSelect.QuestionBankTitle.Contains(@"/");
                if (containsSlash)
                {
                    title = NotesItemSelect.QuestionBankTitle.Replace('/', ' ');
                }
                else
                {
                    title = NotesItemSelect.QuestionBankTitle;
                }
                if (title.Contains("."))
                {
                    title = title.Replace('.', ' ');
                }
                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(document, title, format, this);
                // IsDownloading is not set back to false here after a successful save, only in the
                // catch block.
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
