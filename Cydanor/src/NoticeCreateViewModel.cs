/*
 * Backs a page for creating or editing a notice. LoadData fills a notice-type picker from the user
 * repository and, when Session.Instance.ViewPostNotice is set, fills the form from that existing
 * notice. The attachment commands let the user pick one file through platform pickers and hold it
 * as a base64 string. PostCommand checks the form, sends it with the attachment through
 * PostNoticeWithDocument and moves on to NoticePostForViewModel. Session.Instance carries the
 * edited notice and the saved notice id across pages, and LoadData must run before posting,
 * because the selected type is looked up in the list that LoadData fills.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Cydanor.Business;
using System.Globalization;
using Plugin.Media.Abstractions;
using FactoryLib;
using Plugin.Geolocator;
using Plugin.Media;
using System.IO;

namespace Cydanor
{
    public class NoticeCreateViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Allowed attachment extensions, all lower case with a leading dot. The document picker
        /// accepts a file whose extension is in any of the four lists; ".mp4" is in both the audio
        /// and the video list.
        /// </summary>
        string[] ImgExt = { ".jpeg", ".jpg", ".pjpeg", ".gif", ".png" };
        string[] AudioExt = { ".mp3", ".mp4", ".wav" };
        string[] VideoExt = { ".wmv", ".flv", ".avi", ".3gp", ".mp4", ".mov", ".m4v" };
        string[] DocExt = { ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".txt", ".pdf" };

        private ObservableCollection<NoticeType> noticeTypeList;

        /// <summary>
        /// Picker items: index 0 is the "Select Notice Type" placeholder, and item n is
        /// NoticeTypeList[n-1].
        /// </summary>
        ObservableCollection<string> listNoticeTypeString;
        private NoticeType selectedNoticeType;
        private int selectedNoticeTypeIndex;
        private string subject;
        private string description;
        /// <summary>
        /// Both dates start at today's date at midnight until an edited notice overwrites them.
        /// </summary>
        private DateTime startDate = DateTime.Today;
        private DateTime endDate = DateTime.Today;
        private FileData _SelFile;
        private string _attachmentData;
        private string _attachmentName;
        private bool _isAttachment = false;
        private bool _isAttachmentDownload = false;
        /// <summary>
        /// Flags that the view can bind to for each platform. The flag for the running platform is
        /// true while no attachment is held, and the other platform's flag stays false.
        /// </summary>
        private bool _isAttachmentiOS = false;
        private bool _isAttachmentAndroid = false;
        private Command _postCommand;
        private Command _attachmentCommand;
        private Command _removeAttachmentCommand;
        private MediaFile mediaFileSource;
        /// <summary>
        /// Holds the local path of a picked photo, and is empty for other attachments or after
        /// removal.
        /// </summary>
        private string selectedeImage = String.Empty;
        #endregion

        #region Constructors
        public NoticeCreateViewModel()
        {
            TitleName = "Notice";
            // A notice saved from an earlier create page must not send this one straight to the
            // target page.
            Session.Instance.ENoticeID = string.Empty;
            // Sets up the platform flags before any attachment exists; IsAttachment later flips
            // only the current platform's flag.
            if (Device.OS == TargetPlatform.Android)
            {
                IsAttachmentAndroid = true;
                IsAttachmentiOS = false;
            }
            else
            {
                IsAttachmentiOS = true;
                IsAttachmentAndroid = false;
            }
        }
        #endregion
        #region Commands
        public ObservableCollection<NoticeType> NoticeTypeList
        {
            get { return noticeTypeList; }
            set
            {
                noticeTypeList = value;
                OnPropertyChanged("NoticeTypeList");
            }
        }

        public ObservableCollection<string> ListNoticeTypeString
        {
            get
            {
                return listNoticeTypeString;
            }

            set
            {
                listNoticeTypeString = value;
                OnPropertyChanged("ListNoticeTypeString");
            }
        }

        public NoticeType SelectedNoticeType
        {
            get { return selectedNoticeType; }
            set
            {
                selectedNoticeType = value;
                OnPropertyChanged("SelectedNoticeType");
            }
        }

        /// <summary>
        /// Maps the picker index onto NoticeTypeList with an offset of one for the placeholder.
        /// </summary>
        public int SelectedNoticeTypeIndex
        {
            get { return selectedNoticeTypeIndex; }
            set
            {
                selectedNoticeTypeIndex = value;

                // Indexes of 0 or below leave SelectedNoticeType as it was instead of clearing it.
                // For example, index 2 selects NoticeTypeList element 1, while index 0 keeps
                // whatever type was chosen before.
                if (selectedNoticeTypeIndex > 0)
                {
                    if (NoticeTypeList != null && NoticeTypeList.Any())
                    {
                        try
                        {
                            // An index beyond the list makes ElementAt throw; the exception is
                            // only written to the console, and the previous type stays selected.
                            SelectedNoticeType = NoticeTypeList.ElementAt(selectedNoticeTypeIndex - 1);
                        }
                        catch (Exception ex)
                        {
                            Console.Write(ex.Message);
                        }
                    }
                }
                OnPropertyChanged("SelectedNoticeTypeIndex");
                // Subscribers hear about every assignment, even one that repeats the same index.
                MessagingCenter.Send<NoticeCreateViewModel>(this, "NoticeTypeSelect");
            }
        }
        public string Subject
        {
            get
            {
                return subject;
            }

            set
            {
                subject = value;
                OnPropertyChanged("Subject");
            }
        }

        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        public DateTime StartDate
        {
            get
            {
                return startDate;
            }

            set
            {
                startDate = value;
                OnPropertyChanged();
            }
        }

        public DateTime EndDate
        {
            get
            {
                return endDate;
            }

            set
            {
                endDate = value;
                OnPropertyChanged();
            }
        }

        public FileData SelFile
        {
            get { return _SelFile; }
            set
            {
                _SelFile = value;
                OnPropertyChanged("SelFile");
            }
        }

        public string AttachmentData
        {
            get { return _attachmentData; }
            set
            {
                _attachmentData = value;
                OnPropertyChanged("AttachmentData");
            }
        }

        public string AttachmentName
        {
            get { return _attachmentName; }
            set
            {
                _attachmentName = value;
                OnPropertyChanged("AttachmentName");
            }
        }

        /// <summary>
        /// Besides storing the flag, the setter sets the current platform's flag to its inverse, so
        /// holding an attachment hides whatever that flag controls and removing it shows it again.
        /// </summary>
        public bool IsAttachment
        {
            set
            {
                _isAttachment = value;
                if (Device.OS == TargetPlatform.Android)
                {
                    IsAttachmentAndroid = !_isAttachment;
                }
                else
                    IsAttachmentiOS = !_isAttachment;
                OnPropertyChanged("IsAttachment");
            }
            get { return _isAttachment; }
        }

        public bool IsAttachmentDownload
        {
            set
            {
                _isAttachmentDownload = value;
                OnPropertyChanged("IsAttachmentDownload");
            }
            get { return _isAttachmentDownload; }
        }

        public bool IsAttachmentiOS
        {
            set { _isAttachmentiOS = value; OnPropertyChanged("IsAttachmentiOS"); }
            get { return _isAttachmentiOS; }
        }

        public bool IsAttachmentAndroid
        {
            set { _isAttachmentAndroid = value; OnPropertyChanged("IsAttachmentAndroid"); }
            get { return _isAttachmentAndroid; }
        }

        public string SelectedeImage
        {
            get
            {
                return selectedeImage;
            }

            set
            {
                selectedeImage = value;
                OnPropertyChanged("SelectedeImage");
            }
        }
        #endregion

        #region Page Lifecycle

        /// <summary>
        /// Builds the picker strings in a local collection and assigns them once, so the view sees
        /// a single ListNoticeTypeString change. The form is then filled from the notice being
        /// edited, if there is one.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                var tmpListNoticeTypeString = new ObservableCollection<string>();

                tmpListNoticeTypeString.Add("Select Notice Type");

                // When offline, only the placeholder is published. The edited notice can still
                // fill the subject, description and dates, but not the type.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                }
                else
                {
                    ProgressDialog.ShowProgress("Loading...");

                    // If the types were loaded before, the method returns here. The finally block
                    // still hides the progress dialog, but the picker list and the form fields are
                    // not rebuilt.
                    if (NoticeTypeList != null && NoticeTypeList.Count > 0)
                    {
                        ProgressDialog.HideProgress();
                        return;
                    }

                    var responseOld = await RepositoryInitiator<IUserRepository>.Instance.GetFullNoticeList();


                    if ((responseOld != null && responseOld.Data != null) && responseOld.Data.Count() > 0)
                    {
                        // Only the first entry of the response is kept, and it is stored in the
                        // session as NoticeDataInfo.
                        Session.Instance.NoticeDataInfo = responseOld.Data.FirstOrDefault();

                        NoticeTypeList = Session.Instance.NoticeDataInfo.NoticeType == null ? null : Session.Instance.NoticeDataInfo.NoticeType.ToObservableCollection();

                        foreach (var item in NoticeTypeList)
                        {
                            tmpListNoticeTypeString.Add(item.NoticeTypeName);
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                    }
                }
                // When the fetch returns no data, the picker ends up holding just the placeholder.
                ListNoticeTypeString = tmpListNoticeTypeString;

                // Resets to the placeholder first, so a new notice starts with no type chosen.
                SelectedNoticeTypeIndex = 0;
                if (Session.Instance.ViewPostNotice != null)
                {
                    Subject = Session.Instance.ViewPostNotice.Subject;
                    Description = Session.Instance.ViewPostNotice.Description;

                    if (ListNoticeTypeString != null && ListNoticeTypeString.Count > 1)
                    {
                        // IndexOf on the string list already includes the placeholder offset, so
                        // the SelectedNoticeTypeIndex setter maps it back to the right NoticeType.
                        // A category name that is not in the list gives -1, which leaves the type
                        // unselected, and the post is then refused.
                        SelectedNoticeTypeIndex = Convert.ToInt32((tmpListNoticeTypeString).IndexOf(Session.Instance.ViewPostNotice.CategoryName));
                    }

                    // Stored notice dates are read day-first with the invariant culture, and a
                    // value in any other shape throws into the empty catch below.
                    StartDate = DateTime.ParseExact(Session.Instance.ViewPostNotice.StartDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    EndDate = DateTime.ParseExact(Session.Instance.ViewPostNotice.ExpiryDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);

                    if (!string.IsNullOrWhiteSpace(Session.Instance.ViewPostNotice.Document))
                    {
                        IsAttachment = true;
                        IsAttachmentDownload = true;

                        // Keeps only the text after the last '/', so a document path or URL shows
                        // as a bare file name. AttachmentData stays empty, so the existing
                        // document is not uploaded again.
                        AttachmentName = Session.Instance.ViewPostNotice.Document.Substring(Session.Instance.ViewPostNotice.Document.LastIndexOf('/') + 1);
                    }
                }
                else
                {
                    // A new notice has nothing on the server to download.
                    IsAttachmentDownload = false;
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
        /// Checks run in order: network, type and then subject, and the first failure shows its
        /// alert and stops the post. Once a notice id has been saved in the session, later taps
        /// skip the request and only open the next page.
        /// </summary>
        private async Task PostCommandExecute()
        {
            try
            {

                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                if (SelectedNoticeTypeIndex <= 0)
                {
                    await Utilities.ShowOkAlertAsync("Please select notice type.");
                    return;
                }

                if (Helpers.IsEmpty(Subject))
                {
                    await Utilities.ShowOkAlertAsync("Please enter subject.");
                    return;
                }

                bool clearEdited = false;
                try
                {
                    //Here i checked for view page (post or update)
                    if (!string.IsNullOrWhiteSpace(Session.Instance.ENoticeID) && Session.Instance.ENoticeID != "0")
                    {
                        clearEdited = true;
                        Navigation.Push(ViewFactory.CreatePage<NoticePostForViewModel>());
                        return;
                    }

                    ProgressDialog.ShowProgress("Loading...");

                    string desc = "";
                    // Line breaks are turned into HTML breaks for the server, so "a\nb" is sent as
                    // "a<br>b". A null or single-line description is sent unchanged.
                    if (!string.IsNullOrWhiteSpace(Description) && Description.Contains("\n"))
                    {
                        desc = Description.Replace("\n", "<br>");
                    }
                    else
                    {
                        desc = Description;
                    }

                    // Type, subject and description are each sent under two field names with the
                    // same values. SelectedNoticeType is read directly here, and it is non-null
                    // only because a positive index was set through the picker.
                    var resquest = new NoticePostRequest();
                    resquest.NoticeTypeId = SelectedNoticeType.NoticeTypeID;
                    resquest.Subject = Subject;
                    resquest.Description = desc;
                    resquest.ID = Convert.ToInt32(Session.Instance.SelectedInstitute.InstanceId);
                    resquest.TypeId = Convert.ToInt32(SelectedNoticeType.NoticeTypeID);
                    resquest.Sub = Subject;
                    resquest.Desc = desc;
                    resquest.FileName = AttachmentName;
                    // Dates leave month-first with dashes, while LoadData reads them day-first
                    // with slashes.
                    resquest.SDate = StartDate.ToString("MM-dd-yyyy");
                    resquest.EDate = EndDate.ToString("MM-dd-yyyy");
                    resquest.UserID = Convert.ToInt32(Session.Instance.UserId);

                    // Doc is filled only for a newly picked file. An edited notice that keeps its
                    // existing document sends just its FileName.
                    if (IsAttachment && !string.IsNullOrWhiteSpace(AttachmentData))
                    {
                        resquest.Doc = AttachmentData;
                    }

                    if (Session.Instance.ViewPostNotice != null)
                    {
                        // The edited notice's id makes this an update; "0" asks for a new notice.
                        resquest.ENoticeId = Convert.ToString(Session.Instance.ViewPostNotice.ENoticeId);
                    }
                    else
                    {
                        resquest.ENoticeId = "0";
                    }

                    var response = await RepositoryInitiator<IUserRepository>.Instance.PostNoticeWithDocument(resquest);

                    if (response != null)
                    {
                        ProgressDialog.HideProgress();

                        // Only a success status with at least one entry counts as saved. The id of
                        // the first entry is kept so that later taps go straight to the next page.
                        if (response.Status == (int)ResponseStatus.Success && response.Data != null && response.Data.Any())
                        {
                            var objManageENotice = response.Data.FirstOrDefault();

                            Session.Instance.ENoticeID = Convert.ToString(objManageENotice.ENoticeId);
                            clearEdited = true;

                            // The server's description text is shown to the user as the result
                            // message.
                            await Utilities.ShowOkAlertAsync(objManageENotice.Description);

                            // A message containing "already", in any case and after trimming,
                            // keeps the user on this page. Any other successful message moves on
                            // to NoticePostForViewModel.
                            if (!objManageENotice.Description.Trim().ToLowerInvariant().Contains("already"))
                            {
                                Navigation.Push(ViewFactory.CreatePage<NoticePostForViewModel>());
                            }
                        }
                        else
                        {
                            // A null response only hides the progress dialog and shows no alert,
                            // unlike a response that carries a failure status.
                            Utilities.ShowOkAlert("Error in saving post. Please try again.");
                        }
                    }
                    else
                    {
                        ProgressDialog.HideProgress();
                    }
                }
                catch (Exception ex)
                {
                    ProgressDialog.HideProgress();
                    Utilities.ShowOkAlert(ex.Message);
                }
                finally
                {
                    // The edited notice is cleared only after a successful post, so a retry still
                    // updates the same notice.
                    if (clearEdited)
                        Session.Instance.ViewPostNotice = null;
                }
            }
            catch (Exception)
            {
                ProgressDialog.HideProgress();
            }
        }

        public Command PostCommand
        {
            get
            {
                // Each command is created on first access and cached, so bindings always get the
                // same instance.
                return _postCommand ?? (_postCommand = new Command(async () => await PostCommandExecute()));
            }
        }

        public Command AttachmentCommand
        {
            get
            {
                // The command parameter is cast with "as", so a parameter that is not a string
                // arrives as null and picks a photo on iOS.
                return _attachmentCommand ?? (_attachmentCommand = new Command(async (obj) => await AttachmentCommandExecute(obj as string)));
            }
        }

        public Command RemoveAttachmentCommand
        {
            get
            {
                return _removeAttachmentCommand ?? (_removeAttachmentCommand = new Command(async () => await RemoveAttachmentCommandExecute()));
            }
        }

        public MediaFile MediaFileSource
        {
            get { return mediaFileSource; }
            set
            {
                mediaFileSource = value;
                OnPropertyChanged("MediaFileSource");
            }
        }




        /// <summary>
        /// Clears every piece of attachment state together. Setting IsAttachment to false also
        /// restores the platform flag, and the next post then sends no Doc and a blank FileName.
        /// </summary>
        private async Task RemoveAttachmentCommandExecute()
        {
            SelectedeImage = string.Empty;
            AttachmentData = string.Empty;
            AttachmentName = string.Empty;
            SelFile = null;
            MediaFileSource = null;
            IsAttachment = false;
            IsAttachmentDownload = false;
        }

        private int _downloadPercent = 0;

        /// <summary>
        /// Shows download progress for the view. Within this class, nothing changes it apart from
        /// the assignments made through the property.
        /// </summary>
        public int DownloadPercent
        {
            get
            {
                return _downloadPercent;
            }
            set
            {
                _downloadPercent = value;
                OnPropertyChanged();
            }
        }

        private bool _isDownloading = false;

        public bool IsDownloading
        {
            get
            {
                return _isDownloading;
            }
            set
            {
                _isDownloading = value;
                OnPropertyChanged();
            }
        }

        private Command _downloadDocumentCommand;

        public Command DownloadDocumentCommand
        {
            get
            {
                return _downloadDocumentCommand ?? (_downloadDocumentCommand = new Command(async () => await DownloadDocumentCommandExecute()));
            }
        }



        /// <summary>
        /// Needs Session.Instance.ViewPostNotice, because the stored document path and file
        /// extension come from it. The view model itself is passed to the platform download
        /// service.
        /// </summary>
        private async Task DownloadDocumentCommandExecute()
        {
            try
            {
                ProgressDialog.ShowProgress("Loading...");

                // IsDownloading is set true before the download, and in this method it is reset to
                // false only when the call throws.
                IsDownloading = true;
                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(Session.Instance.ViewPostNotice.Document, AttachmentName, Session.Instance.ViewPostNotice.FileExtension, this);

                ProgressDialog.HideProgress();
            }
            catch (Exception)
            {
                ProgressDialog.HideProgress();
                IsDownloading = false;
            }
        }
        #endregion
        #region Service Calls
        /// <summary>
        /// Turns the view's string parameter into a picker type. On iOS "Document" opens the file
        /// picker and anything else opens the photo picker, on Android the file picker is always
        /// used, and other platforms do nothing.
        /// </summary>
        private async Task AttachmentCommandExecute(string fileType)
        {
            try
            {
                if (Device.OS == TargetPlatform.iOS)
                {
                    if (fileType == "Document")
                    {
                        await AttachmentCommandExecute(FileType.Document);
                    }
                    else
                    {
                        await AttachmentCommandExecute(FileType.Photo);
                    }
                }
                else if (Device.OS == TargetPlatform.Android)
                {
                    await AttachmentCommandExecute(FileType.Document);
                }
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }

        /// <summary>
        /// The chosen type is stored in the static Session.SelectedFileType before branching. Every
        /// successful branch ends by filling AttachmentData and AttachmentName and setting the
        /// attachment flags.
        /// </summary>
        private async Task AttachmentCommandExecute(FileType fileType)
        {
            try
            {
                Session.SelectedFileType = fileType;

                if (Session.SelectedFileType == FileType.Audio)
                {
                    SelFile = await CrossFilePicker.Current.PickFile();

                    if (SelFile == null)
                    {
                        await Utilities.ShowOkAlertAsync("Null");
                        return;
                    }
                    // FileData.DataArray is encoded directly in this branch, without the file-path
                    // fallback that the document branch has.
                    AttachmentData = Convert.ToBase64String(SelFile.DataArray);
                    AttachmentName = SelFile.FileName;
                    IsAttachment = true;
                    IsAttachmentDownload = true;

                }
                else if (Session.SelectedFileType == FileType.Video)
                {
                    // The video and photo branches check the media plugin's pick support first and
                    // show an alert when picking is unavailable.
                    if (!CrossMedia.Current.IsPickVideoSupported)
                    {
                        await Utilities.ShowOkAlertAsync(":(Permission not granted to videos.");
                        return;
                    }
                    var file = await CrossMedia.Current.PickVideoAsync();

                    if (file == null)
                        return;

                    // The whole video stream is read into a buffer the size of the stream and then
                    // base64-encoded; the file name comes from the picked path.
                    MediaFileSource = file;
                    var stream = file.GetStream();
                    byte[] bytes = new byte[stream.Length];
                    await stream.ReadAsync(bytes, 0, (int)stream.Length);
                    AttachmentData = Convert.ToBase64String(bytes);
                    AttachmentName = Path.GetFileName(file.Path);
                    IsAttachment = true;
                    IsAttachmentDownload = true;

                }
                else if (Session.SelectedFileType == FileType.Document)
                {
                    SelFile = await CrossFilePicker.Current.PickFile();

                    if (SelFile == null)
                    {
                        await Utilities.ShowOkAlertAsync("File not selected.");
                        return;
                    }

                    // The extension check ignores case, so "Report.PDF" passes through DocExt as
                    // ".pdf". A name with no extension gives an empty string, which matches no
                    // list and is rejected.
                    string ext = Path.GetExtension(SelFile.FilePath);
                    if (!DocExt.Contains(ext.ToLower()) && !ImgExt.Contains(ext.ToLower()) && !VideoExt.Contains(ext.ToLower()) && !AudioExt.Contains(ext.ToLower()))
                    {
                        await Utilities.ShowOkAlertAsync("Please select correct file.");
                        return;
                    }

                    // Falls back to reading the bytes from the file path when the picker supplies
                    // no data array.
                    if (SelFile.DataArray == null)
                    {
                        var byteData = File.ReadAllBytes(SelFile.FilePath);
                        AttachmentData = Convert.ToBase64String(byteData);
                    }
                    else
                    {
                        AttachmentData = Convert.ToBase64String(SelFile.DataArray);
                    }

                    AttachmentName = SelFile.FileName;
                    IsAttachment = true;
                    IsAttachmentDownload = true;

                }
                else if (Session.SelectedFileType == FileType.Photo)
                {

                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await Utilities.ShowOkAlertAsync(":( Permission not granted to photos.");
                        return;
                    }
                    // Asks the media plugin for medium-size photos. The file path is also kept in
                    // SelectedeImage.
                    var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium,
                    });

                    if (file == null)
                        return;

                    MediaFileSource = file;

                    SelectedeImage = file.Path;

                    var stream = file.GetStream();
                    byte[] bytes = new byte[stream.Length];

                    await stream.ReadAsync(bytes, 0, (int)stream.Length);
                    AttachmentData = Convert.ToBase64String(bytes);
                    AttachmentName = Path.GetFileName(file.Path);

                    IsAttachment = true;
                    IsAttachmentDownload = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs after every branch, including a successful pick: for a new notice the
                // download flag always ends up false, and it stays true only while an existing
                // notice is being edited.
                if (Session.Instance.ViewPostNotice == null)
                    IsAttachmentDownload = false;
            }
        }
        #endregion
    }

    /// <summary>
    /// Provide cross platform file accessing
    /// </summary>
    public static class CrossFilePicker
    {
        /// <summary>
        /// File accessing implementation
        /// </summary>
        private static IFilePicker Implementation = DependencyService.Get<IFilePicker>();
        /// <summary>
        /// Current platform implementation of the file picker
        /// </summary>
        public static IFilePicker Current
        {
            // The implementation is resolved once, when the class is first used. Each read throws
            // a NotImplementedException when no platform implementation was registered with
            // DependencyService.
            get
            {
                var ret = Implementation;
                if (ret == null)
                {
                    throw NotImplementedInReferenceAssembly();
                }
                return ret;
            }
        }
        /// <summary>
        /// Builds the exception rather than throwing it, so callers write "throw
        /// NotImplementedInReferenceAssembly()".
        /// </summary>
        internal static Exception NotImplementedInReferenceAssembly()
        {
            return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
        }
    }
}
