/*
 * Downloads remote files on Android in two separate ways. DownloadFile makes a fresh instance
 * whose StartDownload starts an asynchronous WebClient transfer and then blocks on a semaphore
 * until the completion handler releases it or the timeout passes. The SavePictureToDisk overloads
 * store the caller's view model in one of several static slots and await SaveFile, which writes
 * the bytes into an app data subfolder and records the path in the static filePath. The progress
 * and completion handlers read those slots to report the percentage and clear the downloading
 * flag, then reset every slot and open the saved file in an external viewer. The slots, the
 * document name and filePath are static, so all instances and all concurrent downloads share them.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.OS;
using Cydanor.Droid;
using FFImageLoading.Extensions;
using Java.Lang;
using Xamarin.Essentials;
using Xamarin.Forms;
using Environment = System.Environment;
using Exception = System.Exception;



[assembly: Xamarin.Forms.Dependency(typeof(DownloadDocumentDroid))]
namespace Cydanor.Droid
{
    public class DownloadDocumentDroid : IDownloadDocument
    {



        /// <summary>
        /// Raised with the percentage only while no view model slot is set during a SaveFile
        /// download.
        /// </summary>
        public event EventHandler OnDownloadChanged;

        private readonly string _url;
        private readonly string _fullPathWhereToSave;

        /// <summary>
        /// Starts at zero so Wait blocks until the completion handler releases it; StartDownload
        /// disposes it on exit, so each instance can run only one download.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(0);
        /// <summary>
        /// Written by the completion handler and read by StartDownload after the wait.
        /// </summary>
        private bool _result;
        public DownloadDocumentDroid()
        {

        }

        /// <summary>
        /// Used by DownloadFile for each blocking download; an empty or null argument throws
        /// ArgumentNullException.
        /// </summary>
        public DownloadDocumentDroid(string url, string fullPathWhereToSave)
        {

            if (string.IsNullOrEmpty(url)) throw new ArgumentNullException("url");
            if (string.IsNullOrEmpty(fullPathWhereToSave))
                throw new ArgumentNullException("fullPathWhereToSave");

            this._url = url;
            this._fullPathWhereToSave = fullPathWhereToSave;
        }

        /// <summary>
        /// Static, so the name that DownloadFile sets on one instance is seen by the new instance
        /// it creates.
        /// </summary>
        public static string _documentname { get; set; }

        /// <summary>
        /// Each slot holds the view model of the page that started a SavePictureToDisk call; the
        /// handlers below push progress into it and clear it when the download completes.
        /// </summary>
        public static LatestNewsDetailViewModel vm { get; set; }

        public static ECirularsDetailViewModel vmEcircular { get; set; }

        public static NoticeCreateViewModel vmNoticeCreate { get; set; }

        public static SubjectHomeworkViewModel vmsubjectHomework { get; set; }

        public static QuestionBankModel vmQuestionbank { get; set; }

        public static NotesViewModel vmNotes { get; set; }

        public static CommonWebViewModel commonvm { get; set; }

        public static StudentPaymentAdviceViewModel vmPaymentAdvice { get; set; }

        public static StudentReportCardViewModel vmReportCard { get; set; }

        /// <summary>
        /// Set by SaveFile before the transfer and read by the completion handler to open the file.
        /// </summary>
        public static string filePath
        {
            get; set;
        }

        /// <summary>
        /// Blocks the calling thread for up to timeout milliseconds. It returns true only when the
        /// transfer ended without cancellation and the file exists; any exception, such as an
        /// invalid URI, returns false.
        /// </summary>
        public bool StartDownload(int timeout)
        {

            try
            {
                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                string file = Path.Combine(path, path);
                // The file is saved under the personal documents folder, named by the static
                // _documentname.
                string pathfile = Path.Combine(file, _documentname);

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }


                string filePathName = Path.Combine(_fullPathWhereToSave, _documentname);

                using (var client = new WebClient())
                {
                    Uri uri = new Uri(this._url);
                    client.DownloadProgressChanged += WebClientDownloadProgressChanged;
                    client.DownloadFileCompleted += WebClientDownloadCompleted;
                    System.Console.WriteLine(@"Downloading file:");
                    client.DownloadFileAsync(uri, pathfile);
                    // Wait returns false after the timeout without throwing, so the return value
                    // below then depends on whether the handler had run and the file is present.
                    _semaphore.Wait(timeout);
                    return _result && File.Exists(pathfile);
                }



            }
            catch (Exception ex)
            {
                System.Console.WriteLine(@"Was not able to download file!");
                System.Console.Write(ex);
                return false;
            }
            finally
            {
                // Disposal on every exit path, including a timeout while the transfer still runs,
                // is why the completion handler must guard its Release.
                _semaphore.Dispose();
            }
        }

        private void WebClientDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            System.Console.Write("\r     -->    {0}%.", e.ProgressPercentage);

        }

        private void WebClientDownloadCompleted(object sender, AsyncCompletedEventArgs args)
        {
            // Only cancellation sets false here; a transfer that ended with an error is judged by
            // StartDownload's File.Exists check.
            _result = !args.Cancelled;
            if (!_result)
            {
                System.Console.Write(args.Error.ToString());
            }

            System.Console.WriteLine(Environment.NewLine + "Download finished!");
            try
            {
                _semaphore.Release();
            }
            catch (ObjectDisposedException)
            {
                // The waiting call has already timed out and disposed the semaphore.
            }
        }


        /// <summary>
        /// The second argument is used as the file name, not a folder: it goes into the static
        /// _documentname, and the save folder is replaced by the external storage root. For
        /// example, DownloadFile(url, "a.pdf") blocks for at most 10000 ms.
        /// </summary>
        public bool DownloadFile(string url, string fullPathWhereToSave)
        {

            var timeoutInMilliseconds = 10000;

            _documentname = fullPathWhereToSave;
            fullPathWhereToSave = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            // A new instance is needed because StartDownload disposes its own semaphore.
            return new DownloadDocumentDroid(url, fullPathWhereToSave).StartDownload(timeoutInMilliseconds);


        }

        /// <summary>
        /// Derives both the name and the extension from the URL, e.g. ".../files/report.pdf" gives
        /// "report.pdf" and ".pdf". No slot is set here, so progress goes to OnDownloadChanged
        /// unless another slot is still set.
        /// </summary>
        public async Task SavePictureToDisk(string url)
        {


            var filename = Path.GetFileName(url);
            string extension = Path.GetExtension(url);
            await SaveFile(url, filename, extension);



        }

        /// <summary>
        /// The overloads with a view model record it in its slot before the shared save; this one
        /// and the next few use the caller's file name as given.
        /// </summary>
        public async Task SavePictureToDisk(string url, string filename, string extention, ECirularsDetailViewModel viewmodel)
        {

            vmEcircular = viewmodel;

            await SaveFile(url, filename, extention).ConfigureAwait(true);

        }

        public async Task SavePictureToDisk(string url, string filename, string extention, LatestNewsDetailViewModel viewmodel)
        {
            vm = viewmodel;
            await SaveFile(url, filename, extention).ConfigureAwait(true);

        }

        public async Task SavePictureToDisk(string url, string filename, string extention, NoticeCreateViewModel viewmodel)
        {
            vmNoticeCreate = viewmodel;
            await SaveFile(url, filename, extention).ConfigureAwait(true);
        }

        public async Task SavePictureToDisk(string url, string filename, string extention, CommonWebViewModel viewmodel)
        {
            commonvm = viewmodel;
            await SaveFile(url, filename, extention).ConfigureAwait(true);
        }
        public async Task SavePictureToDisk(string url, string filename, string extention, SubjectHomeworkViewModel viewmodel)
        {
            vmsubjectHomework = viewmodel;
            await SaveFile(url, filename, extention).ConfigureAwait(true);
        }

        public async Task SavePictureToDisk(string url, string filename, string extention, QuestionBankModel viewmodel)
        {
            vmQuestionbank = viewmodel;
            // Appends the extension when the name has no dot, e.g. "notes" and "pdf" give
            // "notes.pdf"; a name that already contains a dot is kept as is.
            if(!filename.Contains("."))
            {
                 filename = filename + "." + extention;
            }
            await SaveFile(url, filename, extention);
        }

        public async Task SavePictureToDisk(string url, string filename, string extention, NotesViewModel viewmodel)
        {
            vmNotes = viewmodel;
            if (!filename.Contains("."))
            {
                filename = filename + "." + extention;
            }
            await SaveFile(url, filename, extention);
        }

        public async Task SavePictureToDisk(string url, string filename, string extention, StudentPaymentAdviceViewModel viewmodel)
        {
            vmPaymentAdvice = viewmodel;
            if (!filename.Contains("."))
            {
                filename = filename + "." + extention;
            }
            await SaveFile(url, filename, extention);
        }

        public async Task SavePictureToDisk(string url, string filename, string extention, StudentReportCardViewModel viewmodel)
        {
            vmReportCard = viewmodel;
            if (!filename.Contains("."))
            {
                filename = filename + "." + extention;
            }
            await SaveFile(url, filename, extention);
        }
        /// <summary>
        /// Records the final path in the static filePath before the transfer so that the completion
        /// handler can open it. A failure to create the folder shows an alert but does not stop the
        /// method; a later write failure lands in the catch, which shows the message to the user.
        /// </summary>
        [Obsolete]
        async Task SaveFile(string url, string filename, string extention)
        {
            try
            {
                var directory = new Java.IO.File(Xamarin.Essentials.FileSystem.AppDataDirectory + "/" + "Cydanor");

               
                    if (!directory.Exists())
                    {
                        if (!directory.Mkdirs())
                        {
                            UserDialogs.Instance.Alert("Error!", "failed to create folder... Please contact to admin.", "OK");

                        }
                    }

                    filePath = System.IO.Path.Combine(directory.AbsolutePath, filename);

                    WebClient wc = new WebClient();
                    wc.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                    wc.DownloadDataCompleted += WebClient_DownloadDataCompleted;
                    // Awaiting returns the whole file in memory; the DownloadDataCompleted handler
                    // subscribed above is also raised for this transfer.
                    var bytes = await wc.DownloadDataTaskAsync(url);

                    System.IO.File.WriteAllBytes(filePath, bytes);
                

                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());



                await Utilities.ShowOkAlertAsync(ex.Message);
            }
        }

        /// <summary>
        /// Sends the percentage to the first set slot in this fixed order and to no other; the
        /// event is raised only when every slot is null.
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (vm != null)
            {
                vm.DownloadPercent = e.ProgressPercentage;
            }
            else if (vmEcircular != null)
            {
                vmEcircular.DownloadPercent = e.ProgressPercentage;
            }
            else if (vmNoticeCreate != null)
            {
                vmNoticeCreate.DownloadPercent = e.ProgressPercentage;
            }
            else if (vmQuestionbank != null)
            {
                vmQuestionbank.DownloadPercent = e.ProgressPercentage;
            }
            else if (vmNotes != null)
            {
                vmNotes.DownloadPercent = e.ProgressPercentage;
            }
            else if (vmPaymentAdvice != null)
            {
                vmPaymentAdvice.DownloadPercent = e.ProgressPercentage;
            }
            else if (vmReportCard != null)
            {
                vmReportCard.DownloadPercent = e.ProgressPercentage;
            }
            else if (commonvm != null)
            {
                commonvm.DownloadPercent = e.ProgressPercentage;
            }
            else if(vmsubjectHomework != null)
            {
                vmsubjectHomework.DownloadPercent = e.ProgressPercentage;
            }
            else
            {
                OnDownloadChanged?.Invoke(this, new DownloadProgressEventArgs(e.ProgressPercentage));
            }
        }

        /// <summary>
        /// Clears the downloading flag on every set slot, not just the first, and resets all slots
        /// so the next download starts with none set. It then opens the file.
        /// </summary>
        public async void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            // The event can fire before SaveFile has written the bytes; the half-second wait gives
            // that write time, since OpenFile does nothing when the file is missing.
            await Task.Delay(500);
            if (vm != null)
            {
                vm.IsDownloading = false;
            }

            if (vmEcircular != null)
            {
                vmEcircular.IsDownloading = false;
            }


            if (vmNoticeCreate != null)
            {
                vmNoticeCreate.IsDownloading = false;
            }


            if (vmQuestionbank != null)
            {
                vmQuestionbank.IsDownloading = false;
            }



            if (commonvm != null)
            {
                commonvm.IsDownloading = false;
            }

            if (vmNotes != null)
            {
                vmNotes.IsDownloading = false;
            }

            if (vmPaymentAdvice != null)
            {
                vmPaymentAdvice.IsDownloading = false;
            }

            if (vmReportCard != null)
            {
                vmReportCard.IsDownloading = false;
            }
            if (vmsubjectHomework != null)
            {
                vmsubjectHomework.IsDownloading = false;
            }
            vm = null;
            vmEcircular = null;
            vmNoticeCreate = null;
            vmQuestionbank = null;
            vmNotes = null;
            vmPaymentAdvice = null;
            vmReportCard = null;
            commonvm = null;
            vmsubjectHomework = null;
            OpenFile(filePath);



        }

        /// <summary>
        /// Opens a saved file in another app: it picks a MIME type from the extension and sends a
        /// view intent with a content URI. It returns quietly when the file is missing, and an
        /// exception is caught here and not rethrown.
        /// </summary>
        public void OpenFile(string filePath)
        {
            try
            {

                if (!System.IO.File.Exists(filePath))
                {
                    return;
                }

                var data = System.IO.File.ReadAllBytes(filePath);
                string state = Android.OS.Environment.ExternalStorageState;

                string mime = "";
                var extension = System.IO.Path.GetExtension(filePath);

                switch (extension.ToLower())
                {
                    case ".doc":
                    case ".docx":
                        mime = "application/msword";
                        break;
                    case ".pdf":
                        mime = "application/pdf";
                        break;
                    case ".xls":
                    case ".xlsx":
                        mime = "application/vnd.ms-excel";
                        break;
                    case ".jpg":
                    case ".jpeg":
                    case ".png":
                        mime = "image/jpeg";
                        break;
                    default:
                        mime = "*/*";
                        break;
                }

                Java.IO.File file = new Java.IO.File(filePath);
                file.SetReadable(true);


                // Newer Android versions reject raw file paths in intents, so a FileProvider
                // content URI is needed; the authority string must match the provider declared in
                // the app manifest.
                var path = Android.Support.V4.Content.FileProvider.GetUriForFile(Xamarin.Forms.Forms.Context.ApplicationContext,
                                                                                 "com.cydanor.andriod.fileprovider",
                                                                                 file);

                Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                intent.SetDataAndType(path, mime);
                // Lets the receiving app read the content URI without holding storage permission.
                intent.AddFlags(Android.Content.ActivityFlags.GrantReadUriPermission);
                // Keeps the viewer activity out of the back stack once the user leaves it.
                intent.AddFlags(Android.Content.ActivityFlags.NoHistory);
                Xamarin.Forms.Forms.Context.StartActivity(intent);

            }
            catch (Exception ex)
            {
                var t = ex.Message;
            }
        }
    }
}
