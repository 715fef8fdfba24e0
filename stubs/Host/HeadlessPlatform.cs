// Stand-in for Android and the Xamarin.Forms renderers: what Forms.Init and the platform would
// give the shared code, run headless on one thread with a queue as its main loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Cydanor.Host
{
    /// <summary>
    /// The main loop: a queue that await continuations, BeginInvokeOnMainThread and timers run on.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly List<(DateTime due, TimeSpan interval, Func<bool> tick)> timers = new List<(DateTime, TimeSpan, Func<bool>)>();
        int operations;
        public Thread Thread { get; private set; }

        /// <summary>Time the timers see; Advance moves it on without waiting.</summary>
        public TimeSpan Offset { get; private set; }
        public DateTime Now => DateTime.UtcNow + Offset;

        /// <summary>True while nothing can go on until the user answers (an alert, say).</summary>
        public Func<bool> Waiting { get; set; } = () => false;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread) d(state);
            else
            {
                using (var done = new ManualResetEventSlim())
                {
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }
        }

        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        /// <summary>Forgets the work of an app that is gone: its queue, its timers, its unfinished operations.</summary>
        public void Reset()
        {
            while (queue.TryTake(out _)) { }
            timers.Clear();
            operations = 0;
        }

        public void StartTimer(TimeSpan interval, Func<bool> tick) => Post(_ => timers.Add((Now + interval, interval, tick)), null);

        public void Advance(TimeSpan time)
        {
            Offset += time;
            // The timers catch up with the time that passed, tick by tick.
            Post(_ => { while (RunDueTimers()) { } }, null);
            RunUntilIdle();
        }

        /// <summary>
        /// Runs queued work and due timers until the app waits for nothing but the user, or for
        /// at most the given time.
        /// </summary>
        public void RunUntilIdle(int maxMilliseconds = 15000)
        {
            Thread = Thread.CurrentThread;
            var caller = Current;
            SetSynchronizationContext(this);
            var deadline = DateTime.UtcNow.AddMilliseconds(maxMilliseconds);
            var quiet = 0;
            try
            {
                Pump(deadline, ref quiet);
            }
            finally
            {
                SetSynchronizationContext(caller);
            }
        }

        void Pump(DateTime deadline, ref int quiet)
        {
            while (DateTime.UtcNow < deadline)
            {
                RunDueTimers();
                if (queue.TryTake(out var item, 10))
                {
                    item.Item1(item.Item2);
                    quiet = 0;
                    continue;
                }
                if (Volatile.Read(ref operations) > 0 && !Waiting())
                    continue;
                if (++quiet >= 10)
                    break;
            }
        }

        bool RunDueTimers()
        {
            var ticked = false;
            for (int i = 0; i < timers.Count; i++)
            {
                var (due, interval, tick) = timers[i];
                if (due > Now) continue;
                ticked = true;
                if (tick()) timers[i] = (due + interval, interval, tick);
                else timers.RemoveAt(i--);
            }
            return ticked;
        }
    }

    /// <summary>
    /// Device.PlatformServices for this machine: Android's names, the main loop, and a line for
    /// every address the app would open.
    /// </summary>
    public class HeadlessPlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        readonly MainLoop loop;
        readonly Action<string> say;

        public HeadlessPlatformServices(MainLoop loop, Action<string> say)
        {
            this.loop = loop;
            this.say = say;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);
        public Ticker CreateTicker() => throw new NotSupportedException("Animations are not run here.");
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 22, NamedSize.Title => 24, NamedSize.Header => 14,
            NamedSize.Subtitle => 16, NamedSize.Caption => 12, NamedSize.Body => 16, _ => 14
        };
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new Store();
        public void OpenUriAction(Uri uri) => say("opened " + uri);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);
        public void QuitApplication() => say("quit");
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        /// <summary>The image cache, in a folder under the temp folder.</summary>
        class Store : IIsolatedStorageFile
        {
            static string FullPath(string path) => Path.Combine(Path.GetTempPath(), "cydanor-store", path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(FullPath(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(FullPath(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(FullPath(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(FullPath(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(FullPath(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(FullPath(path), mode, access, share));
        }

        class DeviceInfo : Xamarin.Forms.Internals.DeviceInfo
        {
            public override Size PixelScreenSize => new Size(360, 640);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 1;
        }

        /// <summary>What MainActivity's Forms.Init does: the platform, the idiom, the system resources.</summary>
        public void Init()
        {
            Device.PlatformServices = this;
            Device.Info = new DeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
        }
    }
}
