// Stand-in for Xamarin.Forms' Android platform services (IPlatformServices): main-thread calls go
// to the MainThreadDispatcher, timers and the animation ticker run on it, sizes are those of a
// stand-in phone, and opened URIs are recorded instead of handed to a browser.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient HttpClient = new HttpClient();

        public bool IsInvokeRequired => !MainThreadDispatcher.IsMainThread;

        /// <summary>
        /// Fixed at Light, unlike the Android platform services, which follow the system's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => MainThreadDispatcher.BeginInvoke(action);

        public Ticker CreateTicker() => new DispatcherTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using var md5 = MD5.Create();
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>Android's text sizes in dp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 14;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await HttpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new DirectoryStorage(Forms.AppDataDirectory);

        /// <summary>
        /// Nothing is launched; the URI is only recorded. On Android it is handed to another app
        /// with a view intent.
        /// </summary>
        public void OpenUriAction(Uri uri) => global::Xamarin.Forms.Forms.RecordOpenedUri(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => MainThreadDispatcher.BeginInvoke(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }

        public void QuitApplication() => global::Xamarin.Forms.Forms.QuitRequested = true;

        /// <summary>Measures a view by its text: a character is 0.55 of the font size wide, a line
        /// 1.2 of it high, wrapping at the width offered.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text;
            double fontSize;
            double padding = 0;
            // No native view is measured, unlike the Android renderers. For example, a Label of 10
            // characters at font size 14 with unbounded width gets 10 × 7.7 = 77 wide and 14 × 1.2
            // = 16.8 high.
            switch (view)
            {
                case Label label:
                    text = label.Text ?? string.Concat(label.FormattedText?.Spans.Select(s => s.Text) ?? Enumerable.Empty<string>());
                    fontSize = label.FontSize;
                    break;
                case Button button:
                    text = button.Text;
                    fontSize = button.FontSize;
                    padding = 16;
                    break;
                case Entry entry:
                    text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                    fontSize = entry.FontSize;
                    padding = 12;
                    break;
                case Editor editor:
                    text = editor.Text;
                    fontSize = editor.FontSize;
                    padding = 12;
                    break;
                case Switch _:
                    return new SizeRequest(new Size(52, 32));
                case ActivityIndicator _:
                    return new SizeRequest(new Size(48, 48));
                case Slider _:
                    return new SizeRequest(new Size(Math.Min(200, widthConstraint), 32));
                case Image _:
                    return new SizeRequest(new Size(0, 0));
                default:
                    return new SizeRequest(new Size(40, 40));
            }

            fontSize = fontSize <= 0 ? 14 : fontSize;
            var lines = (text ?? string.Empty).Split('\n');
            var charWidth = fontSize * 0.55;
            var available = double.IsPositiveInfinity(widthConstraint) ? double.MaxValue : Math.Max(charWidth, widthConstraint - 2 * padding);
            var lineCount = 0;
            var widest = 0.0;
            foreach (var line in lines)
            {
                var width = line.Length * charWidth;
                lineCount += Math.Max(1, (int)Math.Ceiling(width / available));
                widest = Math.Max(widest, Math.Min(width, available));
            }

            return new SizeRequest(new Size(widest + 2 * padding, lineCount * fontSize * 1.2 + 2 * padding));
        }

        /// <summary>Animation ticks every 16 ms on the main thread while anything animates.</summary>
        private sealed class DispatcherTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer()
            {
                _timer = new Timer(_ => MainThreadDispatcher.BeginInvoke(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private sealed class DirectoryStorage : IIsolatedStorageFile
        {
            private readonly string _root;

            public DirectoryStorage(string root)
            {
                _root = root;
                Directory.CreateDirectory(root);
            }

            private string Full(string path) => Path.Combine(_root, path);

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    /// <summary>The stand-in phone's screen: 1080 x 2340 pixels at 2.75 pixels per dp.</summary>
    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        public const double Density = 2.75;

        public AndroidDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        /// <summary>
        /// Fixed sizes rather than the device's display metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(1080 / Density, 2340 / Density);

        public override double ScalingFactor => Density;
    }

    /// <summary>The system styles Device.Styles names.</summary>
    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            void Add(string key, double size) => dictionary[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
            Add(Device.Styles.TitleStyleKey, 24);
            Add(Device.Styles.SubtitleStyleKey, 16);
            Add(Device.Styles.BodyStyleKey, 16);
            Add(Device.Styles.CaptionStyleKey, 12);
            Add(Device.Styles.ListItemTextStyleKey, 16);
            Add(Device.Styles.ListItemDetailTextStyleKey, 14);
            return dictionary;
        }
    }
}
