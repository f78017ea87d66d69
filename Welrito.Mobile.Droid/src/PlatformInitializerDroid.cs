/*
 * Tells the shared app which Android class to build for each service interface it resolves through
 * Prism's container. MainActivity.OnCreate creates one instance and passes it to the App
 * constructor just before LoadApplication, and Prism calls RegisterTypes while the app
 * initializes, before pages or services resolve these interfaces. The method keeps no state of its
 * own and only registers types. MainActivity and the messaging service also reach several of these
 * implementations statically, so the container's instances and those static paths work side by
 * side.
 */
using Prism.Ioc;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Api;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Auth.Apple;
using Welrito.Mobile.AudioPlayerLifecycle;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.TutorialView.UILocationFetcher;
using Welrito.Mobile.Droid.Auth;
using Welrito.Mobile.Droid.Auth.Apple;
using Welrito.Mobile.Droid.DynamicLinking;
using Welrito.Mobile.Droid.Impl;
using Welrito.Mobile.Droid.Impl.Audio;
using Welrito.Mobile.Droid.Impl.Audio.SoundPlayer;
using Welrito.Mobile.Droid.Impl.DeviceOrientationService;
using Welrito.Mobile.Droid.Impl.Permission.MicrophonePermissionManager;
using Welrito.Mobile.Droid.Impl.Permission.PhotosManager;
using Welrito.Mobile.Droid.Impl.UI;
using Welrito.Mobile.Droid.Tracking;
using Welrito.Mobile.DynamicLinking;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.Helper.Permission.PhotosManager;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.MobileStorage.Wrappers;
using Welrito.Mobile.PushNotifications;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Droid.BehaviorTracking;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tracking.FunnelTracking.Appsflyer;
using Welrito.Mobile.Tracking.FunnelTracking.Facebook;
using Welrito.Mobile.Tracking.FunnelTracking.Firebase;
using Xamarin.Forms;
using Prism;

namespace Welrito.Mobile.Droid
{
    /// <summary>
    /// Maps service interfaces to their Android implementations. MainActivity passes it to App
    /// before the application loads.
    /// </summary>
    public class PlatformInitializerDroid : IPlatformInitializer
    {
        /// <summary>
        /// Every mapping is a singleton: one instance per container, shared by every page and
        /// service that resolves it. Implementations must therefore hold no per-page state.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Tracking services come first; shared code sees only the interfaces, so replacing an
            // Android tracker means changing only its mapping here.
            containerRegistry.RegisterSingleton<IIdentityInfoHandler, IdentityInfoHandlerDroid>();
            containerRegistry.RegisterSingleton<IBehaviorTracker, BehaviorTrackerDroid>();
            containerRegistry.RegisterSingleton<IFirebaseTracker, FirebaseTrackerDroid>();
            containerRegistry.RegisterSingleton<IFacebookTracker, FacebookTrackerDroid>();
            containerRegistry.RegisterSingleton<IAppsflyerTracker, AppsflyerTrackerDroid>();
            // The messaging service resolves this at token refresh and skips registration if it is
            // absent. MainActivity also calls AuthManagerDroid statically for activity results.
            containerRegistry.RegisterSingleton<IAuthManager, AuthManagerDroid>();
            // MainActivity also uses PushNotificationManagerDroid statically to handle
            // notification intents.
            containerRegistry.RegisterSingleton<IPushNotificationManager, PushNotificationManagerDroid>();
            // Each mapping pairs a shared interface with the Droid class that implements it; the
            // generic type arguments are checked at compile time, so a class that stops
            // implementing its interface breaks the build.
            containerRegistry.RegisterSingleton<IMicrophoneInterface, MicrophoneInterfaceDroid>();
            containerRegistry.RegisterSingleton<IToastMessenger, ToastMessengerDroid>();
            containerRegistry.RegisterSingleton<ICpuFallbackManager, CpuFallbackManagerDroid>();
            // ReferrerReporterDroid's static ReferrerReceivedSource is completed by
            // InstallReferrerBroadcastReceiver, not through this instance.
            containerRegistry.RegisterSingleton<IReferrerReporter, ReferrerReporterDroid>();
            containerRegistry.RegisterSingleton<IPhotosManager, PhotosManagerDroid>();
            containerRegistry.RegisterSingleton<IUILocationFetcher, UiLocationFetcherDroid>();
            containerRegistry.RegisterSingleton<IPurchaseManager, PurchaseManagerDroid>();
            // TimeZoneProviderDroid backs both ITimeZoneProvider and IUtcOffsetProvider through
            // two separate registrations, so consumers can ask for either interface.
            containerRegistry.RegisterSingleton<ITimeZoneProvider, TimeZoneProviderDroid>();
            containerRegistry.RegisterSingleton<IUtcOffsetProvider, TimeZoneProviderDroid>();
            containerRegistry.RegisterSingleton<IMicrophonePermissionManager, MicrophonePermissionManagerDroid>();
            // MainActivity passes incoming dynamic links through the static
            // DynamicLinkManagerBase.SetDataLink, not through the instance resolved here.
            containerRegistry.RegisterSingleton<IDynamicLinkManager, DynamicLinkManagerDroid>();
            containerRegistry.RegisterSingleton<IStreamResourceLoader, StreamResourceLoaderDroid>();
            containerRegistry.RegisterSingleton<IRunConfigurationService, RunConfigurationServiceDroid>();
            containerRegistry.RegisterSingleton<ISKFontReader, SKFontReaderDroid>();
            containerRegistry.RegisterSingleton<IMicrophoneInterface, MicrophoneInterfaceDroid>();
            // Audio playback and note playback have separate provider interfaces, each with its
            // own Android provider class.
            containerRegistry.RegisterSingleton<IAudioPlayerProvider, AudioPlayerProviderDroid>();
            containerRegistry.RegisterSingleton<INotePlayerProvider, NotePlayerProviderDroid>();
            containerRegistry.RegisterSingleton<IAppleAuthManager, AppleAuthManagerDroid>();
            // IToastMessengerForAndroid7 is registered apart from IToastMessenger, so code that
            // needs it must ask for that interface by name.
            containerRegistry.RegisterSingleton<IToastMessengerForAndroid7, ToastMessengerForAndroid7>();
            containerRegistry.RegisterSingleton<IDeviceOrientationService, DeviceOrientationServiceDroid>();
            containerRegistry.RegisterSingleton<ISecureStorageWrapper, SecureStorageWrapperDroid>();
            containerRegistry.RegisterSingleton<ISoundPlayerProvider, SoundPlayerProviderDroid>();
            containerRegistry.RegisterSingleton<IActiveActivityService, ActiveActivityServiceDroid>();
            // The audio lifecycle manager is the last mapping; any new Android service needs a
            // line here before shared code can resolve it.
            containerRegistry.RegisterSingleton<IAudioPlaybackLivecycleManager, AudioPlaybackLivecycleManagerDroid>();
        }
    }
}
