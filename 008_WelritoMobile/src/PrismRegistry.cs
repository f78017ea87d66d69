using Prism.Ioc;
using Welrito.Common;
using Welrito.Common.GracefulExecution;
using Welrito.Common.GuidGenerator;
using Welrito.Common.NowProvider;
using Welrito.Common.TaskDelayer;
using Welrito.Mobile.Akavache;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.DisplayInformation;
using Welrito.Mobile.FacebookApi;
using Welrito.Mobile.Helper.AppVersionChecker;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.MobileStorage.Wrappers;
using Welrito.Mobile.Notifications;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.PushNotificationTagManagement;
using Welrito.Mobile.SkiaFormsIntegration.MainThreadService;
using Welrito.Mobile.SplitTest.AiTeacherFreeSplitTest;
using Welrito.Mobile.SplitTest.PromotionalOfferSplitTest;
using Welrito.Mobile.SplitTest.Utility;
using Welrito.Mobile.Tracking.FunnelTracking;
using Welrito.Mobile.ViewModels;
using Welrito.Mobile.ViewModels._Helper.InstrumentsFetcher;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.Views;
using Welrito.Mobile.Views.Onboarding;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Mobile.WebRequestManagement.Impl;
using Xamarin.Forms;

namespace Welrito.Mobile
{
    /// <summary>
    /// The app's registrations: every page something navigates to, with its view model, and every
    /// service the code injects, with the implementation the app holds. The platform registers its
    /// own implementations (PlatformInitializerDroid).
    /// </summary>
    public static class PrismRegistry
    {
        public static void Register(IContainerRegistry containerRegistry)
        {
            RegisterPages(containerRegistry);
            RegisterServices(containerRegistry);
        }

        private static void RegisterPages(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<LoadingPage, LoadingPageViewModel>();
            containerRegistry.RegisterForNavigation<InitialPage, InitialPageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingInstrumentGroupPage, OnboardingInstrumentGroupPageViewModel>();
        }

        private static void RegisterServices(IContainerRegistry containerRegistry)
        {
            // Welrito.Common
            containerRegistry.RegisterSingleton<INowProvider, DateTimeUtcNowProvider>();
            containerRegistry.RegisterSingleton<IGuidGenerator, RandomGuidGenerator>();
            containerRegistry.RegisterSingleton<IGracefulExecutor, GracefulExecutor>();
            containerRegistry.RegisterSingleton<ITaskDelayer, ProductionTaskDelayer>();
            containerRegistry.RegisterSingleton<IEnvironmentProvider, EnvironmentProvider>();

            // settings, storage, caches
            containerRegistry.RegisterSingleton<IAppSettingsProvider, ProductionAppSettingsProvider>();
            containerRegistry.RegisterSingleton<IInitialInstallAppVersionProvider, InitialInstallAppVersionProvider>();
            containerRegistry.RegisterSingleton<IStorageWrapper, StorageWrapper>();
            containerRegistry.RegisterSingleton<IMobileStorageFactory, MobileStorageFactory>();
            containerRegistry.RegisterSingleton<IAkavacheUtil, AkavacheUtil>();
            containerRegistry.RegisterSingleton<IDisplayInformationProvider, DisplayInformationProvider>();
            containerRegistry.RegisterSingleton<IMainThreadService, MainThreadService>();
            containerRegistry.RegisterSingleton<IOperatingSystemVersionProvider, OperatingSystemVersionProvider>();
            containerRegistry.RegisterSingleton<IPubSubEventManager, PubSubEventManager>();

            // server, user, configuration
            containerRegistry.RegisterSingleton<IWebRequestManager, WebRequestManager>();
            containerRegistry.RegisterSingleton<IFileDownloadManager, FileDownloadManager>();
            containerRegistry.RegisterSingleton<IConfigurationProvider, ConfigurationProvider>();
            containerRegistry.RegisterSingleton<IUserProvider, UserProvider>();
            containerRegistry.RegisterSingleton<IAdditionalFacebookTokenHandler, AdditionalFacebookTokenHandler>();
            containerRegistry.RegisterSingleton<IAdditionalUserInfosStorage, AdditionalUserInfosStorage>();
            containerRegistry.RegisterSingleton<IFacebookManager, FacebookManager>();
            containerRegistry.RegisterSingleton<IAppVersionManager, AppVersionManager>();
            containerRegistry.RegisterSingleton<INotificationPayloadManager, NotificationPayloadManager>();
            containerRegistry.RegisterSingleton<IPushNotificationTagManager, PushNotificationTagManager>();

            // instruments and onboarding
            containerRegistry.RegisterSingleton<ICurrentInstrumentHelper, CurrentInstrumentHelper>();
            containerRegistry.RegisterSingleton<IUserInstrumentsFetcher, UserInstrumentsFetcher>();
            containerRegistry.RegisterSingleton<IOnboardingNavigator, OnboardingNavigator>();

            // subscriptions, offers, split tests
            containerRegistry.RegisterSingleton<ISubscriptionsStateManager, SubscriptionsStateManager>();
            containerRegistry.RegisterSingleton<ISpecialOfferFetcher, SpecialOfferFetcher>();
            containerRegistry.RegisterSingleton<IPricingManager, PricingManager>();
            containerRegistry.RegisterSingleton<ISubscriptionStartedReferrerManager, SubscriptionStartedReferrerManager>();
            containerRegistry.RegisterSingleton<ISplitTestBranchProvider, SplitTestBranchProvider>();
            containerRegistry.RegisterSingleton<IAiTeacherFreeSplitTestManager, AiTeacherFreeSplitTestManager>();
            containerRegistry.RegisterSingleton<IPromotionOfferSplitTestManager, PromotionOfferSplitTestManager>();
            containerRegistry.RegisterSingleton<ISplitTestInitializer, SplitTestInitializer>();

            // tracking, permissions, sounds
            containerRegistry.RegisterSingleton<IFunnelTracker, FunnelTracker>();
            containerRegistry.RegisterSingleton<IAdTrackingPermissionManager, AdTrackingPermissionManager>();
            containerRegistry.RegisterSingleton<IAppSoundPlayer, AppSoundPlayer>();
        }
    }
}
