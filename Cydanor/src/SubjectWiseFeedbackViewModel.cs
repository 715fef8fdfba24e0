/*
 * Shows the replies for the feedback item held in Session.Instance.FeedbackList and posts new
 * replies to it. The constructor sets the title and subject, then starts LoadData, which fetches
 * replies by feedback id and shows them in ReplyID order. ButtonPostClickCommand runs
 * BtnPostClickMethod, which sends WriteReplay and, on success, reloads the list and clears the
 * input. Both methods first check for a network connection and show a progress dialog while they
 * work.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor
{
    public class SubjectWiseFeedbackViewModel : ViewModelBase
    {

        private ObservableCollection<FeedbackReplay> _ListGetPostFeedback;
        /// <summary>
        /// Each load assigns a whole new collection, so this setter's notification is what makes
        /// the bound list refresh.
        /// </summary>
        public ObservableCollection<FeedbackReplay> ListGetPostFeedback
        {
            get => _ListGetPostFeedback;
            set
            {
                _ListGetPostFeedback = value;
                OnPropertyChanged(nameof(ListGetPostFeedback));
            }
        }

        /// <summary>
        /// Starts empty and is reset after a successful post, which clears the bound entry field.
        /// </summary>
        string writereplay = string.Empty;
        public string WriteReplay
        {
            get => writereplay;
            set
            {
                writereplay = value;
                OnPropertyChanged(nameof(WriteReplay));
            }
        }

        string feedbackName;
        public string FeedBackName
        {
            get => feedbackName;
            set
            {
                feedbackName = value;
                OnPropertyChanged(nameof(FeedBackName));
            }
        }



        Command buttonpostClickCommand;
        public Command ButtonPostClickCommand
        {
            // Built on first access and then reused; the lambda does not await BtnPostClickMethod,
            // so the command returns while the post is still running.
            get => buttonpostClickCommand ?? (buttonpostClickCommand = new Command(async obj => { BtnPostClickMethod(obj); }));
        }

        public SubjectWiseFeedbackViewModel()
        {
            TitleName = "Feedback";
            FeedBackName = Session.Instance.FeedbackList.Subject;
            // Not awaited, so the constructor returns before any replies arrive, and
            // ListGetPostFeedback stays null until the first successful load.
            LoadData();
        }

        public async Task LoadData()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");
                var request = new FeedbackReplayRequest()
                {
                    Id = Session.Instance.FeedbackList.FeedbackId,

                };

                var response = await RepositoryInitiator<IUserRepository>.Instance.FeedbackGetPost(request);
                // Only a successful status with at least one reply replaces the list; an empty or
                // failed response leaves any earlier list on screen.
                if (response != null && response.Status == (int)ResponseStatus.Success && response.Data != null && response.Data.Count() > 0)
                {
                    // For example, replies with ids 7, 3 and 5 are shown as 3, 5, 7.
                    ListGetPostFeedback = new ObservableCollection<FeedbackReplay>(response.Data.OrderBy(x => x.ReplyID));
                }
                else
                {
                    ProgressDialog.HideProgress();
                }
                
                
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                // Runs on every exit, including the early offline return and caught exceptions, so
                // HideProgress may be called when no dialog was shown.
                ProgressDialog.HideProgress();
            }
        }

        public async Task BtnPostClickMethod(object obj)
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");
                var request = new FeedbackPostReplayRequest()
                {
                    UserId = Session.Instance.UserId,
                    FeedbackId = Session.Instance.FeedbackList.FeedbackId,
                    Message = WriteReplay,
                    Key = "YOUR_FEEDBACK_KEY"

                };

                var response = await RepositoryInitiator<IUserRepository>.Instance.FeedbackReplayPost(request);
                // When Data is null, the dialog is hidden and no message is shown, whatever the
                // status.
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        // The reload brings in the new reply and manages its own progress dialog;
                        // the input is cleared only after the reload has finished.
                        await LoadData();
                        WriteReplay = string.Empty;
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        // For a failed status, the server's message is shown as the alert text.
                        await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                }
                
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }
    }
}
