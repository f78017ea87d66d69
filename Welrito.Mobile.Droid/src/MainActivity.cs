/*
 * Hosts the Xamarin.Forms app in a single-task activity. OnCreate initialises the libraries in a
 * fixed order, creates the notification channel, handles any notification in the launch intent,
 * starts the dynamic link lookup and loads App last. Later intents reach the running instance
 * through OnNewIntent, which repeats the notification handling and the dynamic link lookup for the
 * new intent. The lifecycle callbacks keep the static IsApplicationVisible flag up to date, and
 * TaltatraFirebaseMessagingService reads it to tag push payloads. Permission and activity results
 * are forwarded to Xamarin.Essentials and the auth manager.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Tasks;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.CurrentActivity;
using Syncfusion.Licensing;
using Rg.Plugins.Popup;
using LabelHtml.Forms.Plugin.Droid;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using Xamarin.Forms.Platform.Android;
using Firebase;
using Firebase.DynamicLinks;
using Java.Lang;
using NLog;
using Welrito.Mobile.Constants;
using Prism;
using Welrito.Mobile.Notifications;
using Welrito.Mobile.DynamicLinking;
using Exception = Java.Lang.Exception;
using Welrito.Common;
using Welrito.Mobile.Api;
using Welrito.Mobile.Audio;
using Welrito.Mobile.Droid.Impl;
using Welrito.Mobile.PushNotifications;

namespace Welrito.Mobile.Droid
{
    /// <summary>
    /// Because of SingleTask, a matching http/https link or app action opens the existing instance
    /// through OnNewIntent. Listing the screen-size and orientation changes stops rotation from
    /// recreating the activity.
    /// </summary>
    [Activity(Theme = "@style/MainTheme", MainLauncher = false,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.ScreenLayout |
                               ConfigChanges.SmallestScreenSize,
        LaunchMode = LaunchMode.SingleTask)]
    [IntentFilter(new[] {Android.Content.Intent.ActionView},
        Categories = new[] {Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable},
        DataSchemes = new[] {"http", "https"}, DataHosts = new[] {"app-links.example", "app-links.example"},
        AutoVerify = true)]
    [IntentFilter(new[] {Xamarin.Essentials.Platform.Intent.ActionAppAction},
        Categories = new[] {Android.Content.Intent.CategoryDefault})]
    public class MainActivity : FormsAppCompatActivity, IHasDisposedMarker
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private const string NotificationChannelId = "taltatra_notification_channel";

        // Set in Dispose before the base call, so a holder of the instance can tell that its Java
        // peer has been released.
        public bool IsDisposed { get; private set; }

        /// <summary>The running activity, for code that needs an Android context outside it.</summary>
        public static MainActivity Activity { get; private set; }

        // Volatile because the lifecycle callbacks write it and OnMessageReceived in the messaging
        // service, which may run on another thread, reads it.
        public static volatile bool IsApplicationVisible;

        public override void OnBackPressed()
        {
            // Open popups get the back press first. base.OnBackPressed is passed as the fallback
            // for when no popup handles it.
            Popup.SendBackPressed(base.OnBackPressed);
        }

        // Each step depends on the one before it. Activity is assigned first so static access
        // works during setup. The tab and toolbar layouts are set before base.OnCreate, and
        // Forms.SetFlags is called before Forms.Init.
        protected override void OnCreate(Bundle bundle)
        {
            Activity = this;
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            SecureStorage.LegacyKeyHashFallback = true;
            Xamarin.Essentials.Platform.Init(this, bundle);
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);
            FirebaseApp.InitializeApp(this);

            Popup.Init(this);

            Window.AddFlags(WindowManagerFlags.Fullscreen);
            HtmlLabelRenderer.Initialize();

            Forms.SetFlags(FormsSetFlagsConstants.Flags);
            Forms.Init(this, bundle);

            Android.Glide.Forms.Init(this);

            Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            VolumeControlStream = Stream.Music;

            Welrito.Mobile.Common.CalendarCrashFix.InitCalendarCrashFix(Android.OS.Environment.RootDirectory?.Path);

            // Reads App.Settings, which MainApplication.OnCreate fills in before any activity is
            // created.
            AppCenter.Start(App.Settings.AppCenterToken, typeof(Analytics), typeof(Crashes));

            CreateNotificationChannel();
            // A notification in the launch intent is processed before App is loaded.
            PushNotificationManagerDroid.HandleNotificationIntent(this, Intent);

            ConfigureFirebaseDynamicLinks();

            // Comes last so the App constructor runs after every platform service above is
            // initialised.
            LoadApplication(new App(new PlatformInitializerDroid()));
        }

        private void CreateNotificationChannel()
        {
            // Notification channels only exist from API 26. On older versions there is nothing to
            // create.
            if ((int) global::Android.OS.Build.VERSION.SdkInt < 26)
            {
                return;
            }

            // The channel id also serves as the user-visible channel name, and the description is
            // empty.
            var name = NotificationChannelId;
            var description = string.Empty;
            var channel = new NotificationChannel(NotificationChannelId, name, NotificationImportance.Default)
            {
                Description = description
            };
            var notificationManager = (NotificationManager) GetSystemService(NotificationService);
            // ReSharper disable once PossibleNullReferenceException
            notificationManager.CreateNotificationChannel(channel);
        }

        // Reads a dynamic link from the activity's intent: the launch intent, or the latest one
        // OnNewIntent sets. The listeners are bound to this activity, so Play Services drops them
        // once it stops.
        private void ConfigureFirebaseDynamicLinks()
        {
            FirebaseDynamicLinks.Instance.GetDynamicLink(Intent)
                .AddOnSuccessListener(this, new AndroidTaskUtil.SuccessListenerDelegator(javaResult =>
                {
                    if (javaResult is null)
                    {
                        Logger.Debug("no javaresult provided in dynamic links success handler");
                        return;
                    }

                    // A payload of another type is logged as a typed exception so it can be told
                    // apart from other errors.
                    if (!(javaResult is PendingDynamicLinkData dynamicLinkData))
                    {
                        var message =
                            "type mismatch: expected PendingDynamicLinkData but got " +
                            javaResult.GetType().Name;
                        Logger.Error(new DynamicLinkPayloadTypeMismatchException(message), message);
                        return;
                    }

                    var uriString = dynamicLinkData.Link?.ToString();

                    if (string.IsNullOrEmpty(uriString))
                    {
                        Logger.Debug("no data link found in dynamic link payload");
                        return;
                    }

                    // Only a non-empty link reaches DynamicLinkManagerBase, and it is marked with
                    // confidence Sure.
                    DynamicLinkManagerBase.SetDataLink(uriString, NotificationConfidence.Sure);
                }))
                .AddOnFailureListener(this, new AndroidTaskUtil.FailureListenerDelegator(exception =>
                {
                    Logger.Error(exception, "failed to get dynamic link content");
                }))
                .AddOnCanceledListener(this, new AndroidTaskUtil.CanceledListenerDelegator(() =>
                {
                    var exception = new DynamicLinkRegistrationCanceledException();
                    Logger.Warn(exception, exception.Message);
                }));
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Xamarin.Essentials needs the result to complete its pending permission requests.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);            
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Every activity result is passed on with its request code, and the auth manager
            // decides whether it belongs to it.
            Droid.Auth.AuthManagerDroid.ExecuteCallback(requestCode, resultCode, data);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Xamarin.Essentials.Platform.OnNewIntent(intent);
            PushNotificationManagerDroid.HandleNotificationIntent(this, intent);
            // Must precede ConfigureFirebaseDynamicLinks, which reads the Intent property. Without
            // it, the launch intent would be read again.
            Intent = intent;
            ConfigureFirebaseDynamicLinks();
        }

        protected override void OnStart()
        {
            base.OnStart();
            IsApplicationVisible = true;
        }

        protected override void OnPause()
        {
            base.OnPause();
            // The flag turns false on pause as well as on stop, so a paused but partly visible
            // activity counts as not visible.
            IsApplicationVisible = false;
        }

        protected override void OnResume()
        {
            base.OnResume();
            Xamarin.Essentials.Platform.OnResume(this);
            // The flag is set true on both start and resume, so it is restored after any pause.
            IsApplicationVisible = true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            IsApplicationVisible = false;
        }

        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Marks a dynamic link payload of an unexpected type in logs.
    /// </summary>
    internal class DynamicLinkPayloadTypeMismatchException : MessageOnlyException
    {
        public DynamicLinkPayloadTypeMismatchException(string errorMessage) : base(errorMessage)
        {
        }
    }

    /// <summary>
    /// Logged when the dynamic link task is canceled.
    /// </summary>
    internal class DynamicLinkRegistrationCanceledException : MessageOnlyException
    {
        public DynamicLinkRegistrationCanceledException() : base("dynamic link registration was canceled")
        {
        }
    }
}
