/*
 * Shows one news item from Session.Instance.SelectedNews as bindable properties for a detail page,
 * with commands for audio playback and for saving attachments. NewsDetailsMethodByid copies the
 * text fields from the selected item and picks one attachment kind from its three FileType values.
 * It then fills the matching media properties, sets IsMediaAvailable and starts a read
 * acknowledgement. The audio commands hand the item's Document to the platform IPlayAudio service
 * and keep IsAudioPlaying in step. The download commands pass a source, a file name, the item's
 * FileExtension and this view model to the IDownloadDocument service.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

using Cydanor.Business;
using System.IO;
using Cydanor.Business.ServiceCenter.Request;

namespace Cydanor
{
    public class LatestNewsDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// Only TitleName is set here; every other property keeps its default until
        /// NewsDetailsMethodByid runs.
        /// </summary>
        public LatestNewsDetailViewModel()
        {
            TitleName = "Latest News";
        }
        private string subject;
        private string description;
        private bool isdesVisible;

        private bool isImageAvailable;
        private bool isImageAvailable1;
        private bool isImageAvailable2;
        private bool _isMediaAvailable;
        private bool isVideoAvailable;
        /// <summary>
        /// Text of the download control; it changes to "View" once any download command's save
        /// completes without throwing.
        /// </summary>
        private string downloadtext = "Download";
        private bool _isAudioAvailable;
        private bool _isDocumentAvailable;

        private string newsdetailsimage;
        private string newsdetailsimage1;
        private string newsdetailsimage2;
        private string newsDetailsVideo;
        private string _newsDetailsAudio;
        private string _documentName;
        private string _documentNames;
        private string _categoryName;
        private string _createdDate;
        /// <summary>
        /// Read once when the view model is created, 30 units narrower than the screen; a screen
        /// width of 360 gives 330.
        /// </summary>
        private double _audioPlayerWidth = App.ScreenWidth - 30;
        /// <summary>
        /// Label of the play/pause control, kept in step by the IsAudioPlaying setter.
        /// </summary>
        private string _audioPlayingString = "Play";
        private string _docIconName;
        private string _fileName1;
        private string _fileName2;
        private string _fileName3;
        private int _downloadPercent;
        private bool _isDownloading;
        private bool _isAudioPlaying;
        private ImageSource videoSource;
        private HtmlWebViewSource _htmlSource;
        /// <summary>
        /// Evaluated once during construction from the item selected at that moment, so
        /// Session.Instance.SelectedNews must already be set when the view model is created, and
        /// later changes to the selection don't update it.
        /// </summary>
        private bool hasExtension = !Helpers.IsEmpty(Path.GetExtension(Session.Instance.SelectedNews.Document));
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
        public bool IsdesVisible
        {
            get { return isdesVisible; }
            set
            {
                isdesVisible = value;
                OnPropertyChanged("IsdesVisible");
            }
        }
        public string DownloadText
        {
            get { return downloadtext; }
            set
            {
                downloadtext = value;
                OnPropertyChanged("DownloadText");
            }
        }

        public bool IsImageAvailable
        {
            get { return isImageAvailable; }
            set
            {
                isImageAvailable = value;
                OnPropertyChanged("IsImageAvailable");
            }
        }
        public bool IsImageAvailable1
        {
            get { return isImageAvailable1; }
            set
            {
                isImageAvailable1 = value;
                OnPropertyChanged("IsImageAvailable1");
            }
        }
        public bool IsImageAvailable2
        {
            get { return isImageAvailable2; }
            set
            {
                isImageAvailable2 = value;
                OnPropertyChanged("IsImageAvailable2");
            }
        }
        public bool IsMediaAvailable
        {
            get { return _isMediaAvailable; }
            set
            {
                _isMediaAvailable = value;
                OnPropertyChanged("IsMediaAvailable");
            }
        }
        public bool IsVideoAvailable
        {
            get { return isVideoAvailable; }
            set
            {
                isVideoAvailable = value;
                OnPropertyChanged("IsVideoAvailable");
            }
        }
        public bool HasExtension
        {
            get { return hasExtension; }
            set
            {
                hasExtension = value;
                OnPropertyChanged("HasExtension");
            }
        }

        public bool IsAudioAvailable
        {
            get { return _isAudioAvailable; }
            set
            {
                _isAudioAvailable = value;
                OnPropertyChanged("IsAudioAvailable");
            }
        }

        public bool IsDocumentAvailable
        {
            get { return _isDocumentAvailable; }
            set
            {
                _isDocumentAvailable = value;
                OnPropertyChanged("IsDocumentAvailable");
            }
        }

        /// <summary>
        /// First of three image slots; each slot goes with IsImageAvailable, IsImageAvailable1 or
        /// IsImageAvailable2, set together in NewsDetailsMethodByid.
        /// </summary>
        public string NewsDetailsImage
        {
            get { return newsdetailsimage; }
            set
            {
                newsdetailsimage = value;
                OnPropertyChanged("NewsDetailsImage");
            }
        }
        public string NewsDetailsImage1
        {
            get { return newsdetailsimage1; }
            set
            {
                newsdetailsimage1 = value;
                OnPropertyChanged("NewsDetailsImage1");
            }
        }
        public string NewsDetailsImage2
        {
            get { return newsdetailsimage2; }
            set
            {
                newsdetailsimage2 = value;
                OnPropertyChanged("NewsDetailsImage2");
            }
        }

        /// <summary>
        /// For kind 4 this holds Document with spaces written as %20; for kind 5 it holds Document
        /// unchanged.
        /// </summary>
        public string NewsDescriptionVideo
        {
            get { return newsDetailsVideo; }
            set
            {
                newsDetailsVideo = value;
                OnPropertyChanged("NewsDescriptionVideo");
            }
        }

        public string NewsDescriptionAudio
        {
            get { return _newsDetailsAudio; }
            set
            {
                _newsDetailsAudio = value;
                OnPropertyChanged("NewsDescriptionAudio");
            }
        }

        /// <summary>
        /// Text after the last '/' of Document; it is set for documents, and for images only when
        /// Document is non-empty. DownloadDocumentCommand and DownloadDocumentCommands use it as
        /// the save name.
        /// </summary>
        public string DocumentName
        {
            get { return _documentName; }
            set
            {
                _documentName = value;
                OnPropertyChanged("DocumentName");
            }
        }
        public string DocumentNames
        {
            get { return _documentNames; }
            set
            {
                _documentNames = value;
                OnPropertyChanged("DocumentNames");
            }
        }

        public string CategoryName
        {
            get { return _categoryName; }
            set
            {
                _categoryName = value;
                OnPropertyChanged("CategoryName");
            }
        }

        public string CreatedDate
        {
            get { return _createdDate; }
            set
            {
                _createdDate = value;
                OnPropertyChanged("CreatedDate");
            }
        }

        public double AudioPlayerWidth
        {
            get { return _audioPlayerWidth; }
            set
            {
                _audioPlayerWidth = value;
                OnPropertyChanged("AudioPlayerWidth");
            }
        }

        public string DocIconName
        {
            get { return _docIconName; }
            set
            {
                _docIconName = value;
                OnPropertyChanged("DocIconName");
            }
        }

        public string FileName1
        {
            get { return _fileName1; }
            set
            {
                _fileName1 = value;
                OnPropertyChanged("FileName1");
            }
        }

        public string FileName2
        {
            get { return _fileName2; }
            set
            {
                _fileName2 = value;
                OnPropertyChanged("FileName2");
            }
        }

        public string FileName3
        {
            get { return _fileName3; }
            set
            {
                _fileName3 = value;
                OnPropertyChanged("FileName3");
            }
        }


        public int DownloadPercent
        {
            get { return _downloadPercent; }
            set
            {
                _downloadPercent = value;
                OnPropertyChanged("DownloadPercent");
            }
        }

        /// <summary>
        /// Set true by every download command before its save, and set back to false here only by a
        /// save that throws.
        /// </summary>
        public bool IsDownloading
        {
            get { return _isDownloading; }
            set
            {
                _isDownloading = value;
                OnPropertyChanged("IsDownloading");
            }
        }

        /// <summary>
        /// Setting this also switches AudioPlayingString between "Pause" (playing) and "Play", so
        /// callers only need to set this flag.
        /// </summary>
        public bool IsAudioPlaying
        {
            get { return _isAudioPlaying; }
            set
            {
                _isAudioPlaying = value;
                OnPropertyChanged("IsAudioPlaying");
                if (IsAudioPlaying)
                {
                    AudioPlayingString = "Pause";
                }
                else
                {
                    AudioPlayingString = "Play";
                }
            }
        }

        public string AudioPlayingString
        {
            get { return _audioPlayingString; }
            set
            {
                _audioPlayingString = value;
                OnPropertyChanged("AudioPlayingString");

            }
        }

        /// <summary>
        /// Set only for kind 4, from the space-encoded video string.
        /// </summary>
        public ImageSource VideoSource
        {
            get { return videoSource; }
            set
            {
                videoSource = value;
                OnPropertyChanged("VideoSource");
            }
        }
        public HtmlWebViewSource HtmlSource
        {
            get { return _htmlSource; }
            set
            {
                _htmlSource = value;
                OnPropertyChanged("HtmlSource");
            }
        }

        /// <summary>
        /// Each command is created on first read and then reused, so every binding gets the same
        /// Command instance.
        /// </summary>
        private Command _playPauseAudioCommand;
        public Command PlayPauseAudioCommand
        {
            get
            {
                return _playPauseAudioCommand ?? (_playPauseAudioCommand = new Command(() => PlayPauseAudioCommandExecute()));
            }
        }
        private Command _stopAudioCommand;
        public Command StopAudioCommand
        {
            get
            {
                return _stopAudioCommand ?? (_stopAudioCommand = new Command(() => StopAudioCommandExecute()));
            }
        }

        private Command _downloadDocumentCommand;
        public Command DownloadDocumentCommand
        {
            get
            {
                // The async lambda runs as a fire-and-forget handler; exceptions from the save are
                // caught inside DownloadDocumentCommandExecute.
                return _downloadDocumentCommand ?? (_downloadDocumentCommand = new Command(async () => await DownloadDocumentCommandExecute()));
            }
        }
        private Command _downloadDocumentCommand1;
        public Command DownloadDocumentCommand1
        {
            get
            {
                return _downloadDocumentCommand1 ?? (_downloadDocumentCommand1 = new Command(async () => await DownloadDocumentCommandExecute1()));
            }
        }

        private Command _downloadDocumentCommand2;
        public Command DownloadDocumentCommand2
        {
            get
            {
                return _downloadDocumentCommand2 ?? (_downloadDocumentCommand2 = new Command(async () => await DownloadDocumentCommandExecute2()));
            }
        }

        private Command _downloadDocumentCommands;
        /// <summary>
        /// Runs the same save as DownloadDocumentCommand: Document under DocumentName.
        /// </summary>
        public Command DownloadDocumentCommands
        {
            get
            {
                return _downloadDocumentCommands ?? (_downloadDocumentCommands = new Command(async () => await DownloadDocumentCommandExecutes()));
            }
        }

        /// <summary>
        /// Returns at once when nothing is selected. The availability flags for images, audio,
        /// video and documents are only ever set to true here, so a second call on the same
        /// instance keeps any flags left from the first.
        /// </summary>
        public void NewsDetailsMethodByid()
        {
            if (Session.Instance.SelectedNews == null)
            {
                return;
            }
            // Subject and Description take the item's Html variants rather than plain text.
            Subject = Session.Instance.SelectedNews.HtmlSubject;
            CategoryName = Session.Instance.SelectedNews.CategoryName;
            CreatedDate = Session.Instance.SelectedNews.CreatedDate;
            IsdesVisible = Session.Instance.SelectedNews.IsDescription;
            FileName1 = Session.Instance.SelectedNews.FileName1;
            FileName2 = Session.Instance.SelectedNews.FileName2;
            FileName3 = Session.Instance.SelectedNews.FileName3;

            Description = Session.Instance.SelectedNews.HtmlDescription;

            // This local named Path hides System.IO.Path for the rest of the method, so
            // Path.Substring and Path.LastIndexOf below work on the Document string.
            string Path = Session.Instance.SelectedNews.Document;
            var fileType = 0;

            // The three FileType values are tested together, kind by kind from 1 to 5, and the
            // first kind held by any of them wins. FileType 3 with FileType1 1 gives 1, so images
            // are shown and the audio is ignored. If none of the three is in 1 to 5, the result is
            // 0.
            if (Session.Instance.SelectedNews.FileType == 1 || Session.Instance.SelectedNews.FileType1 == 1 || Session.Instance.SelectedNews.FileType2 == 1)
            {
                fileType = 1;
            }
            else if (Session.Instance.SelectedNews.FileType == 2 || Session.Instance.SelectedNews.FileType1 == 2 || Session.Instance.SelectedNews.FileType2 == 2)
            {
                fileType = 2;
            }
            else if (Session.Instance.SelectedNews.FileType == 3 || Session.Instance.SelectedNews.FileType1 == 3 || Session.Instance.SelectedNews.FileType2 == 3)
            {
                fileType = 3;
            }
            else if (Session.Instance.SelectedNews.FileType == 4 || Session.Instance.SelectedNews.FileType1 == 4 || Session.Instance.SelectedNews.FileType2 == 4)
            {
                fileType = 4;
            }
            else if (Session.Instance.SelectedNews.FileType == 5 || Session.Instance.SelectedNews.FileType1 == 5 || Session.Instance.SelectedNews.FileType2 == 5)
            {
                fileType = 5;
            }
            else
            {
                fileType = 0;
            }

            // Kind 0 falls to default, leaving every media flag false.
            switch (fileType)
            {
                // Audio plays from Document only; Document1 and Document2 are not read for this
                // kind.
                case 3://Audio File

                    IsAudioAvailable = true;
                    NewsDescriptionAudio = Session.Instance.SelectedNews.Document;
                    break;

                case 2://Document

                    // FileExtension is matched by substring, so "docx" also gets the Word icon; an
                    // extension matching neither leaves DocIconName unchanged.
                    if (Session.Instance.SelectedNews.FileExtension != "")
                    {
                        if (Session.Instance.SelectedNews.FileExtension.Contains("doc"))
                        {
                            DocIconName = "ic_doc.png";
                        }
                        else if (Session.Instance.SelectedNews.FileExtension.Contains("pdf"))
                        {
                            DocIconName = "ic_pdf.png";
                        }
                    }
                    IsDocumentAvailable = true;

                    // Keeps the text after the last '/'. "files/notice.pdf" gives "notice.pdf";
                    // with no '/', LastIndexOf returns -1 and the whole string is kept.
                    DocumentName = Path.Substring(Path.LastIndexOf("/") + 1);

                    break;
                // Images: each slot is shown only when its own Document field is neither null nor
                // empty, so slots fill independently. Document empty with Document1 set shows only
                // the second image.
                case 1:

                    if (Session.Instance.SelectedNews.Document != "" && Session.Instance.SelectedNews.Document != null)
                    {
                        IsImageAvailable = true;
                        NewsDetailsImage = Session.Instance.SelectedNews.Document;
                    }
                    if (Session.Instance.SelectedNews.Document1 != "" && Session.Instance.SelectedNews.Document1 != null)
                    {
                        IsImageAvailable1 = true;
                        NewsDetailsImage1 = Session.Instance.SelectedNews.Document1;
                    }
                    if (Session.Instance.SelectedNews.Document2 != "" && Session.Instance.SelectedNews.Document2 != null)
                    {
                        IsImageAvailable2 = true;
                        NewsDetailsImage2 = Session.Instance.SelectedNews.Document2;
                    }
                    // For images, DocumentName is taken from Document only. The first image's
                    // download command uses it as the file name.
                    if (!string.IsNullOrEmpty(Session.Instance.SelectedNews.Document))
                    {
                        DocumentName = Path.Substring(Path.LastIndexOf("/") + 1);
                    }
                    break;
                case 4://Video

                    IsVideoAvailable = true;
                    // Spaces are encoded before the string is turned into an ImageSource by
                    // ImageSourceConverter, so "clips/my video.mp4" becomes
                    // "clips/my%20video.mp4".
                    NewsDescriptionVideo = Session.Instance.SelectedNews.Document.Replace(" ", "%20");
                    var convertVideo = new ImageSourceConverter();
                    VideoSource = (ImageSource)convertVideo.ConvertFromInvariantString(NewsDescriptionVideo);
                    break;
                // Kind 5 also shows the video area but keeps Document as it is and sets no
                // VideoSource.
                case 5://Video

                    IsVideoAvailable = true;
                    NewsDescriptionVideo = Session.Instance.SelectedNews.Document;
                    break;
                default:
                    break;
            }


            // Only IsImageAvailable, IsVideoAvailable, IsAudioAvailable and IsDocumentAvailable
            // are checked; an item whose only image is in Document1 or Document2 gives false here.
            if (!IsImageAvailable && !IsVideoAvailable && !IsAudioAvailable && !IsDocumentAvailable)
            {
                IsMediaAvailable = false;
            }
            else
            {
                IsMediaAvailable = true;
            }
            // Started without awaiting, so this method returns before the acknowledgement
            // finishes; MarkNewsRead shows and hides the progress dialog itself.
            MarkNewsRead(Session.Instance.SelectedNews);
        }

        /// <summary>
        /// The flag is toggled locally rather than read back from the player. It stays in step only
        /// while every play and pause goes through this command or StopAudioCommand.
        /// </summary>
        public void PlayPauseAudioCommandExecute()
        {
            IsAudioPlaying = !IsAudioPlaying;
            DependencyService.Get<IPlayAudio>().Play_Pause(Session.Instance.SelectedNews.Document);
        }

        /// <summary>
        /// The flag is cleared before Stop is called, so the label returns to "Play" even if Stop
        /// throws.
        /// </summary>
        public void StopAudioCommandExecute()
        {
            IsAudioPlaying = false;
            DependencyService.Get<IPlayAudio>().Stop(true);
        }

        public void ImageComprassCommandExecute()
        {
        }

        /// <summary>
        /// IsDownloading is set true before the save and is cleared in this method only on failure.
        /// DownloadText changes to "View" only when the save does not throw. Errors are logged and
        /// leave the text as "Download".
        /// </summary>
        private async Task DownloadDocumentCommandExecute()
        {
            try
            {
                IsDownloading = true;
                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(Session.Instance.SelectedNews.Document, DocumentName, Session.Instance.SelectedNews.FileExtension, this);
                DownloadText = "View";
            }
            catch (System.Exception error)
            {
                IsDownloading = false;
                Logger.SendErrorLog(error);
            }
        }
        /// <summary>
        /// The other download commands save under DocumentName with SelectedNews.FileExtension;
        /// this one and DownloadDocumentCommandExecute2 save under the file name taken from their
        /// own image.
        /// </summary>
        private async Task DownloadDocumentCommandExecute1()
        {
            try
            {
                // All download commands share IsDownloading and DownloadText, so a save from any
                // one of them changes what every download control shows.
                IsDownloading = true;
                var document1 = Session.Instance.SelectedNews.Document1;
                // The file name is the text after the last '/' of Document1, so "img/b.png" gives
                // "b.png". The extension passed is still the item's FileExtension.
                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(document1, document1.Substring(document1.LastIndexOf("/") + 1), Session.Instance.SelectedNews.FileExtension, this);
                DownloadText = "View";
            }
            catch (System.Exception error)
            {
                IsDownloading = false;
                Logger.SendErrorLog(error);
            }
        }

        private async Task DownloadDocumentCommandExecute2()
        {
            try
            {
                IsDownloading = true;
                var document2 = Session.Instance.SelectedNews.Document2;
                // Same naming as DownloadDocumentCommandExecute1, applied to Document2.
                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(document2, document2.Substring(document2.LastIndexOf("/") + 1), Session.Instance.SelectedNews.FileExtension, this);
                DownloadText = "View";
            }
            catch (System.Exception error)
            {
                IsDownloading = false;
                Logger.SendErrorLog(error);
            }
        }

        private async Task DownloadDocumentCommandExecutes()
        {
            try
            {
                IsDownloading = true;
                // For images, DocumentName is set only when Document is non-empty, so this save
                // name comes from the first slot.
                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(Session.Instance.SelectedNews.Document, DocumentName, Session.Instance.SelectedNews.FileExtension, this);
                DownloadText = "View";
            }
            catch (System.Exception error)
            {
                IsDownloading = false;
                Logger.SendErrorLog(error);
            }
        }
        /// <summary>
        /// Sends a read acknowledgement only when ReadStatus, trimmed and lower-cased, is not
        /// "read", so " Read " counts as read and sends nothing. Unlike the list view model's
        /// MarkNewsRead, it neither updates ReadStatus locally nor navigates.
        /// </summary>
        private async Task MarkNewsRead(object objNews)
        {
            try
            {
                ProgressDialog.ShowProgress("Loading...");
                // Reassigns the same object that NewsDetailsMethodByid passed in. The as cast
                // gives null for any other type, and the ReadStatus access below then throws into
                // the catch.
                Session.Instance.SelectedNews = objNews as LatestNewsDetails;
                if (Session.Instance.SelectedNews.ReadStatus.Trim().ToLower() != "read")
                {
                    var request = new ECircularNoticeDetailRequest()
                    {
                        UserId = Session.Instance.UserId,
                        ENoticeId = Session.Instance.SelectedNews.ENoticeId
                    };
                    var response = await RepositoryInitiator<IUserRepository>.Instance.AcknowledgeLatestNewsDetailsByUser(request);
                    // Only a non-null Data with a non-success Status alerts the user; a null Data
                    // is passed over whatever the status.
                    if (response.Data != null)
                    {
                        if (response.Status != (int)ResponseStatus.Success)
                        {
                            // The dialog is hidden before the alert so it does not cover it;
                            // finally hides it again after the awaited alert.
                            ProgressDialog.HideProgress();

                            await Utilities.ShowOkAlertAsync(response.Message);
                        }
                    }

                }


            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex as Exception);

            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }
    }
}
