using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// View model for the question bank screen: loads the documents once at construction, filters
    /// them by title as the search text changes, and downloads a document when one is tapped.
    /// DownloadDocumentDroid reports progress through DownloadPercent and clears IsDownloading
    /// when the download ends.
    /// </summary>
    public class QuestionBankModel : ViewModelBase
    {
        #region Fields

        ObservableCollection<QuestionBank> questionBankList;
        /// <summary>
        /// Full unfiltered list; FilterData always rebuilds QuestionBankList from it.
        /// </summary>
        ObservableCollection<QuestionBank> tempQuestionBankList = new ObservableCollection<QuestionBank>();
        QuestionBank selectedQuestionBank;
        bool isListVisible = true;
        int _downloadPercent;
        bool _isDownloading;
        string searchtext;

        #endregion

        #region Properties

        public ObservableCollection<QuestionBank> QuestionBankList
        {
            get { return questionBankList; }
            set
            {
                questionBankList = value;
                OnPropertyChanged(nameof(QuestionBankList));
            }
        }

        public bool IsListVisible
        {
            get { return isListVisible; }
            set
            {
                isListVisible = value;
                OnPropertyChanged(nameof(IsListVisible));
            }
        }

        /// <summary>
        /// A tap trigger: a non-null item starts its download (not awaited), then the value goes
        /// back to null so the same document can be downloaded again.
        /// </summary>
        public QuestionBank SelectedQuestionBank
        {
            get { return selectedQuestionBank; }
            set
            {
                if (value != null)
                {
                    DownloadFunc(value);
                }
                selectedQuestionBank = null;
                OnPropertyChanged(nameof(SelectedQuestionBank));
            }
        }

        public int DownloadPercent
        {
            get { return _downloadPercent; }
            set
            {
                _downloadPercent = value;
                OnPropertyChanged(nameof(DownloadPercent));
            }
        }

        public bool IsDownloading
        {
            get { return _isDownloading; }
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
                // Filtering runs before the change notification, so the list is already updated
                // when the view reacts.
                FilterData();
                OnPropertyChanged(nameof(Searchtext));
            }
        }

        #endregion

        #region Constructor

        public QuestionBankModel()
        {
            TitleName = "Question Bank";
            // Not awaited; LoadData catches and logs its own exceptions.
            LoadData();
        }

        #endregion

        #region Methods

        /// <summary>
        /// async void, called from the constructor; exceptions are caught and logged here because
        /// no caller can observe them.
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
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetQuestionBankData();

                // Null Data hides the list without an alert; a non-200 status hides it and shows
                // the server's message.
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        QuestionBankList = new ObservableCollection<QuestionBank>(response.Data);
                        tempQuestionBankList = QuestionBankList;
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

        /// <summary>
        /// Case-insensitive substring match on the title, e.g. "alg" matches "Algebra Set 2"; an
        /// empty search restores the full list.
        /// </summary>
        public void FilterData()
        {
            if (!string.IsNullOrEmpty(Searchtext))
            {
                QuestionBankList = new ObservableCollection<QuestionBank>(tempQuestionBankList.Where(x => x.QuestionBankTitle != null
                    && x.QuestionBankTitle.ToLower().Contains(Searchtext.ToLower())).ToList());
            }
            else
            {
                QuestionBankList = tempQuestionBankList;
            }
        }

        async Task DownloadFunc(QuestionBank item)
        {
            await DownloadDocumentCommandExecute(item);
        }

        async Task DownloadDocumentCommandExecute(QuestionBank item)
        {
            try
            {
                IsDownloading = true;
                // Extension after the last dot, e.g. "docs/set1.pdf" gives "pdf".
                var extension = item.QuestionBankDocument.Substring(item.QuestionBankDocument.LastIndexOf(".") + 1);
                // Slashes and dots in the title become spaces, so the saved name carries no path
                // separator or extra dot, e.g. "Term 1/2.5" becomes "Term 1 2 5".
                var title = (item.QuestionBankTitle ?? "QuestionBank").Replace('/', ' ').Replace('.', ' ');

                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(item.QuestionBankDocument, title, extension, this);
                await Task.Delay(2000);
            }
            catch (Exception ex)
            {
                // The platform clears IsDownloading only when a download completes, so a failure
                // here must clear it, or the overlay would stay up.
                IsDownloading = false;
                Logger.SendErrorLog(ex);
            }
        }

        #endregion
    }
}
