/*
 * Backs a photo gallery screen: it loads the album list when constructed, loads an album's photos
 * once one is selected, and then opens a detail page bound to this same instance. Photos are held
 * as MenuItem entries in ListPhotoGallery, and SelectedPhoto marks the one shown; the previous,
 * next, rotate, zoom and share commands read and change that shared state. A System.Timers.Timer
 * drives the slideshow: CountDown starts it, and each tick steps forward on the UI thread.
 * Reaching the last photo, StopSlideshow or the close command stops the timer and replaces it with
 * a new one. The IsShare, IsPlay, IsStop, IsPrevious and IsNext flags are set at each of these
 * transitions so the bound buttons show and hide in step.
 */
using Cydanor.Business;
using Cydanor.Pages;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;
using Convert = System.Convert;

namespace Cydanor
{
    public class PhotoGalleryListViewModel : ViewModelBase
    {
        private bool isListVisible = true;

        /// <summary>
        /// Reassigned to a fresh Timer whenever a slideshow ends, so CountDown always subscribes to
        /// and starts whichever instance is current.
        /// </summary>
        private Timer timer;

        private ObservableCollection<MenuItem> _ListPhotoGallery;
        private ObservableCollection<Business.AlbumDetails> _listAlbum;
        private string _selectedalbumname;
        /// <summary>
        /// Index that ShareImage uses to pick the photo to share. It is separate from
        /// SelectedPhoto, and nothing in this class assigns it except through the property.
        /// </summary>
        private int _position;
        private object _selectedAlbum;
        private MenuItem _selectedPhoto;
        private bool _isShare;
        private bool _isPlay;
        private bool _isStop;
        private bool _isPrevious;
        /// <summary>
        /// IsPortrait and IsLandscape start as opposites, and RotateTapExecuteCommand keeps them
        /// that way.
        /// </summary>
        private bool _isPortrait = true;
        private bool _isLandscape;
        private bool _isNext;
        private bool _isvisibleShare;
        /// <summary>
        /// Starts 20 units narrower than the screen; for example, a ScreenWidth of 375 gives 355.
        /// </summary>
        private double _photoWidth = App.ScreenWidth - 20d;
        public double _SScale = 1d;

        private Command _ShowPhotoGalleryTapCommand;
        private Command _photoTapCommand;
        private Command _previousPhotoTapCommand;
        private Command _rotatePhotoTapCommand;
        private Command _nextPhotoTapCommand;
        private Command _closeButtonTapCommand;
        private Command _stopSlideshow;
        private Command _shareImageCommand;
        private Command _slideshow;
        private Command _photoZoomInOutTapCommand;

        public ObservableCollection<MenuItem> ListPhotoGallery
        {
            get => _ListPhotoGallery;
            set
            {
                _ListPhotoGallery = value;
                OnPropertyChanged(nameof(ListPhotoGallery));
            }
        }

        public ObservableCollection<Business.AlbumDetails> ListAlbum
        {
            get => _listAlbum;
            set
            {
                _listAlbum = value;
                OnPropertyChanged(nameof(ListAlbum));
            }
        }

        public string SelectedAlbumName
        {
            get => _selectedalbumname;
            set
            {
                _selectedalbumname = value;
                OnPropertyChanged(nameof(SelectedAlbumName));
            }
        }

        public int Position
        {
            get => _position;
            set
            {
                _position = value;
                OnPropertyChanged(nameof(Position));
            }
        }

        public object SelectedAlbum
        {
            get => _selectedAlbum;
            set
            {
                try
                {
                    // The field is stored before the load starts. If value is not an AlbumDetails,
                    // the cast yields null, reading .ID throws, and the catch skips the name
                    // update and the change notification.
                    _selectedAlbum = value;
                    if (value != null)
                    {
                        // Not awaited, so SelectedAlbumName is updated and the notification raised
                        // before the photos arrive.
                        LoadPhotoGalleryData((value as Business.AlbumDetails).ID);
                        SelectedAlbumName = (value as Business.AlbumDetails).Name;
                    }

                    OnPropertyChanged(nameof(SelectedAlbum));
                }
                catch (Exception c)
                {
                }
            }
        }

        public MenuItem SelectedPhoto
        {
            get => _selectedPhoto;
            set
            {
                _selectedPhoto = value;
                OnPropertyChanged(nameof(SelectedPhoto));
            }
        }

        public bool IsListVisible
        {
            get => isListVisible;
            set
            {
                isListVisible = value;
                OnPropertyChanged(nameof(IsListVisible));
            }
        }

        public bool IsShare
        {
            get => _isShare;
            set
            {
                _isShare = value;
                OnPropertyChanged(nameof(IsShare));
            }
        }

