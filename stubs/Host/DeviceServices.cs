// Stand-ins for the device services the Android head registers (Droid folder): preferences,
// screen, downloads, audio, share, file picker and closing the app, written for this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Cydanor.Business;
using Xamarin.Forms;

namespace Cydanor.Host
{
    /// <summary>Preferences kept in a JSON file: setting CYDANOR_PREFS, default under the temp folder.</summary>
    public class UserPreferences : IUserPreferences
    {
        public static string FilePath => Environment.GetEnvironmentVariable("CYDANOR_PREFS") ?? Path.Combine(Path.GetTempPath(), "cydanor-prefs.json");

        Dictionary<string, string> Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        // One reader or writer at a time, as Android's preferences are safe to use from any thread.
        static readonly object Gate = new object();

        public string GetString(string key) { lock (Gate) return Read().TryGetValue(key, out var value) ? value : null; }

        public void SetString(string key, string value)
        {
            lock (Gate)
            {
                var values = Read();
                values[key] = value;
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }
    }

    public class AppInfo : IAppInfo
    {
        public double GetScreenWidth() => 360;
        public double GetScreenHeight() => 640;
        public string GetUniqueDeviceId() => Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;
    }

    public class AppCloser : ICloseApp
    {
        public void CloseApp() => Shell.Current.Quit("app closed");
    }

    /// <summary>
    /// Downloads into a folder under the temp folder, reports the percent to the calling view
    /// model (DownloadPercent, then IsDownloading false) and opens the file.
    /// </summary>
    public class DownloadDocument : IDownloadDocument
    {
        public event EventHandler OnDownloadChanged;

        public Task SavePictureToDisk(string url) => SaveFile(url, Path.GetFileName(url), null);
        public Task SavePictureToDisk(string url, string filename, string extention, ECirularsDetailViewModel viewmodel) => SaveFile(url, filename, extention, viewmodel);
        public Task SavePictureToDisk(string url, string filename, string extention, LatestNewsDetailViewModel viewmodel) => SaveFile(url, filename, extention, viewmodel);
        public Task SavePictureToDisk(string url, string filename, string extention, NoticeCreateViewModel viewmodel) => SaveFile(url, filename, extention, viewmodel);
        public Task SavePictureToDisk(string url, string filename, string extention, CommonWebViewModel viewmodel) => SaveFile(url, filename, extention, viewmodel);
        public Task SavePictureToDisk(string url, string filename, string extention, SubjectHomeworkViewModel viewmodel) => SaveFile(url, filename, extention, viewmodel);
        public Task SavePictureToDisk(string url, string filename, string extention, QuestionBankModel viewmodel) => SaveFile(url, filename, extention, viewmodel);
        public Task SavePictureToDisk(string url, string filename, string extention, NotesViewModel viewmodel) => SaveFile(url, filename, extention, viewmodel);
        public Task SavePictureToDisk(string url, string filename, string extention, StudentPaymentAdviceViewModel viewmodel) => SaveFile(url, filename, extention, viewmodel);
        public Task SavePictureToDisk(string url, string filename, string extention, StudentReportCardViewModel viewmodel) => SaveFile(url, filename, extention, viewmodel);

        async Task SaveFile(string url, string filename, string extention, object viewmodel = null)
        {
            // Counted as work in progress, so the shell prints the page once the file is opened.
            Shell.Current.Loop.OperationStarted();
            try
            {
                if (extention != null && !filename.Contains("."))
                    filename = filename + "." + extention.TrimStart('.');
                var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cydanor-downloads")).FullName;
                var filePath = Path.Combine(folder, Path.GetFileName(filename));
                var bytes = await new HttpClient().GetByteArrayAsync(url);
                File.WriteAllBytes(filePath, bytes);
                Progress(viewmodel, 100);
                await Task.Delay(500);
                viewmodel?.GetType().GetProperty("IsDownloading")?.SetValue(viewmodel, false);
                // Nothing opens the file in this stub. It only prints a line with the saved path.
                Shell.Current.Say("opened " + filePath);
            }
            catch (Exception ex)
            {
                await Utilities.ShowOkAlertAsync(ex.Message);
            }
            finally
            {
                Shell.Current.Loop.OperationCompleted();
            }
        }

        void Progress(object viewmodel, int percent)
        {
            if (viewmodel == null)
                OnDownloadChanged?.Invoke(this, new DownloadProgressEventArgs(percent));
            else
                viewmodel.GetType().GetProperty("DownloadPercent")?.SetValue(viewmodel, percent);
        }
    }

    public class PlayAudio : IPlayAudio
    {
        int clicks;

        /// <summary>
        /// No audio plays in this stub. Each call only prints a line and always returns true; it
        /// alternates between playing and paused by the calls counted since the last Stop.
        /// </summary>
        public bool Play_Pause(string url)
        {
            Shell.Current.Say((clicks++ % 2 == 0 ? "playing " : "paused ") + url);
            return true;
        }

        public bool Stop(bool val)
        {
            if (clicks > 0) Shell.Current.Say("stopped audio");
            clicks = 0;
            return true;
        }
    }

    public class ShareSheet : IShare
    {
        /// <summary>
        /// No share sheet opens in this stub. It only prints the subject, the message and, for a
        /// UriImageSource, its address.
        /// </summary>
        public void Share(string subject, string message, ImageSource image) =>
            Shell.Current.Say("shared \"" + subject + "\": " + message + " " + (image as UriImageSource)?.Uri);
    }

    /// <summary>Returns the file the shell's `file PATH` command named, or null as when the user cancels.</summary>
    public class FilePicker : IFilePicker
    {
        public Task<FileData> PickFile()
        {
            var path = Plugin.Media.CrossMedia.PickedFile;
            return Task.FromResult(path == null ? null : new FileData(path, Path.GetFileName(path), () => File.OpenRead(path)) { DataArray = File.ReadAllBytes(path) });
        }
    }
}
