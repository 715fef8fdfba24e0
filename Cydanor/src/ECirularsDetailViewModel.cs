/*
 * Copies the circular chosen in Session.Instance.SelectedECircular into bindable properties when
 * constructed, then offers two commands that use those values. EcirculerDetailsById runs in the
 * constructor and fills ENoticeId, IsChecked, IsButtonEnable and DocumentName, which both commands
 * depend on. The acknowledge command checks IsChecked and the network, then sends the user id and
 * ENoticeId to the repository and locks the checkbox state on success. The download command passes
 * the document path, DocumentName and its extension to the platform IDownloadDocument service
 * along with this view model. Both commands show nothing but alerts on failure and keep the rest
 * of the state unchanged.
 */
using Cydanor.Business;
using FactoryLib;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Cydanor.Business.ServiceCenter.Request;

namespace Cydanor
{
    /// <summary>
    /// Detail view for Session.Instance.SelectedECircular, which must be set before this is
    /// constructed.
    /// </summary>
    public class ECirularsDetailViewModel : ViewModelBase
    {
        #region ATTIBUTES

        /// <summary>
        /// Nothing in this class writes it, so it stays at 0 unless it is set from outside through
        /// the public setter.
        /// </summary>
        private int _downloadPercent;
        /// <summary>
        /// Button caption; it starts as "Download" and becomes "View" only after a save finishes
        /// without throwing.
        /// </summary>
        string downloadtext = "Download";
        #endregion

        #region PROPERTIES
        public int DownloadPercent
        {
            get { return _downloadPercent; }
            set
            {
                _downloadPercent = value;
                OnPropertyChanged(nameof(DownloadPercent));
            }
        }

        public string DownloadText
        {
            get { return downloadtext; }
            set
            {
                downloadtext = value;
                OnPropertyChanged(nameof(DownloadText));
            }
        }

        private string subject;
        public string Subject
        {
            get => subject;
            set
            {
                subject = value;
                OnPropertyChanged(nameof(Subject));
            }
        }

        private string categoryname;
        public string CategoryName
        {
            get => categoryname;
            set
            {
                categoryname = value;
                OnPropertyChanged(nameof(CategoryName));
            }
        }

        private string description;
        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        private string ecirculerDate;
        public string ECirculerDate
        {
            get => ecirculerDate;
            set
            {
                ecirculerDate = value;
                OnPropertyChanged(nameof(ECirculerDate));
            }
        }

        /// <summary>
        /// Copied from the selected circular and sent with the acknowledge request, so the server
        /// knows which notice the user saw.
        /// </summary>
        private long _eNoticeId;
        public long ENoticeId
        {
            get => _eNoticeId;
            set
            {
                _eNoticeId = value;
                OnPropertyChanged(nameof(ENoticeId));
            }
        }
        /// <summary>
        /// Bound to the seen checkbox and also acts as the gate for AcknowledgeCommandExecute,
        /// which refuses to send while it is false.
        /// </summary>
        private bool _isChecked;
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// Set to the opposite of IsChecked on load and turned false after a successful
        /// acknowledgement; it is never turned back on in this class.
        /// </summary>
        private bool _isButtonEnable;
        public bool IsButtonEnable
        {
            get
            {
                return _isButtonEnable;
            }
            set
            {
                _isButtonEnable = value;
                OnPropertyChanged(nameof(IsButtonEnable));
            }
        }

        private string _docIconName;
        public string DocIconName
        {
            get => _docIconName;
            set
            {
                _docIconName = value;
                OnPropertyChanged(nameof(DocIconName));
            }
        }

        /// <summary>
        /// True only when the circular has a non-blank Document, whatever its file type.
        /// </summary>
        bool _isDocumentAvailable;
        public bool IsDocumentAvailable
        {
            get
            {
                return _isDocumentAvailable;
            }
            set
            {
                _isDocumentAvailable = value;
                OnPropertyChanged(nameof(IsDocumentAvailable));
            }
        }


        private string _documentName;
        public string DocumentName
        {
            get => _documentName;
            set
            {
                _documentName = value;
                OnPropertyChanged(nameof(DocumentName));
            }
        }

        
        /// <summary>
        /// Set to true when a download starts and back to false only when the download throws.
        /// </summary>
        private bool _isDownloading;
        public bool IsDownloading
        {
            get => _isDownloading;
            set
            {
                _isDownloading = value;
                OnPropertyChanged(nameof(IsDownloading));
            }
        }

        /// <summary>
        /// Copied from IsDescription on the selected circular, not worked out from whether
        /// Description has text.
        /// </summary>
        private bool isdesVisible;
        public bool IsdesVisible
        {
            get
            {
                return isdesVisible;
            }
            set
            {
                isdesVisible = value;
                OnPropertyChanged(nameof(IsdesVisible));
            }
        }
        #endregion

        #region COMMANDS

        Command _acknowledgeCommand;
        public Command AcknowledgeCommand
        {
            // Built on first read and cached, so every binding shares one Command instance.
            get => _acknowledgeCommand ??
                (_acknowledgeCommand = new Command(async () => { await AcknowledgeCommandExecute(); }));
        }

        Command _downloadDocumentCommand;
        public Command DownloadDocumentCommand
        {
            get => _downloadDocumentCommand ??
                (_downloadDocumentCommand = new Command(async () => { await DownloadDocumentCommandExecute(); }));
        }

        #endregion

        #region CONSTRUCTOR

        public ECirularsDetailViewModel()
        {
            TitleName = "E-Circulars";

            // Reads the chosen circular from the session and fills the fields synchronously.
            EcirculerDetailsById();
        }