        public bool IsPlay
        {
            get => _isPlay;
            set
            {
                _isPlay = value;
                OnPropertyChanged(nameof(IsPlay));
            }
        }

        public bool IsStop
        {
            get => _isStop;
            set
            {
                _isStop = value;
                OnPropertyChanged(nameof(IsStop));
            }
        }

        public bool IsPrevious
        {
            get => _isPrevious;
            set
            {
                _isPrevious = value;
                OnPropertyChanged(nameof(IsPrevious));
            }
        }

        public bool IsPortrait
        {
            get => _isPortrait;
            set
            {
                _isPortrait = value;
                OnPropertyChanged(nameof(IsPortrait));
            }
        }

        public bool IsLandscape
        {
            get => _isLandscape;
            set
            {
                _isLandscape = value;
                OnPropertyChanged(nameof(IsLandscape));
            }
        }

        public bool IsNext
        {
            get => _isNext;
            set
            {
                _isNext = value;
                OnPropertyChanged(nameof(IsNext));
            }
        }

        public bool IsVisibleShare
        {
            get => _isvisibleShare;
            set
            {
                _isvisibleShare = value;
                OnPropertyChanged(nameof(IsVisibleShare));
            }
        }

        /// <summary>
        /// Has no change notification, so the view only reads the value present when it binds.
        /// </summary>
        public double PhotoWidth
        {
            get => _photoWidth;
            set
            {
                _photoWidth = value;
            }
        }

        public double SScale
        {
            get => _SScale;
            set
            {
                _SScale = value;
                OnPropertyChanged(nameof(SScale));
            }
        }

        /// <summary>
        /// The toolbar starts idle: share and play are shown, stop is hidden. LoadAlbumType is
        /// started without being awaited, so the constructor returns before ListAlbum is filled,
        /// and the later assignment raises its own change.
        /// </summary>
        public PhotoGalleryListViewModel()
        {
            TitleName = "Photo Gallery";
            IsShare = true;
            IsPlay = true;
            IsStop = false;
            timer = new Timer();
            LoadAlbumType();
        }

        public Command ShowPhotoGalleryTapCommand => _ShowPhotoGalleryTapCommand ?? (_ShowPhotoGalleryTapCommand = new Command(obj =>
        {
            TapExecuteCommand(obj);
        }));

        public Command PhotoTapCommand => _photoTapCommand ?? (_photoTapCommand = new Command(obj =>
        {
            PhotoTapExecuteCommand(obj);
        }));

        public Command PreviousPhotoTapCommand => _previousPhotoTapCommand ?? (_previousPhotoTapCommand = new Command(() =>
        {
            NextPrevExecuteCommand("prev");
        }));

        public Command RotatePhotoTapCommand => _rotatePhotoTapCommand ?? (_rotatePhotoTapCommand = new Command(obj =>
        {
            RotateTapExecuteCommand(obj);
        }));

        public Command NextPhotoTapCommand => _nextPhotoTapCommand ?? (_nextPhotoTapCommand = new Command(() =>
        {
            NextPrevExecuteCommand("next");
        }));

        /// <summary>
        /// Closes the popup and resets the slideshow state the same way StopSlide does. A new Timer
        /// carries no Elapsed subscriptions, so a later CountDown starts clean.
        /// </summary>
        public Command CloseButtonTapCommand => _closeButtonTapCommand ?? (_closeButtonTapCommand = new Command(() =>
        {
            PopupNavigation.PopAsync(true);
            timer.Stop();
            timer.Close();
            timer.AutoReset = true;
            timer.Dispose();
            timer.Enabled = false;
            timer = new Timer();
            IsShare = true;
            IsPlay = true;
            IsStop = false;
        }));

        public Command StopSlideshow => _stopSlideshow ?? (_stopSlideshow = new Command(() =>
        {
            StopSlide();
        }));

        public Command ShareImageCommand => _shareImageCommand ?? (_shareImageCommand = new Command(() =>
        {
            ShareImage();
        }));

        public Command Slideshow => _slideshow ?? (_slideshow = new Command(() =>
        {
            CountDown();
        }));

        public Command PhotoZoomInOutTapCommand => _photoZoomInOutTapCommand ?? (_photoZoomInOutTapCommand = new Command(() =>
        {
            PhotoZoomInOutExecuteCommand();
        }));

