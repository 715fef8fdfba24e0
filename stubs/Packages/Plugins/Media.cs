// Stand-in for Plugin.Media (not served by NuGet here): there is no gallery here, so the picked
// file is the static setting CrossMedia.PickedFile (a path; the host's "file PATH" command sets
// it). Null means the user cancelled, and the pick returns null.
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        /// <summary>Setting: path of the file the next pick returns, or null for a cancelled pick.</summary>
        public static string PickedFile { get; set; }

        public static IMedia Current { get; } = new MediaImplementation();

        private sealed class MediaImplementation : IMedia
        {
            public bool IsPickPhotoSupported => true;
            public bool IsPickVideoSupported => true;

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Pick();

            public Task<MediaFile> PickVideoAsync() => Pick();

            private static Task<MediaFile> Pick()
            {
                return Task.FromResult(PickedFile == null ? null : new MediaFile(PickedFile));
            }
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }
        bool IsPickVideoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> PickVideoAsync();
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>Opens the file for reading; the caller closes the stream.</summary>
        public Stream GetStream() => File.OpenRead(Path);
    }

    public class PickMediaOptions
    {
        /// <summary>Kept only: the picked file is returned as it is.</summary>
        public PhotoSize PhotoSize { get; set; }
    }

    public enum PhotoSize
    {
        Medium
    }
}