        #endregion

        #region METHODS
        private void EcirculerDetailsById()
        {
            // Every field is read through Session.Instance.SelectedECircular, so a null selection
            // throws a NullReferenceException here, inside the constructor.
            Subject = Session.Instance.SelectedECircular.HtmlSubject;
            Description = Session.Instance.SelectedECircular.HtmlDescription;
            ECirculerDate = Session.Instance.SelectedECircular.StartDate;
            IsdesVisible = Session.Instance.SelectedECircular.IsDescription;
            CategoryName = Session.Instance.SelectedECircular.CategoryName;
            ENoticeId = Session.Instance.SelectedECircular.ENoticeId;
            if (!string.IsNullOrWhiteSpace(Session.Instance.SelectedECircular.ReadStatus))
            {
                // Only a ReadStatus of "read" (any case, spaces trimmed) counts as acknowledged;
                // null, blank or any other value leaves it unchecked.
                if (Session.Instance.SelectedECircular.ReadStatus.Trim().ToLower() == "read")
                {
                    IsChecked = true;
                }
                else
                    IsChecked = false;
            }
            else
                IsChecked = false;
            // An already acknowledged circular cannot be acknowledged again, so the button is
            // disabled.
            if (IsChecked)
                IsButtonEnable = false;
            else
                IsButtonEnable = true;

            // A blank or whitespace Document takes the else branch and counts as no attachment.
            if (!string.IsNullOrWhiteSpace(Session.Instance.SelectedECircular.Document))
            {
                // Keeps the text after the last '/', e.g. "files/notice.pdf" becomes "notice.pdf";
                // with no '/' the whole string is kept.
                DocumentName = Session.Instance.SelectedECircular.Document.Substring(Session.Instance.SelectedECircular.Document.LastIndexOf("/") + 1);

                // The extension is taken from the file name, but the pdf test looks at the whole
                // Document string; other types leave DocIconName unchanged.
                if (DocumentName.Substring(DocumentName.LastIndexOf('.') + 1).Contains("doc"))
                    DocIconName = "ic_doc.png";
                else if (Session.Instance.SelectedECircular.Document.Contains("pdf"))
                {
                    DocIconName = "ic_pdf.png";
                }
                // Set even when no icon was chosen, e.g. "notice.txt" makes the document available
                // with DocIconName left unset.
                IsDocumentAvailable = true;
            }
            else
            {
                // An empty name keeps DocumentName non-null: "".LastIndexOf('.') is -1, so the
                // Substring in DownloadDocumentCommandExecute starts at 0 and yields "" instead of
                // throwing.
                DocumentName = "";
                IsDocumentAvailable = false;
            }
        }

        private async Task AcknowledgeCommandExecute()
        {
            try
            {
                // IsChecked must be true before acknowledging; an acknowledged circular also has
                // the button disabled.
                if (!IsChecked)
                {
                    await Utilities.ShowOkAlertAsync("Please check seen status.");
                    return;
                }
                // Checked after the checkbox test, so an unchecked box is reported even when
                // offline.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }
                ProgressDialog.ShowProgress("Loading...");
                // Same request type as the list load, but with ENoticeId filled so only this
                // notice is acknowledged.
                ECircularNoticeDetailRequest objeCircular = new ECircularNoticeDetailRequest { UserId = Session.Instance.UserId, ENoticeId=ENoticeId };
                var response = await RepositoryInitiator<IUserRepository>.Instance.AcknowledgeECircularDetailsByUser(objeCircular);
                // When Data is null the dialog closes with no alert, and IsChecked and
                // IsButtonEnable keep their current values.
                if (response.Data != null)
                {
                    if (response.Status == (int)ResponseStatus.Success)
                    {
                        // After success the state matches a circular loaded with ReadStatus
                        // "read".
                        IsChecked = true;
                        IsButtonEnable = false;
                        // Not awaited, so the finally block can close the dialog while the alert
                        // shows.
                        Utilities.ShowOkAlertAsync("E-Circular has been acknowledged");

                    }
                    else
                    {
                        // Hidden before the alert so the dialog does not sit over the message; the
                        // finally block hides it again.
                        ProgressDialog.HideProgress();
                        await Utilities.ShowOkAlertAsync(response.Message);
                    }
                }
                else
                    ProgressDialog.HideProgress();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Covers the success path, which never hides the dialog itself, and any exception
                // swallowed by the empty catch.
                ProgressDialog.HideProgress();
            }
        }
       
        /// <summary>
        /// DocumentName is filled in by EcirculerDetailsById; the extension passed is everything
        /// after the last '.'.
        /// </summary>
        private async Task DownloadDocumentCommandExecute()
        {
            try
            {
                // The extension is everything after the last '.', e.g. "report.v2.docx" gives
                // "docx"; with no '.' the whole name is passed as the extension.
                IsDownloading = true;
                // Passes this view model along, likely so DownloadPercent can be updated.
                await DependencyService.Get<IDownloadDocument>().SavePictureToDisk(Session.Instance.SelectedECircular.Document, DocumentName, DocumentName.Substring(DocumentName.LastIndexOf('.') + 1), this);
                // Reached only if the save finishes without throwing; IsDownloading is never reset
                // here.
                DownloadText = "View";
            }
            catch (Exception)
            {
                // Clears the downloading state so the user can try again; DownloadText stays as it
                // was.
                IsDownloading = false;
                await Utilities.ShowOkAlertAsync("Unable to download the document. Please try again.");
            }
        }
        #endregion
    }
}
