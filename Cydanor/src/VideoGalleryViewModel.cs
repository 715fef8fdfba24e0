/*
 * Presents the videos fetched for the session's selected institute and turns a chosen video into a
 * playable source URL. LoadData checks the network, requests videos with the session's instance
 * and user ids, and fills VideoList and shows the list on a success status; other outcomes hide
 * the list. Selecting an item through SelectedVideo stores it in SelectedVideoType, sets SouceUrl
 * and pushes a FullScreenVideoGallery that shares this view model. ShowVideoTapCommand instead
 * reuses the already stored SelectedVideoType and only sets the URL. The rotate command flips
 * IsPortrait and IsLandscape and broadcasts the new orientation through MessagingCenter.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Cydanor.Business;
using System.Linq;
using System.Threading.Tasks;
namespace Cydanor
{
    public class VideoGalleryViewModel : ViewModelBase
    {
        ObservableCollection<Video> _VideoList;
        public ObservableCollection<Video> VideoList
        {
            get { return _VideoList; }
            set
            {
                _VideoList = value;
                OnPropertyChanged(nameof(VideoList));
            }
        }

        ObservableCollection<string> _listVideoString;
        public ObservableCollection<string> ListVideoString
        {
            get { return _listVideoString; }
            set
            {
                _listVideoString = value;
                OnPropertyChanged(nameof(ListVideoString));
            }
        }

        string _sourceurl;
        public string SouceUrl
        {
            get { return _sourceurl; }
            set
            {
                _sourceurl = value;
                OnPropertyChanged(nameof(SouceUrl));
            }
        }

        /// <summary>
        /// Computed once from App.ScreenWidth when the view model is built, so a width of 400 gives
        /// 380. Later screen changes are not picked up unless VideoWidth is set.
        /// </summary>
        double _videoWidth = App.ScreenWidth - 20;

        int _VideoselectedIndex;
        public int VideoSelectedIndex
        {
            get { return _VideoselectedIndex; }
            set
            {
                _VideoselectedIndex = value;
                // Any non-negative index updates SelectedVideoType from VideoList.
                if (value >= 0 && VideoList != null && VideoList.Any())
                {
                    SelectedVideoType = VideoList.ElementAt(_VideoselectedIndex);
                }
                OnPropertyChanged(nameof(VideoSelectedIndex));
            }
        }

        Video _SelectedVideoType;
        /// <summary>
        /// This is the shared selection that TapExecuteCommand reads and that VideoSelectedIndex
        /// and SelectedVideo write. It raises no change notification, so bindings to it do not
        /// refresh.
        /// </summary>
        public Video SelectedVideoType
        {
            get { return _SelectedVideoType; }
            set
            {
                _SelectedVideoType = value;
            }
        }

        public double VideoWidth
        {
            get { return _videoWidth; }
            set
            {
                _videoWidth = value;
            }
        }

        object _selectedVideo;
        public object SelectedVideo
        {
            get
            {
                return _selectedVideo;
            }
            set
            {
                try
                {
                    // A null value, such as a list deselecting, only raises the notification. A
                    // value that is not a Video becomes null through the as cast, and
                    // VideoTapExecuteCommand then does nothing.
                    if (value != null)
                    {
                        var selected = value as Video;
                        SelectedVideoType = selected;
                        // Every non-null selection both loads the source and navigates from inside
                        // this setter.
                        VideoTapExecuteCommand(SelectedVideoType);
                    }
                    OnPropertyChanged(nameof(SelectedVideo));
                }
                catch (Exception es)
                {

                }
            }
        }

        /// <summary>
        /// Portrait starts true and landscape false; RotateTapExecuteCommand keeps the two
        /// opposite.
        /// </summary>
        bool _isPortrait = true;
        public bool IsPortrait
        {
            get
            {
                return _isPortrait;
            }
            set
            {
                _isPortrait = value;
                OnPropertyChanged(nameof(IsPortrait));
            }
        }

        HtmlWebViewSource _htmlSource;
        public HtmlWebViewSource HtmlSource
        {
            get
            {
                return _htmlSource;
            }
            set
            {
                _htmlSource = value;
                OnPropertyChanged(nameof(HtmlSource));
            }
        }

        bool _isLandscape;
        public bool IsLandscape
        {
            get
            {
                return _isLandscape;
            }
            set
            {
                _isLandscape = value;
                OnPropertyChanged(nameof(IsLandscape));
            }
        }

        public VideoGalleryViewModel()
        {
            TitleName = "Campus Tube";
        }
        /// <summary>
        /// Starts true, so the list is visible before LoadData decides otherwise.
        /// </summary>
        bool isListVisible = true;

        #region Commands

        Command _ShowVideoTapCommand;
        /// <summary>
        /// Each command is created on first access and cached, so bindings keep getting the same
        /// instance.
        /// </summary>
        public Command ShowVideoTapCommand => _ShowVideoTapCommand ?? (_ShowVideoTapCommand = new Command(obj =>
                                                                                                           {
                                                                                                               TapExecuteCommand(obj);
                                                                                                           }));

        Command _rotateVideoTapCommand;
        /// <summary>
        /// The parameter must be a VideoGalleryPopup, because RotateTapExecuteCommand casts it
        /// before sending messages.
        /// </summary>
        public Command RotateVideoTapCommand => _rotateVideoTapCommand ?? (_rotateVideoTapCommand = new Command(obj =>
                                                                                                                 {
                                                                                                                     RotateTapExecuteCommand(obj);
                                                                                                                 }));


        Command _closeButtonTapCommand;
        public Command CloseButtonTapCommand => _closeButtonTapCommand ?? (_closeButtonTapCommand = new Command(() =>
                                                                                                                 {
                                                                                                                     // Pops the topmost Rg.Plugins.Popup page with
                                                                                                                     // animation.
                                                                                                                     Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
                                                                                                                 }));

        #endregion

        #region Public methods

        /// <summary>
        /// The obj argument is ignored; the selection comes from SelectedVideoType, which was set
        /// earlier by VideoSelectedIndex or SelectedVideo.
        /// </summary>
        void TapExecuteCommand(object obj)
        {
            try
            {
                if (SelectedVideoType == null)
                {
                    Utilities.ShowOkAlertAsync("Please select a video");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                // Unlike VideoTapExecuteCommand, this path only sets SouceUrl and does not open a
                // page.
                LoadVideoData(SelectedVideoType);
            }
            catch (Exception ex) { ProgressDialog.HideProgress(); ex.Message.ToString(); }
        }

        async void VideoTapExecuteCommand(object obj)
        {
            try
            {
                var data = obj as Video;
                if (data != null)
                {
                    ProgressDialog.ShowProgress("Loading...");
                    LoadVideoData(data);

                    // The page receives this instance, so it sees the SouceUrl set just above.
                    var page = new FullScreenVideoGallery(this);
                    Navigation.PushModal(page);
                }
            }
            catch (Exception ex) { ex.Message.ToString(); }
            finally { ProgressDialog.HideProgress(); }
        }

        /// <summary>
        /// A non-empty YouTubeCode wins, so code "abc" gives the YouTube embed URL ending in
        /// "/embed/abc". A null or empty code falls back to VideoPath. The progress dialog is
        /// hidden first, so both exits leave it hidden.
        /// </summary>
        void LoadVideoData(Video obj)
        {
            ProgressDialog.HideProgress();
            if (obj.YouTubeCode != null && obj.YouTubeCode != "")
            {
                SouceUrl = "https://www.youtube.com/embed/" + obj.YouTubeCode;
                return;
            }
            
            SouceUrl = obj.VideoPath;
            ProgressDialog.HideProgress();
        }

        public async Task LoadData()
        {
            try
            {
                // The offline check runs before any progress is shown, yet the finally block still
                // calls HideProgress on this early return.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                // Session.Instance.SelectedInstitute must be set; otherwise the exception goes to
                // the empty catch and VideoList stays as it was.
                var request = new VideoRequest
                {
                    InstanceId = Session.Instance.SelectedInstitute.InstanceId,
                    UserId = Session.Instance.UserId,
                };
                var response = await RepositoryInitiator<IUserRepository>.Instance.GetVideoByInstituteId(request);

                if (response != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        // The whole collection is replaced rather than updated in place, so the
                        // VideoList setter raises one change notification.
                        VideoList = response.Data.ToObservableCollection();
                        IsListVisible = true;
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        IsListVisible = false;
                        // On a non-success status the list is hidden and the server's message is
                        // shown as an alert.
                        await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                {
                    // A null response hides the list without any alert.
                    IsListVisible = false;
                    ProgressDialog.HideProgress();
                }
            }
            catch (Exception ex) { }
            finally { ProgressDialog.HideProgress(); }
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

        private async void RotateTapExecuteCommand(object obj)
        {
            try
            {
                // Starting from portrait, the first tap sets IsPortrait false and IsLandscape true
                // and sends "graphic"; the second tap restores portrait and sends "return".
                IsPortrait = !IsPortrait;
                if (IsPortrait)
                {
                    IsLandscape = false;
                    // The sender is the popup that passed itself as the command parameter;
                    // subscribers must match that type and the "return" or "graphic" keys.
                    MessagingCenter.Send((VideoGalleryPopup)obj, "return");
                }
                else
                {
                    // IsLandscape is set before the message is sent, so subscribers observe the
                    // new state.
                    IsLandscape = true;
                    MessagingCenter.Send((VideoGalleryPopup)obj, "graphic");
                }
            }
            catch (Exception ex) { ex.Message.ToString(); }
            finally { ProgressDialog.HideProgress(); }
        }
        #endregion
    }
}
