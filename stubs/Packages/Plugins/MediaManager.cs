// Stand-in for Plugin.MediaManager (not served by NuGet here): nothing plays here, so
// PlayingChanged is never raised and Stop/Pause do nothing.
using System.Threading.Tasks;
using Plugin.MediaManager.Abstractions;
using Plugin.MediaManager.Abstractions.Events;

namespace Plugin.MediaManager
{
    public static class CrossMediaManager
    {
        public static IMediaManager Current { get; } = new MediaManagerImplementation();

        private sealed class MediaManagerImplementation : IMediaManager
        {
            public event PlayingChangedEventHandler PlayingChanged
            {
                // Handlers given to add are dropped, not stored; the library keeps them and calls
                // them as playback progresses.
                add { }
                remove { }
            }

            public IPlaybackController PlaybackController { get; } = new PlaybackControllerImplementation();
        }

        private sealed class PlaybackControllerImplementation : IPlaybackController
        {
            public Task Stop()
            {
                return Task.CompletedTask;
            }

            public Task Pause()
            {
                return Task.CompletedTask;
            }
        }
    }
}

namespace Plugin.MediaManager.Abstractions
{
    public interface IMediaManager
    {
        event PlayingChangedEventHandler PlayingChanged;
        IPlaybackController PlaybackController { get; }
    }

    public interface IPlaybackController
    {
        Task Stop();
        Task Pause();
    }
}

namespace Plugin.MediaManager.Abstractions.EventArguments
{
    public class PlayingChangedEventArgs : System.EventArgs
    {
        public PlayingChangedEventArgs(double progress)
        {
            Progress = progress;
        }

        public double Progress { get; }
    }
}

namespace Plugin.MediaManager.Abstractions.Events
{
    public delegate void PlayingChangedEventHandler(object sender, EventArguments.PlayingChangedEventArgs e);
}
