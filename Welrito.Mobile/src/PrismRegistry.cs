/*
 * Fills the Prism container for the whole app in two passes: first the pages that navigation can
 * reach, then the services that constructors receive. Each page is keyed by its bare class name,
 * and most are bound to a view model type given alongside. Services are mapped from interface to
 * implementation as container singletons, apart from one logger instance created during
 * registration. Apart from that logger, only type mappings are recorded. Pages, view models and
 * services are built when navigation or injection first asks for them.
 */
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
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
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
            // Pages and services are independent mappings, so their order is not needed for
            // correctness. What matters is that Register finishes before the first navigation,
            // because a page key or constructor interface absent from the container fails only
            // when it is requested.
            RegisterPages(containerRegistry);
            RegisterServices(containerRegistry);
        }

        /// <summary>
        /// RegisterForNavigation stores each page under its class name without the namespace, so
        /// the string passed to a navigation call must match that name exactly. Renaming a page
        /// class changes its key, and two pages with the same class name in different namespaces
        /// would compete for one key.
        /// </summary>
        private static void RegisterPages(IContainerRegistry containerRegistry)
        {
            // Registered with no view model so that the stock NavigationPage can appear by its key
            // as a segment of a navigation path, wrapping the pages after it.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            // The two-type form binds the page to the named view model explicitly, so the pairing
            // does not rely on Prism's naming convention. No view model is registered as a
            // singleton here, so each navigation to the page gets a freshly built one.
            containerRegistry.RegisterForNavigation<LoadingPage, LoadingPageViewModel>();
            containerRegistry.RegisterForNavigation<InitialPage, InitialPageViewModel>();
            // Listing this page beside the start pages has no effect on where navigation begins;
            // the navigating code decides that by key.
            containerRegistry.RegisterForNavigation<OnboardingInstrumentGroupPage, OnboardingInstrumentGroupPageViewModel>();

            // sign-in and account
            containerRegistry.RegisterForNavigation<Views.PWLess.PWLessLoginPage, ViewModels.PWLess.PWLessLoginPageViewModel>();
            // Pages outside the imported namespaces are written with their namespace, but the key
            // is still the class name alone; for example, navigating to "PWLessSignUpPage" reaches
            // this page.
            containerRegistry.RegisterForNavigation<Views.PWLess.PWLessSignUpPage, ViewModels.PWLess.PWLessSignUpPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.PWLess.CheckYourEmailPage, ViewModels.PWLess.CheckYourEmailPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Onboarding.FacebookLoginPage, ViewModels.Onboarding.FacebookLoginPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Onboarding.AppleLoginPage, ViewModels.Onboarding.AppleLoginPageViewModel>();
            // The settings page sits with the account pages here, but its key is "SettingsPage"
            // wherever the line is placed, because grouping has no effect on registration.
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Profile.SettingsPage, ViewModels.TabbedPage.Profile.SettingsPageViewModel>();

            // onboarding
            containerRegistry.RegisterForNavigation<OnboardingInstrumentTypePage, OnboardingInstrumentTypePageViewModel>();
            // Every onboarding step is a separate key, so the order in which users see the steps
            // is set by whoever navigates, not by the order of these lines.
            containerRegistry.RegisterForNavigation<OnboardingInstrumentAvailabilityPage, OnboardingInstrumentAvailabilityPageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingHintPage, OnboardingHintPageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingPreferredLearningMethodPage, OnboardingPreferredLearningMethodPageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingAgePage, OnboardingAgePageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingExperiencePage, OnboardingExperiencePageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingNoExperiencePage, OnboardingNoExperiencePageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingLearningPage, OnboardingLearningPageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingSongPage, OnboardingSongPageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingGreatChoicePage, OnboardingGreatChoicePageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingNotificationPage, OnboardingNotificationPageViewModel>();
            containerRegistry.RegisterForNavigation<OnboardingPlanPage, OnboardingPlanPageViewModel>();
            containerRegistry.RegisterForNavigation<PreloadLearnPathPage, PreloadLearnPathPageViewModel>();
            // The tab container gets a view model, while the tab views registered after it have no
            // mapped view model. Registering them lets Prism create each tab by its class name.
            containerRegistry.RegisterForNavigation<Views.TabbedPage.RootTabPage, ViewModels.TabbedPage.RootTabPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.LearnPath.LearnPathTabView>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.Challenges.ChallengesTabView>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Tuner.TunerTabView>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Tuner.TunerViolinTabView>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Profile.ProfileTabView>();
            // The free-trial and opt-in pages are separate keys, so the code that opens a trial
            // offer picks one of them by name.
            containerRegistry.RegisterForNavigation<FreeTrialSubscriptionPage, FreeTrialSubscriptionPageViewModel>();
            containerRegistry.RegisterForNavigation<OptInFreeTrialSubscriptionPage, OptInFreeTrialSubscriptionPageViewModel>();
            // The onboarding special-offer pages live in their own namespace but are keyed by
            // class name like all others, so "PromotionalPage" and "SocialProofPage" must stay
            // unique across the app.
            containerRegistry.RegisterForNavigation<Views.Onboarding.SpecialOffer.SocialProofPage, ViewModels.Onboarding.SpecialOffer.SocialProofPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Onboarding.SpecialOffer.PromotionalPage, ViewModels.Onboarding.SpecialOffer.PromotionalPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Onboarding.SpecialOffer.OnboardingSpecialOfferPage, ViewModels.Onboarding.SpecialOffer.OnboardingSpecialOfferPageViewModel>();
            // Nothing in the registration marks this page as a popup; it is mapped with the same
            // call as any full page.
            containerRegistry.RegisterForNavigation<Views.Onboarding.SpecialOffer.ConfirmationSkipSpecialOfferPopupPage, ViewModels.Onboarding.SpecialOffer.ConfirmationSkipSpecialOfferPopupPageViewModel>();

            // play
            containerRegistry.RegisterForNavigation<Views.MainPage.MainPage>();
            // Two play screens exist side by side: the plain MainPage with no mapped view model
            // and the piano variant with one. Each has its own key, so callers choose the variant
            // by name.
            containerRegistry.RegisterForNavigation<Views.MainPage.PianoMainPage, ViewModels.MainPage.PianoMainPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.MainPage.ResultsPage, ViewModels.MainPage.ResultsPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.MainPage.MainPagePopupMenu, ViewModels.MainPage.MainPagePopupMenuViewModel>();
            // The microphone permission popup is defined in a Helper namespace rather than Views,
            // yet it is navigated to by key like any page.
            containerRegistry.RegisterForNavigation<Helper.Permission.MicrophonePermissionManager.MicrophonePermissionPopUpPage, Helper.Permission.MicrophonePermissionManager.MicrophonePermissionPopUpPageViewModel>();

            // learn path
            containerRegistry.RegisterForNavigation<Views.LearnPath.LessonDetailPage, ViewModels.LearnPath.LessonDetailPageViewModel>();
            // Lesson, exam and explanation details are distinct keys, so each kind of learn-path
            // entry opens its own page and view model.
            containerRegistry.RegisterForNavigation<Views.LearnPath.ExamDetailPage, ViewModels.LearnPath.ExamDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.LearnPath.CourseSelectionPage, ViewModels.LearnPath.CourseSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.LearnPath.ExplanationDetailPage, ViewModels.LearnPath.ExplanationDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.LearnPath.AllLessonEntriesCompletedPage, ViewModels.LearnPath.AllLessonEntriesCompletedPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Feedback.FeedbackPopupPage, ViewModels.Feedback.FeedbackPopupPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Feedback.FeedbackMorePopupPage, ViewModels.Feedback.FeedbackMorePopupPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Feedback.FeedbackReviewPopupPage, ViewModels.Feedback.FeedbackReviewPopupPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Videos.VideoPage, ViewModels.Videos.VideoPageViewModel>();

            // songs
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.BrowseSongs.BrowseSongsTabView, ViewModels.TabbedPage.Activities.BrowseSongs.BrowseSongsTabViewViewModel>();
            // The premium and non-premium song-browsing views have different keys; the navigating
            // code chooses between them, not this registration.
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.BrowseSongs.NonPremiumBrowseSongsTabView, ViewModels.TabbedPage.Activities.BrowseSongs.NonPremiumBrowseSongsTabViewViewModel>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.BrowseSongs.SongDetailSheet, ViewModels.TabbedPage.Activities.BrowseSongs.SongDetailSheetViewModel>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.BrowseSongs.Details.PlaylistDetailsPage, ViewModels.TabbedPage.Activities.BrowseSongs.Details.PlaylistDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.BrowseSongs.Details.FavoriteDetailsPage, ViewModels.TabbedPage.Activities.BrowseSongs.Details.FavoriteDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.BrowseSongs.RequestSongPage, ViewModels.TabbedPage.Activities.BrowseSongs.RequestSongPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.BrowseSongs.SearchSongsPage, ViewModels.TabbedPage.Activities.BrowseSongs.SearchSongsPageViewModel>();
            // The track detail page and its popup menu are separate keys with separate view
            // models, so the menu gets no state from the page through the container.
            containerRegistry.RegisterForNavigation<Views.TrackDetailPage.TrackDetailPage, ViewModels.TrackDetailPage.TrackDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TrackDetailPage.TrackDetailPagePopupMenu, ViewModels.TrackDetailPage.TrackDetailPagePopupMenuViewModel>();

            // challenges and social
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.Challenges.ChallengesPage, ViewModels.TabbedPage.Activities.Challenges.ChallengesPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.Challenges.Leaderboard.LeaderboardPage, ViewModels.TabbedPage.Activities.Challenges.Leaderboard.LeaderboardPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Activities.Challenges.ChallengeHistory.ChallengeHistoryPage, ViewModels.TabbedPage.Activities.Challenges.ChallengeHistory.ChallengeHistoryPageViewModel>();
            // Models such as UserModel and RankedUserModel are not registered; their constructors
            // take plain values like a Guid and a nickname, which the container could not supply.
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Profile.ProfilePage, ViewModels.TabbedPage.Profile.ProfilePageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Profile.FriendsPage, ViewModels.TabbedPage.Profile.FriendsPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Profile.SearchUserPage, ViewModels.TabbedPage.Profile.SearchUserPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.TabbedPage.Profile.EditProfilePage, ViewModels.TabbedPage.Profile.EditProfilePageViewModel>();

            // subscriptions and offers
            containerRegistry.RegisterForNavigation<Views.Subscription.SimpleSubscriptionPage, ViewModels.Subscription.SimpleSubscriptionPageViewModel>();
            // Four subscription pages are registered side by side under different keys, so each
            // entry point chooses its page by name.
            containerRegistry.RegisterForNavigation<Views.Subscription.SubscriptionPage, ViewModels.Subscription.SubscriptionPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Subscription.TeacherAssistSubscriptionPage, ViewModels.Subscription.TeacherAssistSubscriptionPageViewModel>();
            // Its key, "OfferSubscriptionPage", is the string that
            // SpecialOfferProductModel.GetOfferPage returns, so renaming this page class breaks
            // the navigation that special offers use.
            containerRegistry.RegisterForNavigation<Views.Subscription.OfferSubscriptionPage, ViewModels.Subscription.OfferSubscriptionPageViewModel>();
            // The popup form of the offer page has a different key and view model; GetOfferPage
            // never returns it.
            containerRegistry.RegisterForNavigation<Views.Subscription.OfferSubscriptionPopupPage, ViewModels.Subscription.OfferSubscriptionPopupPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Subscription.FreeTrialCancellationReasonPage, ViewModels.Subscription.FreeTrialCancellationReasonPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Subscription.SubscriptionSuccessPopUpPage, ViewModels.Subscription.SubscriptionSuccessPopUpPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Subscription.SubscriptionRestoreSuccessPopUpPage, ViewModels.Subscription.SubscriptionRestoreSuccessPopUpPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Subscription.SubscriptionRestoreFailedPopUpPage, ViewModels.Subscription.SubscriptionRestoreFailedPopUpPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Referral.FriendReferralPopupPage, ViewModels.Referral.FriendReferralPopupPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Referral.FriendPassRedemptionPage, ViewModels.Referral.FriendPassRedemptionPageViewModel>();

            // teacher, support and settings
            containerRegistry.RegisterForNavigation<Views.ContactTeacher.TeacherAiPage, ViewModels.ContactTeacher.TeacherAiPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.ContactTeacher.AskTeacherPage, ViewModels.ContactTeacher.AskTeacherPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Contacts.ContactUsPage, ViewModels.Contacts.ContactUsPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Contacts.OnlineTutorInfoPage, ViewModels.Contacts.OnlineTutorInfoPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Contacts.ContactFormPage, ViewModels.Contacts.ContactFormPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Contacts.ContactFormSuccessPopupPage, ViewModels.Contacts.ContactFormSuccessPopupPageViewModel>();

            // platform-driven
            containerRegistry.RegisterForNavigation<Views.Reference.ReferencePage, ViewModels.Reference.ReferencePageViewModel>();
            // The reference pages are registered unconditionally, so they are reachable by key in
            // every build; three of them have no mapped view model.
            containerRegistry.RegisterForNavigation<Views.Reference.ReferenceButtonPage, ViewModels.Reference.ReferenceButtonPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Reference.ReferenceTouchEffectScrollViewPage>();
            containerRegistry.RegisterForNavigation<Views.Reference.ReferenceTouchEffectCollectionViewPage>();
            containerRegistry.RegisterForNavigation<Views.Reference.ReferenceTouchEffectCarouselViewPage>();
            containerRegistry.RegisterForNavigation<Views.Reference.ReferencePlaytimeDiagramPage, ViewModels.Reference.ReferencePlaytimeDiagramPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Reference.ReferenceBottomPopupPage, ViewModels.Reference.ReferenceBottomPopupPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Reference.ReferenceSkottiePage, ViewModels.Reference.ReferenceSkottiePageViewModel>();

            // play settings, calibration and tuner
            containerRegistry.RegisterForNavigation<Views.MainPage.MainPageSettingsPage, ViewModels.MainPage.MainPageSettingsPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.MainPage.TempoSelectionPopupPage, ViewModels.MainPage.TempoSelectionPopupPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.MainPage.MainPageVolumeSettingsPopupPage, ViewModels.MainPage.MainPageVolumeSettingsPopupPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.MainPage.TuneCalibrationPage, ViewModels.MainPage.TuneCalibrationPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.MainPage.MainPageAudioRecognitionIssuePopupPage, ViewModels.MainPage.MainPageAudioRecognitionIssuePopupPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.MainPage.DelayCalibrationPage, ViewModels.MainPage.DelayCalibrationPageViewModel>();
            // The violin tuner page, its explanation and its help sheet are three keys; the violin
            // tuner tab view registered earlier is a different class with its own key.
            containerRegistry.RegisterForNavigation<Views.Violin.ViolinTunerPage, ViewModels.Violin.ViolinTunerPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Violin.ViolinTunerExplanationPage, ViewModels.Violin.ViolinTunerExplanationPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Violin.ViolinTunerHelpSheet, ViewModels.Violin.ViolinTunerHelpSheetViewModel>();
        }

        /// <summary>
        /// RegisterSingleton has the container build each implementation on first request and hand
        /// that same object to every later consumer for the rest of the run. These classes
        /// therefore hold app-wide state and are shared by pages that may be alive at the same
        /// time.
        /// </summary>
        private static void RegisterServices(IContainerRegistry containerRegistry)
        {
            // Welrito.Common
            containerRegistry.RegisterSingleton<INowProvider, DateTimeUtcNowProvider>();
            // Clock, ids, delays and environment are injected, so changing any of these lines
            // changes their behaviour for every consumer at once.
            containerRegistry.RegisterSingleton<IGuidGenerator, RandomGuidGenerator>();
            containerRegistry.RegisterSingleton<IGracefulExecutor, GracefulExecutor>();
            containerRegistry.RegisterSingleton<ITaskDelayer, ProductionTaskDelayer>();
            containerRegistry.RegisterSingleton<IEnvironmentProvider, EnvironmentProvider>();

            // settings, storage, caches
            containerRegistry.RegisterSingleton<IAppSettingsProvider, ProductionAppSettingsProvider>();
            // The initial-install version provider and the storage wrapper and factory below are
            // singletons, so every reader and writer of local storage goes through the same
            // objects.
            containerRegistry.RegisterSingleton<IInitialInstallAppVersionProvider, InitialInstallAppVersionProvider>();
            containerRegistry.RegisterSingleton<IStorageWrapper, StorageWrapper>();
            // NotificationPayloadManager reads its launch counter through this factory's
            // LocalStorage, so it shares this one factory instance with every other consumer.
            containerRegistry.RegisterSingleton<IMobileStorageFactory, MobileStorageFactory>();
            containerRegistry.RegisterSingleton<IAkavacheUtil, AkavacheUtil>();
            containerRegistry.RegisterSingleton<IDisplayInformationProvider, DisplayInformationProvider>();
            containerRegistry.RegisterSingleton<IMainThreadService, MainThreadService>();
            // OperatingSystemVersionProvider has no fields and reads
            // Environment.OSVersion.VersionString on each access, so sharing one instance changes
            // nothing.
            containerRegistry.RegisterSingleton<IOperatingSystemVersionProvider, OperatingSystemVersionProvider>();
            containerRegistry.RegisterSingleton<IPubSubEventManager, PubSubEventManager>();

            // server, user, configuration
            containerRegistry.RegisterSingleton<IWebRequestManager, WebRequestManager>();
            // Web requests, file downloads, configuration and the user are each one shared
            // instance, so any state one of them keeps is seen by every consumer.
            containerRegistry.RegisterSingleton<IFileDownloadManager, FileDownloadManager>();
            containerRegistry.RegisterSingleton<IConfigurationProvider, ConfigurationProvider>();
            containerRegistry.RegisterSingleton<IUserProvider, UserProvider>();
            containerRegistry.RegisterSingleton<IAdditionalFacebookTokenHandler, AdditionalFacebookTokenHandler>();
            containerRegistry.RegisterSingleton<IAdditionalUserInfosStorage, AdditionalUserInfosStorage>();
            containerRegistry.RegisterSingleton<IFacebookManager, FacebookManager>();
            containerRegistry.RegisterSingleton<IAppVersionManager, AppVersionManager>();
            // The pending payload lives in static fields of NotificationPayloadManager, so every
            // instance would see the same payload. As a singleton it also has exactly one storage
            // factory and one behaviour tracker for counting launches and logging handled
            // notifications.
            containerRegistry.RegisterSingleton<INotificationPayloadManager, NotificationPayloadManager>();
            containerRegistry.RegisterSingleton<IPushNotificationTagManager, PushNotificationTagManager>();

            // instruments and onboarding
            containerRegistry.RegisterSingleton<ICurrentInstrumentHelper, CurrentInstrumentHelper>();
            containerRegistry.RegisterSingleton<IUserInstrumentsFetcher, UserInstrumentsFetcher>();
            containerRegistry.RegisterSingleton<IOnboardingNavigator, OnboardingNavigator>();

            // subscriptions, offers, split tests
            containerRegistry.RegisterSingleton<ISubscriptionsStateManager, SubscriptionsStateManager>();
            // Offer fetching, pricing and subscription state are singletons, so every page that
            // shows a price or an offer reads from the same instances.
            containerRegistry.RegisterSingleton<ISpecialOfferFetcher, SpecialOfferFetcher>();
            containerRegistry.RegisterSingleton<IPricingManager, PricingManager>();
            containerRegistry.RegisterSingleton<ISubscriptionStartedReferrerManager, SubscriptionStartedReferrerManager>();
            // The split-test classes are singletons, so any branch they hold in memory is the same
            // for every consumer during one run.
            containerRegistry.RegisterSingleton<ISplitTestBranchProvider, SplitTestBranchProvider>();
            containerRegistry.RegisterSingleton<IAiTeacherFreeSplitTestManager, AiTeacherFreeSplitTestManager>();
            containerRegistry.RegisterSingleton<IPromotionOfferSplitTestManager, PromotionOfferSplitTestManager>();
            containerRegistry.RegisterSingleton<ISplitTestInitializer, SplitTestInitializer>();
            containerRegistry.RegisterSingleton<IFreeTrialCancellationOfferManager, FreeTrialCancellationOfferManager>();

            // tracking, permissions, sounds
            containerRegistry.RegisterSingleton<IFunnelTracker, FunnelTracker>();
            containerRegistry.RegisterSingleton<IAdTrackingPermissionManager, AdTrackingPermissionManager>();
            containerRegistry.RegisterSingleton<IAppSoundPlayer, AppSoundPlayer>();

            // sign-in and account services
            containerRegistry.RegisterSingleton<CacheInvalidation.ICacheInvalidator, CacheInvalidation.CacheInvalidator>();
            containerRegistry.RegisterSingleton<Helper.AppInfoService.IAppInfoService, Helper.AppInfoService.AppInfoService>();

            // onboarding services
            containerRegistry.RegisterSingleton<IPromisingUserDataCollector, PromisingUserDataCollector>();
            // Helper services from namespaces that are not imported are written fully qualified;
            // the mapping works the same as for the imported ones.
            containerRegistry.RegisterSingleton<ViewModels._Helper.OnBoardingSongsFetcher.IOnboardingSongsFetcher, ViewModels._Helper.OnBoardingSongsFetcher.OnboardingSongsFetcher>();
            containerRegistry.RegisterSingleton<ViewModels._Helper.AccomplishmentFetcher.IAccomplishmentFetcher, ViewModels._Helper.AccomplishmentFetcher.AccomplishmentFetcher>();

            // play services
            containerRegistry.RegisterSingleton<IMusicXmlLoader, MusicXmlLoader>();
            // Calibration values and user settings are singletons, so the calibration pages, the
            // settings pages and the play pages all reach the same instances.
            containerRegistry.RegisterSingleton<CalibrationValueManagement.ICalibrationValueStorage, CalibrationValueManagement.CalibrationValueStorage>();
            containerRegistry.RegisterSingleton<Settings.IUserSettingsManager, Settings.UserSettingsManager>();
            containerRegistry.RegisterSingleton<Helper.SendEmailHelper.IMailSender, Helper.SendEmailHelper.MailSender>();
            // Every consumer of IAppCenterFacade receives the production facade class mapped here.
            containerRegistry.RegisterSingleton<AppCenterFacade.IAppCenterFacade, AppCenterFacade.ProductionAppCenterFacade>();

            // learn path services
            // view models that take an NLog Logger (feedback popups, lesson completed, contact teacher) share one
            containerRegistry.RegisterInstance<NLog.Logger>(NLog.LogManager.GetLogger("Welrito.Mobile.ViewModels"));
            // The NLog logger registered just above is the one object this pass creates
            // immediately, by calling LogManager.GetLogger during registration; every other line
            // only records a type to build later.
            containerRegistry.RegisterSingleton<ViewModels.LearnPath.ILearnPathProgressFetcher, ViewModels.LearnPath.LearnPathProgressFetcher>();
            containerRegistry.RegisterSingleton<ViewModels.LearnPath.LearnPathDataLoader.ILearnPathDataLoader, ViewModels.LearnPath.LearnPathDataLoader.LearnPathDataLoader>();
            containerRegistry.RegisterSingleton<ViewModels._Helper.CourseSelectionManager.ICourseSelectionManager, ViewModels._Helper.CourseSelectionManager.CourseSelectionManager>();
            containerRegistry.RegisterSingleton<ViewModels._Helper.MaxDifficultyFetcher.IMaxDifficultyFetcher, ViewModels._Helper.MaxDifficultyFetcher.MaxDifficultyFetcher>();
            // The entry and song navigators are services, not pages, so they are injected into
            // view models rather than navigated to.
            containerRegistry.RegisterSingleton<ViewModels._Helper.ActivitiesEntry.IEntryNavigator, ViewModels._Helper.ActivitiesEntry.EntryNavigator>();
            containerRegistry.RegisterSingleton<ViewModels._Helper.SongNavigator.ISongNavigator, ViewModels._Helper.SongNavigator.SongNavigator>();
            containerRegistry.RegisterSingleton<StoreReviews.IStoreReviewManager, StoreReviews.StoreReviewManager>();
            containerRegistry.RegisterSingleton<Helper.SlackService.ISlackMessageService, Helper.SlackService.SlackMessageService>();
            // The native and general video metadata services are registered under two separate
            // interfaces, so each consumer gets whichever one its constructor names.
            containerRegistry.RegisterSingleton<TaltatraVideoPlayer.INativeVideoMetadataService, TaltatraVideoPlayer.NativeVideoMetadataService>();
            containerRegistry.RegisterSingleton<TaltatraVideoPlayer.IVideoMetadataService, TaltatraVideoPlayer.VideoMetadataService>();

            // songs services
            containerRegistry.RegisterSingleton<Favorites.IFavoritesManager, Favorites.FavoritesManager>();
            // Favorites and favorite groups are separate singletons, each shared by every song
            // page that injects it.
            containerRegistry.RegisterSingleton<Favorites.IFavoritesGroupManager, Favorites.FavoritesGroupManager>();
            containerRegistry.RegisterSingleton<ViewModels._Helper.TabNotificationManager.INewSongsNotificationFetcher, ViewModels._Helper.TabNotificationManager.NewSongsNotificationFetcher>();
            containerRegistry.RegisterSingleton<ViewModels._Helper.SongNavigator.ISongNavigator, ViewModels._Helper.SongNavigator.SongNavigator>();

            // challenges and social services
            containerRegistry.RegisterSingleton<ViewModels._Helper.LeaderboardFetcher.ILeaderboardFetcher, ViewModels._Helper.LeaderboardFetcher.LeaderboardFetcher>();
            containerRegistry.RegisterSingleton<ViewModels._Helper.UserStatsFetcher.IUserStatsFetcher, ViewModels._Helper.UserStatsFetcher.UserStatsFetcher>();

            // subscriptions and offers services
            containerRegistry.RegisterSingleton<ViewModels._Helper.FreeTrialCancellation.IFreeTrialCancellationOfferManager, ViewModels._Helper.FreeTrialCancellation.FreeTrialCancellationOfferManager>();
            containerRegistry.RegisterSingleton<DynamicLinking.IDynamicLinkShareManager, DynamicLinking.DynamicLinkShareManager>();
            // IShareService is mapped to the class in Impl.Platform here, in the shared
            // registration, rather than in the platform's own registrations.
            containerRegistry.RegisterSingleton<Interfaces.IShareService, Impl.Platform.ShareService>();

            // teacher, support and settings services
            containerRegistry.RegisterSingleton<ViewModels.Contacts.TicketManager.IZendeskTicketManager, ViewModels.Contacts.TicketManager.ZendeskTicketManager>();
        }
    }
}
