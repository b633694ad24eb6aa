// Stand-in for the phone platform: what Xamarin.Forms asks of its platform (the part Forms.Init
// sets up on a phone).
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Zalvidex.Host
{
    /// <summary>
    /// A light-themed Android phone. One for the process, as Device.PlatformServices is: each
    /// phone hands it its main thread.
    /// </summary>
    internal sealed class HostPlatformServices : IPlatformServices
    {
        public static readonly HostPlatformServices Instance = new HostPlatformServices();

        public MainThread MainThread { get; private set; }

        public bool IsInvokeRequired => MainThread?.IsCurrent != true;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Sets what Forms.Init sets on a phone; runs again for each new phone.
        /// </summary>
        public static void Install(MainThread mainThread)
        {
            Instance.MainThread = mainThread;
            Device.PlatformServices = Instance;
            Device.Info = new HostDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(Array.Empty<string>());
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new HostSystemResources());
        }

        public void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);

        public Ticker CreateTicker() => new HostTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Caption: return 12;
                case NamedSize.Small: return 14;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 96;
                default: return 16;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult(Stream.Null);

        public IIsolatedStorageFile GetUserStoreForApplication() => new HostStorage();

        public void OpenUriAction(Uri uri) => Console.WriteLine($"[browser] {uri}");

        public void QuitApplication() => Console.WriteLine("[app] quit");

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

        /// <summary>
        /// Runs the callback on the main thread after each interval while it returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var mainThread = MainThread;
            Timer timer = null;
            timer = new Timer(_ => mainThread.Post(() => timer.Change(callback() ? interval : Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan)));
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }
    }

    /// <summary>
    /// The animation clock: while animations run, signals every 16 ms on the main thread.
    /// </summary>
    internal sealed class HostTicker : Ticker
    {
        private Timer _timer;

        protected override void EnableTimer()
        {
            _timer = new Timer(_ => HostPlatformServices.Instance.MainThread?.Post(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>
    /// A 360 x 780 screen at 3x.
    /// </summary>
    internal sealed class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(360, 780);

        public override double ScalingFactor => 3;
    }

    internal sealed class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// The image cache's store: always empty; what is written is dropped.
    /// </summary>
    internal sealed class HostStorage : IIsolatedStorageFile
    {
        public Task CreateDirectoryAsync(string path) => Task.CompletedTask;

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(false);

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(false);

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(DateTimeOffset.MinValue);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new MemoryStream());

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new MemoryStream());
    }
}
