// Stand-in for Xamarin.Essentials (served 1.8.1 throws NotImplementedInReferenceAssemblyException
// for platform calls on net10.0): the members our code calls. Preferences and secure storage are
// JSON files in $WELRITO_ANDROID_DATA (default: <temp>/welrito-android/data); the main thread is
// the Xamarin.Forms platform's; the device is a stand-in phone; permissions are granted; browser,
// launcher, share, email, clipboard and media picker calls are recorded (Essentials.Recorded) and
// answered as a user who cancels; the photo picker picks the image file named by
// $WELRITO_PICK_PHOTO when that is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>What the app asked of the platform's user-facing features (browser, share, ...).</summary>
    public static class Recorded
    {
        private static readonly List<string> Calls = new List<string>();

        public static IReadOnlyList<string> All
        {
            get
            {
                lock (Calls)
                {
                    return Calls.ToArray();
                }
            }
        }

        internal static void Add(string call)
        {
            lock (Calls)
            {
                Calls.Add(call);
            }
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException()
        {
        }

        public FeatureNotSupportedException(string message)
            : base(message)
        {
        }
    }

    public static class MainThread
    {
        public static bool IsMainThread => Device.PlatformServices == null || !Device.IsInvokeRequired;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                Device.BeginInvokeOnMainThread(action);
            }
        }

        public static Task InvokeOnMainThreadAsync(Action action) =>
            IsMainThread ? Run(() => { action(); return true; }) : Device.InvokeOnMainThreadAsync(action);

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func) =>
            IsMainThread ? Run(func) : Device.InvokeOnMainThreadAsync(func);

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) =>
            IsMainThread ? funcTask() : Device.InvokeOnMainThreadAsync(funcTask);

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) =>
            IsMainThread ? funcTask() : Device.InvokeOnMainThreadAsync(funcTask);

        /// <summary>
        /// Without Xamarin.Forms platform services, this returns the caller's current context,
        /// which may be null, not the main thread's context as Essentials does.
        /// </summary>
        public static Task<SynchronizationContext> GetMainThreadSynchronizationContextAsync() =>
            Device.PlatformServices == null ? Task.FromResult(SynchronizationContext.Current) : Device.GetMainThreadSynchronizationContextAsync();

        private static Task<T> Run<T>(Func<T> func)
        {
            try
            {
                return Task.FromResult(func());
            }
            catch (Exception e)
            {
                return Task.FromException<T>(e);
            }
        }
    }

    /// <summary>A string-to-string store kept in a JSON file.</summary>
    internal sealed class FileStore
    {
        private readonly string _path;
        private readonly object _gate = new object();

        public FileStore(string fileName)
        {
            _path = Path.Combine(DataDirectory, fileName);
        }

        public static string DataDirectory => Environment.GetEnvironmentVariable("WELRITO_ANDROID_DATA")
            ?? Path.Combine(Path.GetTempPath(), "welrito-android", "data");

        public string Get(string key)
        {
            lock (_gate)
            {
                return Read().TryGetValue(key, out var value) ? value : null;
            }
        }

        public bool ContainsKey(string key)
        {
            lock (_gate)
            {
                return Read().ContainsKey(key);
            }
        }

        public void Set(string key, string value)
        {
            lock (_gate)
            {
                var all = Read();
                if (value == null)
                {
                    all.Remove(key);
                }
                else
                {
                    all[key] = value;
                }

                Write(all);
            }
        }

        public bool Remove(string key)
        {
            lock (_gate)
            {
                var all = Read();
                var removed = all.Remove(key);
                Write(all);
                return removed;
            }
        }

        private Dictionary<string, string> Read()
        {
            if (!File.Exists(_path))
            {
                return new Dictionary<string, string>();
            }

            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path)) ?? new Dictionary<string, string>();
        }

        private void Write(Dictionary<string, string> all)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            var temp = _path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(all));
            File.Move(temp, _path, true);
        }
    }

    public static class Preferences
    {
        private static readonly FileStore Store = new FileStore("preferences.json");

        public static bool ContainsKey(string key) => Store.ContainsKey(key);

        public static void Remove(string key) => Store.Remove(key);

        public static string Get(string key, string defaultValue) => Store.Get(key) ?? defaultValue;

        public static void Set(string key, string value) => Store.Set(key, value);
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values are written to the JSON file without encryption, whereas Essentials encrypts them
        /// with a key kept in the Android Keystore.
        /// </summary>
        private static readonly FileStore Store = new FileStore("secure_storage.json");

        /// <summary>Android only: accept values stored under the older key hash (one store here).</summary>
        public static bool LegacyKeyHashFallback { get; set; }

        public static Task<string> GetAsync(string key) => Task.FromResult(Store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            Store.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => Store.Remove(key);
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _platform;

        private DevicePlatform(string platform)
        {
            _platform = platform;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public bool Equals(DevicePlatform other) => _platform == other._platform;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _platform?.GetHashCode() ?? 0;
        public override string ToString() => _platform ?? string.Empty;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        private readonly string _idiom;

        private DeviceIdiom(string idiom)
        {
            _idiom = idiom;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");
        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");
        public static DeviceIdiom TV { get; } = new DeviceIdiom("TV");
        public static DeviceIdiom Watch { get; } = new DeviceIdiom("Watch");
        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        public bool Equals(DeviceIdiom other) => _idiom == other._idiom;
        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);
        public override int GetHashCode() => _idiom?.GetHashCode() ?? 0;
        public override string ToString() => _idiom ?? string.Empty;
        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);
        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }

    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
        Virtual = 2,
    }

    /// <summary>The stand-in phone.</summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// These are fixed values, where Essentials reads them from the device's build information.
        /// </summary>
        public static string Model => "Stand-in Phone";
        public static string Manufacturer => "Welrito";
        public static string Name => "Stand-in Phone";
        public static string VersionString => "13";
        public static Version Version => new Version(13, 0);
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2,
    }

    public enum DisplayRotation
    {
        Unknown = 0,
        Rotation0 = 1,
        Rotation90 = 2,
        Rotation180 = 3,
        Rotation270 = 4,
    }

    public readonly struct DisplayInfo : IEquatable<DisplayInfo>
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
            RefreshRate = 60;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
        public float RefreshRate { get; }

        public bool Equals(DisplayInfo other) => Width == other.Width && Height == other.Height && Density == other.Density && Orientation == other.Orientation && Rotation == other.Rotation;
        public override bool Equals(object obj) => obj is DisplayInfo other && Equals(other);
        public override int GetHashCode() => (Width, Height, Density, Orientation, Rotation).GetHashCode();
        public static bool operator ==(DisplayInfo left, DisplayInfo right) => left.Equals(right);
        public static bool operator !=(DisplayInfo left, DisplayInfo right) => !left.Equals(right);
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo)
        {
            DisplayInfo = displayInfo;
        }

        public DisplayInfo DisplayInfo { get; }
    }

    /// <summary>The stand-in phone's screen: 1080 x 2340 pixels at density 2.75, portrait until
    /// SetMainDisplayInfo says otherwise.</summary>
    public static class DeviceDisplay
    {
        private static DisplayInfo _info = new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);

        public static DisplayInfo MainDisplayInfo => _info;

        /// <summary>
        /// This value is only stored; Essentials sets the keep-screen-on flag on the current
        /// activity's window.
        /// </summary>
        public static bool KeepScreenOn { get; set; }

        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

        /// <summary>Turns the stand-in phone (for whoever stands in for the user).</summary>
        public static void SetMainDisplayInfo(DisplayInfo info)
        {
            if (info == _info)
            {
                return;
            }

            _info = info;
            MainDisplayInfoChanged?.Invoke(null, new DisplayInfoChangedEventArgs(info));
        }
    }

    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4,
    }

    /// <summary>Every permission is granted on the stand-in phone.</summary>
    public static partial class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>()
            where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();

        /// <summary>
        /// A request may run on any thread here, while Essentials throws a PermissionException when
        /// a request is not made on the main thread.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new() => new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();

            public abstract void EnsureDeclared();

            public abstract bool ShouldShowRationale();
        }

        public class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => new (string, bool)[0];

            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public override Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);

            /// <summary>
            /// This does nothing here; Essentials throws a PermissionException when a required
            /// permission is missing from the manifest.
            /// </summary>
            public override void EnsureDeclared()
            {
            }

            public override bool ShouldShowRationale() => false;
        }

        /// <summary>RECORD_AUDIO, a runtime permission: not granted on a fresh install until
        /// requested; the stand-in user allows the request, and the grant is kept with the install.</summary>
        public class Microphone : BasePlatformPermission
        {
            private const string Key = "android.permission.RECORD_AUDIO";

            public override Task<PermissionStatus> CheckStatusAsync() =>
                Task.FromResult(new FileStore("permissions.json").Get(Key) == null ? PermissionStatus.Denied : PermissionStatus.Granted);

            public override Task<PermissionStatus> RequestAsync()
            {
                new FileStore("permissions.json").Set(Key, "granted");
                return Task.FromResult(PermissionStatus.Granted);
            }
        }

        public class StorageRead : BasePlatformPermission
        {
        }

        public class StorageWrite : BasePlatformPermission
        {
        }

        public class Camera : BasePlatformPermission
        {
        }

        public class Photos : BasePlatformPermission
        {
        }
    }

    public static class AppInfo
    {
        /// <summary>
        /// Essentials reads the package name from the running app's context, not from an
        /// environment variable.
        /// </summary>
        public static string PackageName => Environment.GetEnvironmentVariable("WELRITO_ANDROID_PACKAGE") ?? "com.taltatra.welrito";

        public static string Name => "Welrito";

        private static Version EntryVersion => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0, 0, 0);

        public static Version Version => EntryVersion;

        public static string VersionString => $"{EntryVersion.Major}.{EntryVersion.Minor}.{Math.Max(0, EntryVersion.Build)}";

        public static string BuildString => Math.Max(1, EntryVersion.Major * 10000 + EntryVersion.Minor * 100 + Math.Max(0, EntryVersion.Build)).ToString();

        /// <summary>
        /// The call is only recorded, where Essentials opens the app's system settings page.
        /// </summary>
        public static void ShowSettingsUI() => Recorded.Add("AppInfo.ShowSettingsUI");
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1,
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri), BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);

        public static Task OpenAsync(Uri uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Recorded.Add($"Browser.OpenAsync {uri} {launchMode}");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            Recorded.Add($"Launcher.OpenAsync {uri}");
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(string uri) => TryOpenAsync(new Uri(uri));

        /// <summary>
        /// This always gives true and opens nothing; Essentials returns whether an app could handle
        /// the URI and opens it.
        /// </summary>
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Recorded.Add($"Launcher.TryOpenAsync {uri}");
            return Task.FromResult(true);
        }
    }

    public class ShareTextRequest
    {
        public ShareTextRequest()
        {
        }

        public ShareTextRequest(string text)
        {
            Text = text;
        }

        public string Title { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        /// <summary>
        /// A null request is recorded with empty fields, and a request with neither text nor URI is
        /// accepted; Essentials throws an ArgumentNullException for the first and an
        /// ArgumentException for the second.
        /// </summary>
        public static Task RequestAsync(ShareTextRequest request)
        {
            Recorded.Add($"Share.RequestAsync {request?.Title} | {request?.Text} | {request?.Uri}");
            return Task.CompletedTask;
        }

        public static Task RequestAsync(string text) => RequestAsync(new ShareTextRequest(text));
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
        public List<string> Cc { get; set; } = new List<string>();
        public List<string> Bcc { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Recorded.Add($"Email.ComposeAsync {string.Join(",", message?.To ?? new List<string>())} | {message?.Subject}");
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        /// <summary>
        /// The text lives only in this process's memory, so it is empty at each start and no other
        /// app sees it.
        /// </summary>
        private static string _text;

        public static bool HasText => !string.IsNullOrEmpty(_text);

        public static Task SetTextAsync(string text)
        {
            _text = text;
            Recorded.Add("Clipboard.SetTextAsync");
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync() => Task.FromResult(_text);
    }

    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; set; }

        /// <summary>
        /// This stays null unless it is set, whereas Essentials works out the type from the file
        /// extension when none was set.
        /// </summary>
        public string ContentType { get; set; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath)
            : base(fullPath)
        {
        }
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    /// <summary>The user leaves the picker without choosing (null).</summary>
    public static class MediaPicker
    {
        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null)
        {
            Recorded.Add("MediaPicker.PickPhotoAsync");
            var path = Environment.GetEnvironmentVariable("WELRITO_PICK_PHOTO");
            return Task.FromResult(string.IsNullOrEmpty(path) || !File.Exists(path) ? null : new FileResult(path) { ContentType = "image/" + Path.GetExtension(path).TrimStart('.').ToLowerInvariant().Replace("jpg", "jpeg") });
        }
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4,
    }

    public static class Connectivity
    {
        /// <summary>
        /// This is always Internet, whatever the host's network; Essentials reports the device's
        /// actual connection.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public class AppAction
    {
        public AppAction(string id, string title, string subtitle = null, string icon = null)
        {
            Id = id;
            Title = title;
            Subtitle = subtitle;
            Icon = icon;
        }

        public string Id { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Icon { get; set; }
    }

    public class AppActionEventArgs : EventArgs
    {
        public AppActionEventArgs(AppAction appAction)
        {
            AppAction = appAction;
        }

        public AppAction AppAction { get; }
    }

    /// <summary>Home-screen shortcuts: kept; a shortcut's intent (Platform.Intent) handed to Platform.OnNewIntent
    /// or OnResume raises OnAppAction.</summary>
    public static class AppActions
    {
        private static IReadOnlyList<AppAction> _actions = new AppAction[0];

        public static event EventHandler<AppActionEventArgs> OnAppAction;

        public static Task<IEnumerable<AppAction>> GetAsync() => Task.FromResult<IEnumerable<AppAction>>(_actions);

        public static Task SetAsync(params AppAction[] actions)
        {
            _actions = actions.ToArray();
            return Task.CompletedTask;
        }

        public static Task SetAsync(IEnumerable<AppAction> actions) => SetAsync(actions.ToArray());

        /// <summary>A shortcut's intent reached the activity: the action it names is raised once.</summary>
        internal static void OnIntent(global::Android.Content.Intent intent)
        {
            if (intent?.Action != Platform.Intent.ActionAppAction)
            {
                return;
            }

            intent.Action = null;
            var id = intent.GetStringExtra(Platform.Intent.ExtraAppActionId);
            var action = _actions.FirstOrDefault(a => a.Id == id);
            if (action != null)
            {
                OnAppAction?.Invoke(null, new AppActionEventArgs(action));
            }
        }
    }

    /// <summary>Android-only entry points.</summary>
    public static class Platform
    {
        public static global::Android.App.Activity CurrentActivity { get; private set; }

        /// <summary>
        /// CurrentActivity is only the activity passed to Init; Essentials follows the resumed
        /// activity through lifecycle callbacks.
        /// </summary>
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle) => CurrentActivity = activity;

        public static void OnResume(global::Android.App.Activity activity = null) => AppActions.OnIntent(activity?.Intent);

        public static void OnNewIntent(global::Android.Content.Intent intent) => AppActions.OnIntent(intent);

        /// <summary>The intent a home-screen shortcut starts the activity with.</summary>
        public static class Intent
        {
            public const string ActionAppAction = "XE_APP_ACTION";
            public const string ExtraAppActionId = "app_action_id";
        }

        /// <summary>
        /// This does nothing, because permission requests here complete at once; Essentials uses
        /// this call to finish pending permission requests.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}
