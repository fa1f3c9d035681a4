// STAND-IN for the phone platform (no Xamarin.Forms platform runs on this machine): the services
// Xamarin.Forms asks the platform for, a main thread that runs posted work, and a timer-driven
// animation ticker. Sizes are rough text metrics, not a renderer's.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PlatformHost
{
    public class Platform : SynchronizationContext, IPlatformServices
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private Thread _mainThread;
        private int _operations;

        /// <summary>Links the app asked the platform to open.</summary>
        public event Action<Uri> UriOpened;

        private static Platform _installed;

        /// <summary>Makes the calling thread the main thread and installs the platform services.</summary>
        public static Platform Install()
        {
            if (_installed == null)
            {
                _installed = new Platform();
                Device.PlatformServices = _installed;
                Device.Info = new HostDeviceInfo();
                DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
            }
            _installed._mainThread = Thread.CurrentThread;
            SetSynchronizationContext(_installed);
            return _installed;
        }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        /// <summary>Runs posted work until no async operation is pending (at most ten seconds).</summary>
        public void Settle()
        {
            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < deadline)
            {
                if (_queue.TryTake(out Action action, _operations > 0 ? 20 : 0))
                {
                    action();
                }
                else if (_operations == 0)
                {
                    return;
                }
            }
        }

        public bool IsInvokeRequired => Thread.CurrentThread != _mainThread;
        /// <summary>
        /// The theme is fixed at Light in this stub, while the real Xamarin.Forms platforms report
        /// the device's current theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _queue.Add(action);
        public Ticker CreateTicker() => new HostTicker(this);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => input.GetHashCode().ToString("x");
        /// <summary>
        /// GetMD5Hash here returns the same value as GetHash. That value is the hex of
        /// string.GetHashCode, which .NET randomizes per process, so it differs between runs. The
        /// real platforms return an MD5 digest of the input.
        /// </summary>
        public string GetMD5Hash(string input) => GetHash(input);

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            return size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20, _ => 14 };
        }

        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri);
        /// <summary>
        /// This stub throws for application storage, where the real platforms return an isolated
        /// store for the app.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the stand-in platform");
        public void OpenUriAction(Uri uri) => UriOpened?.Invoke(uri);
        public void QuitApplication() => Environment.Exit(0);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(state => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
        }

        /// <summary>Rough sizes: 7 units a character and 20 a line of text.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            switch (view)
            {
                case Label label:
                    double textWidth = ((label.FormattedText?.ToString() ?? label.Text) ?? "").Length * 7;
                    double width = Math.Min(textWidth, widthConstraint);
                    return new SizeRequest(new Size(width, 20 * Math.Max(1, Math.Ceiling(textWidth / Math.Max(width, 1)))));
                case Button button:
                    return new SizeRequest(new Size((button.Text ?? "").Length * 8 + 20, 40));
                case Entry _:
                    return new SizeRequest(new Size(double.IsInfinity(widthConstraint) ? 200 : widthConstraint, 40));
                case Image _:
                    return new SizeRequest(new Size(20, 20));
                default:
                    return new SizeRequest(new Size(0, 0));
            }
        }

        private class HostTicker : Ticker
        {
            private readonly Platform _platform;
            private Timer _timer;
            private int _pending;

            public HostTicker(Platform platform)
            {
                _platform = platform;
            }

            protected override void EnableTimer()
            {
                _timer = new Timer(_ =>
                {
                    if (Interlocked.Exchange(ref _pending, 1) == 0)
                    {
                        _platform.BeginInvokeOnMainThread(() => { _pending = 0; SendSignals(-1); });
                    }
                }, null, 16, 16);
            }

            protected override void DisableTimer() => _timer?.Dispose();
        }

        private class HostDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(360, 640);
            public override Size ScaledScreenSize => PixelScreenSize;
            public override double ScalingFactor => 1;
        }

        private class HostSystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