        /// <summary>
        /// Requests the albums for the session's selected institute and user. On success it fills
        /// ListAlbum; on a null result or a failed status it hides the list instead.
        /// </summary>
        private async Task LoadAlbumType()
        {
            try
            {
                // With no network it shows an alert and returns before any progress indicator is
                // shown.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");

                var request = new AlbumDetailsRequest()
                {
                    InstanceID = Session.Instance.SelectedInstitute.InstanceId,
                    UserId = Session.Instance.UserId,
                };

                var response = await Business.RepositoryInitiator<Business.IUserRepository>.Instance.GetAlbumDetailByInstituteId(request);
                // Data is checked before Status, so a failed response with null Data hides the
                // list without showing its message.
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        ListAlbum = response.Data.ToObservableCollection<AlbumDetails>();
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
            catch (Exception)
            {
            }
            finally
            {
                // The finally block runs on every exit path, including the early offline return
                // and exceptions, so the indicator is always dismissed here.
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Converts the album's gallery entries into MenuItems, sets sharing visibility, selects
        /// the first photo and opens the detail page through PhotoTapCommand.
        /// </summary>
        private async Task LoadPhotoGalleryData(long AlbumId)
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");
                // This return happens after the progress indicator is shown, and the finally block
                // hides it again.
                if (Session.Instance.SelectedInstitute == null)
                    return;

                var request = new GalleryRequest()
                {
                    AlbumID = AlbumId,
                };
                var response = await Business.RepositoryInitiator<Business.IUserRepository>.Instance.GetGallaryByAlbumId(request);
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        var list = new ObservableCollection<MenuItem>();
                        foreach (var Data in response.Data)
                        {
                            // new Uri throws on a null or relative ImagePath, and Convert.ToInt32
                            // throws for an ID outside the int range. Either one ends the method
                            // in the catch before ListPhotoGallery is assigned, so the previous
                            // list stays.
                            list.Add(new MenuItem()
                            {
                                detail = Data.Name,
                                icon = new UriImageSource
                                {
                                    Uri = new Uri(Data.ImagePath)
                                },
                                id = Convert.ToInt32(Data.ID),
                                IsSelected = false,
                                Name = Data.Name
                            });
                        }

                        ListPhotoGallery = list;
                        // A single photo cannot be played as a slideshow, so play is hidden. For
                        // larger albums IsPlay keeps whatever value it already had.
                        if (ListPhotoGallery.Count == 1)
                        {
                            IsPlay = false;
                        }

                        // Sharing is offered for the whole album if any one entry has ShareFlag 1.
                        // For example, flags 0, 1, 0 make share visible.
                        var result = response.Data.ToList().Any(x => x.ShareFlag == 1);
                        if (result)
                        {
                            IsVisibleShare = true;
                        }
                        else
                        {
                            IsVisibleShare = false;
                        }

                        ProgressDialog.ShowProgress("Loading...");
                        SelectedPhoto = ListPhotoGallery.FirstOrDefault();
                        ProgressDialog.HideProgress();

                        // For an empty album SelectedPhoto is null, and PhotoTapExecuteCommand
                        // then does nothing, so no page opens.
                        PhotoTapCommand.Execute(null);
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
            catch (Exception)
            {
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        private async void RotateTapExecuteCommand(object obj)
        {
            try
            {
                // Flips the orientation and sets IsLandscape to the opposite of IsPortrait, so
                // exactly one of the two is true.
                IsPortrait = !IsPortrait;
                if (IsPortrait == true)
                {
                    IsLandscape = false;
                }
                else
                {
                    IsLandscape = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Works out which navigation arrows apply to SelectedPhoto's index, then pushes
        /// SelectedGalleryPage bound to this instance, so the page and this list share one state.
        /// </summary>
        private async void PhotoTapExecuteCommand(object obj)
        {
            try
            {
                if (SelectedPhoto != null)
                {
                    // Searching with Where first and then calling IndexOf gives -1 when
                    // SelectedPhoto is not in the list.
                    int position_index = ListPhotoGallery.IndexOf(ListPhotoGallery.Where(X => X == SelectedPhoto).FirstOrDefault());

                    // With three photos: index 0 hides previous and shows next, index 1 shows
                    // both, and index 2 shows previous and hides next.
                    if (position_index <= 0)
                    {
                        IsPrevious = false;
                    }
                    else
                    {
                        IsPrevious = true;
                    }

                    if (position_index == ListPhotoGallery.Count - 1)
                    {
                        IsNext = false;
                    }
                    else
                    {
                        IsNext = true;
                    }

                    // With one photo, index 0 would already hide previous and hide next; this
                    // block states both explicitly.
                    if (ListPhotoGallery.Count == 1)
                    {
                        IsNext = false;
                        IsPrevious = false;
                    }
                    {
                        // This unlabelled block runs whenever a photo is selected, whatever the
                        // count.
                        var page = new SelectedGalleryPage(this);
                        Navigation.Push(page);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        /// <summary>
        /// Returns the toolbar to idle and replaces the timer, which drops the OnTimedEvent
        /// subscription that CountDown added.
        /// </summary>
        private async void StopSlide()
        {
            IsShare = true;
            IsPlay = true;
            IsStop = false;
            timer.Stop();
            timer.Close();
            timer.AutoReset = true;
            timer.Dispose();
            timer.Enabled = false;
            timer = new Timer();

        }

        /// <summary>
        /// Shares the photo at Position, not SelectedPhoto. An out-of-range Position throws when
        /// the list is indexed, and the catch ends the method without sharing.
        /// </summary>
        private void ShareImage()
        {
            try
            {
                var link = Convert.ToString(ListPhotoGallery[Position].icon.Uri);
                // Stores the photo's URI text on the session before sharing.
                Session.Instance.imagepath = link;
                var camImage = new CachedImage
                {
                    Source = ListPhotoGallery[Position].icon.Uri,
                    DownsampleToViewSize = true,
                };

                // Passes the fixed title "Cydanor", the photo's Name and its image source to the
                // platform IShare implementation found through DependencyService.
                DependencyService.Get<IShare>().Share("Cydanor", ListPhotoGallery[Position].Name, ListPhotoGallery[Position].icon);
                IsShare = true;
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Steps SelectedPhoto one place in the direction given by obj; any value other than "next"
        /// is treated as previous. Both the arrows and the slideshow timer use this method.
        /// </summary>
        private async void NextPrevExecuteCommand(string obj)
        {
            try
            {
                ProgressDialog.ShowProgress("Loading...");
                // If SelectedPhoto is not in the list, the index is -1, so "next" moves to index
                // 0.
                int position_index = ListPhotoGallery.IndexOf(ListPhotoGallery.Where(X => X == SelectedPhoto).FirstOrDefault());
                if (obj.Trim() == "next")
                {
                    position_index = position_index + 1;
                    // With three photos at index 2, "next" gives 3, which is not below 3, so the
                    // else branch runs.
                    if (position_index < ListPhotoGallery.Count)
                    {
                        SelectedPhoto = ListPhotoGallery[position_index];
                        IsNext = true;
                        IsPrevious = true;
                    }
                    else
                    {

                        // Reaching the end ends any running slideshow: the timer is replaced and
                        // play is hidden, so the last photo stays on screen.
                        IsNext = false;
                        IsShare = true;
                        IsStop = false;
                        IsPlay = false;
                        IsPrevious = true;
                        timer.Stop();
                        timer.Close();
                        timer.AutoReset = true;
                        timer.Dispose();
                        timer.Enabled = false;
                        timer = new Timer();
                    }
                }
                else
                {
                    // At index 0, "prev" gives -1, so the selection stays and only the previous
                    // arrow is hidden.
                    position_index = position_index - 1;
                    if (position_index > -1)
                    {
                        SelectedPhoto = ListPhotoGallery[position_index];
                        IsPrevious = true;
                    }
                    else
                    {
                        IsPrevious = false;
                    }
                    // After any backward step next is possible again, and play is shown again even
                    // if reaching the end had hidden it.
                    IsNext = true;
                    IsPlay = true;
                }
                ProgressDialog.HideProgress();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles the explicit show command. Without a selected album it shows an alert without
        /// awaiting it; otherwise it awaits the same photo load that selecting an album starts.
        /// </summary>
        private async void TapExecuteCommand(object obj)
        {
            try
            {
                if (SelectedAlbum == null)
                {
                    Utilities.ShowOkAlertAsync("Please select an album");
                    return;
                }

                await LoadPhotoGalleryData((SelectedAlbum as Business.AlbumDetails).ID);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles between normal and double scale; any value other than exactly 1 resets to 1.
        /// </summary>
        private async void PhotoZoomInOutExecuteCommand()
        {
            if (SScale == 1)
            {
                SScale = 2;
            }
            else
            {
                SScale = 1;
            }
        }

        /// <summary>
        /// This does nothing when the album has exactly one photo. Each tick, every 2000 ms,
        /// advances one photo. The handler is subscribed to the current timer only once. Stopping
        /// replaces the timer, which drops all earlier subscriptions.
        /// </summary>
        private void CountDown()
        {
            // While a slideshow runs, share and play are hidden and stop is shown.
            if (ListPhotoGallery.Count != 1)
            {
                ProgressDialog.ShowProgress("Loading...");
                IsShare = false;
                IsPlay = false;
                IsStop = true;
                timer.Interval = 2000;
                timer.Elapsed -= OnTimedEvent;
                timer.Elapsed += OnTimedEvent;
                // Enable TIMER  
                timer.Enabled = true;
            }
        }

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread, so this handler passes the step to
        /// the UI thread, where the property changes it causes run.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            try
            {
                // At the last photo, that step replaces the timer, which is how a running
                // slideshow ends by itself.
                Device.BeginInvokeOnMainThread(() => NextPhotoTapCommand.Execute(null));
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
