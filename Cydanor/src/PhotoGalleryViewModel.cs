/*
 * Drives a photo gallery popup. On construction it fetches the session institute's albums, puts a
 * placeholder entry in front of them and exposes their names for a picker, whose index sets
 * SelectedAlbum. The show command then fetches that album's photos into PhotoGalleryList as
 * MenuItem entries with remote image sources. Tapping a photo makes it SelectedPhoto and sets
 * IsPrevious and IsNext from its position, and the previous and next commands step through the
 * list from there. The session supplies the user, the institute and an optional photo whose ID
 * picks an album to open automatically; the progress dialog is shown during fetches and hidden in
 * finally blocks.
 */
using Cydanor.Business;
using FactoryLib;
using Newtonsoft.Json;
using Plugin.HtmlLabel;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Cydanor
{
    public class PhotoGalleryViewModel : ViewModelBase
    {
        /// <summary>
        /// The constructor starts LoadAlbumType without awaiting it, so it returns before the
        /// albums arrive; the album lists stay null until the fetch completes and their setters
        /// notify the bindings.
        /// </summary>
        public PhotoGalleryViewModel()
        {
            TitleName = "Photo Gallery";
            LoadAlbumType();
        }
        /// <summary>
        /// Photos of the currently loaded album, replaced as a whole collection on each load; the
        /// tap and navigation commands locate SelectedPhoto in it by index.
        /// </summary>
        ObservableCollection<MenuItem> _PhotoGalleryList;
        public ObservableCollection<MenuItem> PhotoGalleryList
        {
            get => _PhotoGalleryList;
            set
            {
                _PhotoGalleryList = value;
                OnPropertyChanged(nameof(PhotoGalleryList));
            }
        }
        /// <summary>
        /// Album names in the same order as ListAlbumList, placeholder included, so a picker index
        /// taken from this list addresses the matching AlbumDetails.
        /// </summary>
        ObservableCollection<String> _listAlbumString;
        public ObservableCollection<String> ListAlbumString
        {
            get { return _listAlbumString; }
            set
            {
                _listAlbumString = value;
                OnPropertyChanged("ListAlbumString");
            }
        }

        ObservableCollection<AlbumDetails> _listAlbumList;
        public ObservableCollection<AlbumDetails> ListAlbumList
        {
            get { return _listAlbumList; }
            set
            {
                _listAlbumList = value;
                OnPropertyChanged("ListAlbumList");
            }

        }

        int _AlbumselectedIndex;
        /// <summary>
        /// Only indices above zero copy the album at that position into SelectedAlbum; zero (the
        /// placeholder) and negative values leave SelectedAlbum as it was. Example: with the
        /// placeholder at 0 and two albums after it, index 2 selects the second real album.
        /// </summary>
        public int AlbumSelectedIndex
        {
            get { return _AlbumselectedIndex; }
            set
            {
                _AlbumselectedIndex = value;
                if (value > 0 && ListAlbumList != null && ListAlbumList.Any())
                {
                    SelectedAlbum = ListAlbumList.ElementAt(_AlbumselectedIndex);
                }
                OnPropertyChanged("AlbumSelectedIndex");
            }
        }

        AlbumDetails _SelectedAlbum;
        /// <summary>
        /// Raises no change notification, so nothing bound to it refreshes; the show command reads
        /// it when it runs.
        /// </summary>
        public AlbumDetails SelectedAlbum
        {
            get { return _SelectedAlbum; }
            set
            {
                _SelectedAlbum = value;
            }
        }

        MenuItem _selectedPhoto;
        public MenuItem SelectedPhoto
        {
            get { return _selectedPhoto; }
            set
            {
                _selectedPhoto = value;
                OnPropertyChanged("SelectedPhoto");
            }
        }

        bool _isPrevious;
        /// <summary>
        /// Set by the photo tap and the previous/next commands from the selected photo's position
        /// in PhotoGalleryList.
        /// </summary>
        public bool IsPrevious
        {
            get { return _isPrevious; }
            set
            {
                _isPrevious = value;
                OnPropertyChanged("IsPrevious");
            }
        }

        /// <summary>
        /// IsPortrait starts true and IsLandscape false; RotateTapExecuteCommand keeps the two
        /// opposite each other.
        /// </summary>
        bool _isPortrait = true;
        public bool IsPortrait
        {
            get { return _isPortrait; }
            set
            {
                _isPortrait = value;
                OnPropertyChanged("IsPortrait");
            }
        }

        bool _isLandscape;
        public bool IsLandscape
        {
            get { return _isLandscape; }
            set
            {
                _isLandscape = value;
                OnPropertyChanged("IsLandscape");
            }
        }

        bool _isNext;
        public bool IsNext
        {
            get { return _isNext; }
            set
            {
                _isNext = value;
                OnPropertyChanged("IsNext");
            }
        }

        Command _ShowPhotoGalleryTapCommand;
        /// <summary>
        /// Created on first access and then cached, so every binding gets the same Command
        /// instance; the other commands follow the same pattern.
        /// </summary>
        public Command ShowPhotoGalleryTapCommand => _ShowPhotoGalleryTapCommand ?? (_ShowPhotoGalleryTapCommand = new Command(obj => TapExecuteCommand(obj)));
        /// <summary>
        /// As an async void handler its exceptions are swallowed by the empty catch. With no album
        /// selected it only shows an alert, which is not awaited, and fetches nothing.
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

                await LoadPhotoGalleryData(SelectedAlbum.ID);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Returns early without a fetch when offline or when the session has no institute; on
        /// every exit path the finally hides the progress dialog. The request's album ID is read
        /// from SelectedAlbum.ID.
        /// </summary>
        private async Task LoadPhotoGalleryData(long AlbumId)
        {
            try
            {
                if (NetworkProvider.IsAvailable() == false)
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");


                if (Session.Instance.SelectedInstitute == null)
                {
                    return;
                }

                var _request = new GalleryRequest()
                {
                    AlbumID = SelectedAlbum.ID,
                    UserId = Session.Instance.UserId
                    
                };

                var _response = await RepositoryInitiator<IUserRepository>.Instance.GetGallaryByAlbumId(_request);
                

                if (_response != null)
                {
                    // Only a success status with at least one item fills the list; a success with
                    // no items falls into the else branch and is reported there.
                    if (_response.Status == (int)ResponseStatus.Success && _response.Data != null && _response.Data.Count() > 0)
                    {
                        var _List = new ObservableCollection<MenuItem>();

                        foreach (var item in _response.Data)
                        {
                            // Each server item becomes a MenuItem whose icon is loaded from
                            // ImagePath as a URI, with the ID converted to int and the name used
                            // as both title and detail.
                            _List.Add(new MenuItem
                            {
                                detail = item.Name,
                                icon = new UriImageSource() { Uri = new Uri(item.ImagePath) },
                                id = Convert.ToInt32(item.ID),
                                IsSelected = false,
                                Name = item.Name
                            });
                        }

                        PhotoGalleryList = _List;
                    }
                    else
                    {
                        ProgressDialog.HideProgress();

                        // A message mentioning a name resolution failure gives the offline alert
                        // and then still shows the server message; otherwise empty or missing data
                        // shows "No record found." and stops, and a failure that carries data
                        // shows only the server message.
                        if (_response.Message.ToLower().Contains("name resolution failure"))
                        {
                            await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                        }
                        else
                        if (_response.Data == null || !_response.Data.Any())
                        {
                            await Utilities.ShowOkAlertAsync("No record found.");
                            return;
                        }

                        await Utilities.ShowOkAlertAsync(_response.Message);

                        return;
                    }
                }
                else
                {
                    ProgressDialog.HideProgress();
                    await Utilities.ShowOkAlertAsync("No record found.");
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
        /// Fetches the albums for the session's institute and user, builds ListAlbumList with a
        /// placeholder at index 0 and resets the picker to it.
        /// </summary>
        private async Task LoadAlbumType()
        {
            try
            {
                if (NetworkProvider.IsAvailable() == false)
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");

                var _request = new AlbumDetailsRequest()
                {
                    InstanceID = Session.Instance.SelectedInstitute.InstanceId,
                    UserId = Session.Instance.UserId
                };

                var _response = await RepositoryInitiator<IUserRepository>.Instance.GetAlbumDetailByInstituteId(_request);

                if (_response != null)
                {

                    if (_response.Status == (int)ResponseStatus.Success)
                    {
                        ListAlbumList = Logger.ToObservableCollection(_response.Data);
                        var item = new AlbumDetails()
                        {
                            Description = "Please select an album",
                            DisplayOrder = 0,
                            ID = 0,
                            Name = "Please select an album"
                        };
                        // The placeholder has ID 0 and goes in after the server albums, shifting
                        // every real album up by one so that picker index 0 means nothing is
                        // chosen.
                        ListAlbumList.Insert(0, item);
                        if (ListAlbumList != null)
                        {
                            // Names are projected after the insert so both lists share indexes;
                            // setting AlbumSelectedIndex to 0 leaves SelectedAlbum untouched.
                            ListAlbumString = Logger.ToObservableCollection(ListAlbumList.Select(x => x.Name));
                            AlbumSelectedIndex = 0;
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync(_response.Message);
                    }
                }

                // When the session carries a photo, the album whose ID equals that photo's ID is
                // selected and its photos are loaded at once. If no album matches, IndexOf returns
                // -1, SelectedAlbum stays as it was, and the show command may then alert that no
                // album is selected.
                if (ListAlbumString != null && ListAlbumString.Count > 0 && Session.Instance.SelectedPhoto != null)
                {
                    AlbumSelectedIndex = ListAlbumList.IndexOf(ListAlbumList.FirstOrDefault(x => x.ID == Session.Instance.SelectedPhoto.ID));
                    ShowPhotoGalleryTapCommand.Execute(null);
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

        Command _photoTapCommand;
        public Command PhotoTapCommand => _photoTapCommand ?? (_photoTapCommand = new Command(obj => PhotoTapExecuteCommand(obj)));
        /// <summary>
        /// Finds the tapped photo in PhotoGalleryList and sets the step flags from its index.
        /// Example: with five photos, index 0 gives IsPrevious false and IsNext true, index 4 gives
        /// IsPrevious true and IsNext false, and a list of one photo gives both false.
        /// </summary>
        private async void PhotoTapExecuteCommand(object obj)
        {
            try
            {
                SelectedPhoto = obj as MenuItem;
                if (SelectedPhoto != null)
                {
                    var indexOfSelectedPhoto = PhotoGalleryList.IndexOf(PhotoGalleryList.Where(X => X == SelectedPhoto).FirstOrDefault());

                    if (indexOfSelectedPhoto <= 0)
                    {
                        IsPrevious = false;
                    }
                    else
                    {
                        IsPrevious = true;
                    }

                    if (indexOfSelectedPhoto == PhotoGalleryList.Count - 1)
                    {
                        IsNext = false;
                    }
                    else
                    {
                        IsNext = true;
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

        Command _previousPhotoTapCommand;
        public Command PreviousPhotoTapCommand => _previousPhotoTapCommand ?? (_previousPhotoTapCommand = new Command(() => NextPrevExecuteCommand("prev")));
        Command _rotatePhotoTapCommand;
        public Command RotatePhotoTapCommand => _rotatePhotoTapCommand ?? (_rotatePhotoTapCommand = new Command(obj => RotateTapExecuteCommand(obj)));
        Command _nextPhotoTapCommand;
        public Command NextPhotoTapCommand => _nextPhotoTapCommand ?? (_nextPhotoTapCommand = new Command(() => NextPrevExecuteCommand("next")));
        /// <summary>
        /// Steps one position from SelectedPhoto: "next" moves forward and any other value moves
        /// back. A step that lands inside the list moves the selection and leaves that direction
        /// true; the flag turns false only when a step would pass the end. Example: three photos at
        /// index 1, "next" selects index 2 with IsNext still true; another "next" computes 3, keeps
        /// index 2 and sets IsNext false. Either step sets the opposite flag to true.
        /// </summary>
        private async void NextPrevExecuteCommand(string obj)
        {
            var indexOfSelectedPhoto = PhotoGalleryList.IndexOf(PhotoGalleryList.Where(X => X == SelectedPhoto).FirstOrDefault());

            if (obj.Trim() == "next")
            {
                indexOfSelectedPhoto++;

                if (indexOfSelectedPhoto < PhotoGalleryList.Count)
                {
                    SelectedPhoto = PhotoGalleryList[indexOfSelectedPhoto];
                    IsNext = true;
                }
                else
                {
                    IsNext = false;
                }

                IsPrevious = true;
            }
            else
            {
                indexOfSelectedPhoto--;

                if (indexOfSelectedPhoto > -1)
                {
                    SelectedPhoto = PhotoGalleryList[indexOfSelectedPhoto];
                    IsPrevious = true;
                }
                else
                {
                    IsPrevious = false;
                }

                IsNext = true;
            }

        }

        /// <summary>
        /// Flips IsPortrait and sets IsLandscape to its inverse, so from the initial portrait state
        /// one tap gives landscape and a second returns to portrait.
        /// </summary>
        private async void RotateTapExecuteCommand(object obj)
        {
            try
            {
                IsPortrait = !IsPortrait;
                if (IsPortrait)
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

        Command _closeButtonTapCommand;
        /// <summary>
        /// Pops the top page from the popup navigation stack with animation; the returned task is
        /// not awaited.
        /// </summary>
        public Command CloseButtonTapCommand => _closeButtonTapCommand ?? (_closeButtonTapCommand = new Command(() => PopupNavigation.PopAsync(true)));

    }
}
