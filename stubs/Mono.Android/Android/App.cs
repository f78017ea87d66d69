// Stand-in for Mono.Android's Android.App, Android.Content(.PM/.Res), Android.OS, Android.Net and
// Android.Util types our code calls: a process with one application and its activities, run on
// this machine (resources and assets are files beside the program, see Resources).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
        public bool ExtractNativeLibs { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string[] DataSchemes { get; set; }
        public string[] DataHosts { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public bool AutoVerify { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_channels)
            {
                // A second channel with the same Id replaces the first here, importance included;
                // Android keeps an existing channel and lets only its name and description change.
                _channels[channel.Id] = channel;
            }
        }

        public IList<NotificationChannel> NotificationChannels
        {
            get
            {
                lock (_channels)
                {
                    return _channels.Values.ToList();
                }
            }
        }
    }

    [Register("android/app/Application", DoNotGenerateAcw = true)]
    public class Application : Content.ContextWrapper
    {
        private static Content.Context _context;

        public Application()
        {
            _context = _context ?? this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            _context = _context ?? this;
        }

        private static readonly List<IActivityLifecycleCallbacks> LifecycleCallbacks = new List<IActivityLifecycleCallbacks>();

        /// <summary>The application's context (the first Application created in this process).</summary>
        public static Content.Context Context => _context ?? (_context = new Application());

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (LifecycleCallbacks)
            {
                LifecycleCallbacks.Add(callback);
            }
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (LifecycleCallbacks)
            {
                LifecycleCallbacks.Remove(callback);
            }
        }

        internal static void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            IActivityLifecycleCallbacks[] callbacks;
            lock (LifecycleCallbacks)
            {
                callbacks = LifecycleCallbacks.ToArray();
            }

            foreach (var callback in callbacks)
            {
                call(callback);
            }
        }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, OS.Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, OS.Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }

        public virtual void OnCreate()
        {
            _context = this;
        }

        public virtual void OnTerminate()
        {
        }
    }

    [Register("android/app/Activity", DoNotGenerateAcw = true)]
    public class Activity : Content.ContextWrapper
    {
        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Views.Window Window { get; } = new Views.Window();

        public virtual Content.Intent Intent { get; set; } = new Content.Intent();

        public Application Application => Android.App.Application.Context as Application;

        public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public Media.Stream VolumeControlStream { get; set; } = Media.Stream.Music;

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed { get; private set; }

        public Views.View CurrentFocus { get; set; }

        public virtual void FinishAffinity()
        {
            // Only this activity is marked finishing; Android also finishes the activities below
            // it in the task that share its affinity.
            Finish();
        }

        public virtual void Finish()
        {
            // Only the flag is set, and no pause, stop or destroy follows as it would on Android;
            // callers must call PerformPause, PerformStop and PerformDestroy themselves.
            IsFinishing = true;
        }

        protected virtual void OnCreate(OS.Bundle savedInstanceState) =>
            Android.App.Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));

        protected virtual void OnStart() => Android.App.Application.Dispatch(c => c.OnActivityStarted(this));

        protected virtual void OnResume() => Android.App.Application.Dispatch(c => c.OnActivityResumed(this));

        protected virtual void OnPause() => Android.App.Application.Dispatch(c => c.OnActivityPaused(this));

        protected virtual void OnStop() => Android.App.Application.Dispatch(c => c.OnActivityStopped(this));

        protected virtual void OnDestroy()
        {
            IsDestroyed = true;
            Android.App.Application.Dispatch(c => c.OnActivityDestroyed(this));
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        protected virtual void OnNewIntent(Content.Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Content.Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>
        /// Always false: the event is not passed on to the window or its views, as Android's
        /// Activity would do.
        /// </summary>
        public virtual bool DispatchKeyEvent(Views.KeyEvent e) => false;

        /// <summary>
        /// The action runs at once on the calling thread; Android posts it to the UI thread when it
        /// is called from another thread.
        /// </summary>
        public virtual void RunOnUiThread(Action action) => action();

        /// <summary>Runs this activity's start as Android does: create, start, resume.</summary>
        public void PerformCreate(OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
        /// <summary>
        /// Nothing checks order or repeats, so PerformStart before PerformCreate, or twice, simply
        /// runs again, while Android moves through its lifecycle states only in order.
        /// </summary>
        public void PerformStart() => OnStart();
        public void PerformResume() => OnResume();
        public void PerformPause() => OnPause();
        public void PerformStop() => OnStop();
        public void PerformDestroy() => OnDestroy();
        public void PerformNewIntent(Content.Intent intent) => OnNewIntent(intent);
        public void PerformActivityResult(int requestCode, Result resultCode, Content.Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    [Register("android/app/Service", DoNotGenerateAcw = true)]
    public abstract class Service : Content.ContextWrapper
    {
        protected Service()
        {
        }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual void OnCreate()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }
}

namespace Android.Content
{
    [Register("android/content/Context", DoNotGenerateAcw = true)]
    public abstract class Context : Java.Lang.Object
    {
        public const string AudioService = "audio";
        public const string NotificationService = "notification";
        public const string InputMethodService = "input_method";
        public const string WindowService = "window";

        private static readonly Dictionary<string, Java.Lang.Object> SystemServices = new Dictionary<string, Java.Lang.Object>();

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual string PackageName => Res.Resources.PackageNameSetting;

        public virtual Res.Resources Resources => Res.Resources.System;

        public virtual Res.AssetManager Assets => Resources.Assets;

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual Context ApplicationContext => Android.App.Application.Context;

        /// <summary>One service object per name for the process.</summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (SystemServices)
            {
                if (!SystemServices.TryGetValue(name, out var service))
                {
                    // Only these three names give a service; WindowService, though defined above,
                    // gives null here, where Android returns its WindowManager, and that null is
                    // not cached, so every later request for it returns null again.
                    service = name switch
                    {
                        AudioService => new Media.AudioManager(),
                        NotificationService => new Android.App.NotificationManager(),
                        InputMethodService => new Views.InputMethods.InputMethodManager(),
                        _ => null,
                    };

                    if (service != null)
                    {
                        SystemServices[name] = service;
                    }
                }

                return service;
            }
        }

        public Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);

        /// <summary>
        /// Starts nothing: the intent is dropped, where Android would launch the matching activity
        /// or throw ActivityNotFoundException when none matches.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    [Register("android/content/Intent", DoNotGenerateAcw = true)]
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        protected Intent(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public string Action { get; set; }

        public Net.Uri Data { get; set; }

        /// <summary>Null until something is put, as on Android.</summary>
        public OS.Bundle Extras { get; private set; }

        public Intent PutExtra(string name, string value)
        {
            (Extras ??= new OS.Bundle()).PutString(name, value);
            return this;
        }

        public string GetStringExtra(string name) => Extras?.GetString(name);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    [Register("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenLayout = 256,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public long LongVersionCode => VersionCode;
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>Version of this app: android:versionName/versionCode of the AndroidManifest.xml
        /// beside the program, else the entry assembly's.</summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            // The package name is not checked, so any name gets this app's version, where Android
            // throws NameNotFoundException; with entry assembly version 2.3.4 and no manifest,
            // VersionName is 2.3.4 and VersionCode is 2*10000+3*100+4 = 20304.
            var version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0, 0, 0);
            var info = new PackageInfo
            {
                PackageName = packageName,
                VersionName = $"{version.Major}.{version.Minor}.{Math.Max(0, version.Build)}",
                VersionCode = Math.Max(1, version.Major * 10000 + version.Minor * 100 + Math.Max(0, version.Build)),
            };
            var manifest = System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (System.IO.File.Exists(manifest))
            {
                System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
                var root = System.Xml.Linq.XDocument.Load(manifest).Root;
                info.VersionName = (string)root?.Attribute(android + "versionName") ?? info.VersionName;
                info.VersionCode = int.TryParse((string)root?.Attribute(android + "versionCode"), out var code) ? code : info.VersionCode;
            }

            return info;
        }

        /// <summary>Every permission is granted on this stand-in device.</summary>
        public Permission CheckPermission(string permName, string packageName) => Permission.Granted;
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
    }

    /// <summary>The stand-in phone.</summary>
    public static class Build
    {
        public static string Manufacturer => "Welrito";
        public static string Model => "Stand-in Phone";
        public static string Brand => "Welrito";
        public static string Device => "standin";

        public static class VERSION
        {
            /// <summary>
            /// Fixed values: every run reports API 33 and release 13, where a device reports its
            /// own, so branches for older levels are never taken.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
            public static string Release => "13";
        }
    }

    public static class Environment
    {
        /// <summary>
        /// Both point into a folder under the host's temp directory, not /system and /data as on
        /// Android.
        /// </summary>
        public static Java.IO.File RootDirectory { get; } = new Java.IO.File(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "welrito-android", "system"));

        public static Java.IO.File DataDirectory { get; } = new Java.IO.File(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "welrito-android", "data"));
    }

    [Register("android/os/Bundle", DoNotGenerateAcw = true)]
    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        internal Bundle(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public ICollection<string> KeySet() => _values.Keys.ToList();

        public Java.Lang.Object Get(string key) =>
            _values.TryGetValue(key, out var value) ? value as Java.Lang.Object ?? (value == null ? null : new Java.Lang.String(value.ToString())) : null;

        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value?.ToString() : null;

        public void PutString(string key, string value) => _values[key] = value;
    }

    [Flags]
    public enum ParcelableWriteFlags
    {
        None = 0,
        ReturnValue = 1,
    }

    [Register("android/os/Parcel", DoNotGenerateAcw = true)]
    public sealed class Parcel : Java.Lang.Object
    {
        internal Parcel(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    [Register("android/os/Parcelable", "", "Android.OS.IParcelableInvoker")]
    public interface IParcelable : IJavaObject, Java.Interop.IJavaPeerable
    {
        int DescribeContents();

        void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
    }

    [Register("android/os/Parcelable$Creator", "", "Android.OS.IParcelableCreatorInvoker")]
    public interface IParcelableCreator : IJavaObject, Java.Interop.IJavaPeerable
    {
        Java.Lang.Object CreateFromParcel(Parcel source);

        Java.Lang.Object[] NewArray(int size);
    }
}

namespace Android.Net
{
    [Register("android/net/Uri", DoNotGenerateAcw = true)]
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        protected Uri(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            _text = JniHandleTable.Get(javaReference)?.Value as string;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        /// <summary>
        /// With no colon in the text, the whole text comes back as the scheme, where Android's
        /// getScheme gives null for a relative URI.
        /// </summary>
        public string Scheme => _text?.Split(':')[0];

        public string Path => System.Uri.TryCreate(_text, UriKind.Absolute, out var uri) ? uri.AbsolutePath : _text;

        public string Host => System.Uri.TryCreate(_text, UriKind.Absolute, out var uri) ? uri.Host : null;

        public override string ToString() => _text;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public override string ToString() => Path;
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// A new instance already holds a 1080 by 2340 screen at density 2.75, where Android's
        /// holds zeros until the system fills it.
        /// </summary>
        public float Density { get; set; } = 2.75f;
        public float ScaledDensity { get; set; } = 2.75f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 2340;
        public float Xdpi { get; set; } = 440f;
        public float Ydpi { get; set; } = 440f;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                // A null metrics counts as density 1 here, where Android would fail; with the
                // defaults above, 16 dip gives 16 × 2.75 = 44 px.
                case ComplexUnitType.Dip: return value * (metrics?.Density ?? 1f);
                case ComplexUnitType.Sp: return value * (metrics?.ScaledDensity ?? 1f);
                default: return value;
            }
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
    }
}

namespace Android.Renderscripts
{
    public class RenderScript : Java.Lang.Object
    {
    }
}
