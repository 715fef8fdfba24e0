/*
 * Opens the Android share sheet with a message and an image. The image is downloaded from the
 * session's image path and written as a PNG into the public Downloads directory. The receiving app
 * reaches it through a FileProvider content URI with read permission. The progress dialog is
 * hidden whether sharing starts or an exception is thrown.
 */
using System;
using System.IO;
using System.Net;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Xamarin.Forms;

[assembly: Dependency(typeof(Cydanor.Droid.IShareService))]
namespace Cydanor.Droid
{
    public class IShareService : Activity, IShare
    {
        public async void Share(string subject, string message, ImageSource imag)
        {
            try
            {
                Intent sharingIntent = new Intent(Android.Content.Intent.ActionSend);
                sharingIntent.PutExtra(Intent.ExtraText, message);
                sharingIntent.SetType("image/png");
                Bitmap bitmap = GetImageBitmapFromUrl(Business.Session.Instance.imagepath);

                // The Downloads name plus the separator and file name resolve to logo.png inside
                // Downloads, so every share reuses that same path.
                Java.IO.File file = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads + Java.IO.File.Separator + "logo.png");
                using (FileStream outputFile = new FileStream(file.AbsolutePath, FileMode.OpenOrCreate))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, outputFile);
                }
                // GetUriForFile throws if no provider registered under this authority covers the
                // file's location.
                sharingIntent.PutExtra(Intent.ExtraStream, Android.Support.V4.Content.FileProvider.GetUriForFile(Forms.Context.ApplicationContext, "com.cydanor.andriod.fileprovider", file));
                // Gives the app chosen in the share sheet temporary read access to the content
                // URI.
                sharingIntent.AddFlags(ActivityFlags.GrantReadUriPermission);

                var msg = Intent.CreateChooser(sharingIntent, "Share Image");  //Share sheet
                Forms.Context.StartActivity(msg);
                ProgressDialog.HideProgress();


            }
            catch (Exception ex)
            {
                ProgressDialog.HideProgress();
            }
        }
    

    private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                // DownloadData blocks until the whole image has arrived; empty data leaves the
                // result null.
                var imageBytes = webClient.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }

            return imageBitmap;
        }
    }
}
