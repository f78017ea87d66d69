/*
 * Backs a settings screen by exposing version and user-id labels, a premium flag that drives
 * several visibility properties, and lazily created commands for links, sharing, cache clearing,
 * logout, account deletion, instrument change and subscription handling. InitializeAsync reads the
 * subscription state once through BuildViewAsync and then subscribes to subscription-state change
 * events; each value that differs from the current flag updates it and rebuilds the view. Logout
 * and cache clearing share a flag that blocks back navigation while they run, and the
 * DefaultGoBackAsync override checks it. The event subscription token is disposed in
 * SafeDestroyAsync, so the handler stops reaching this view model once the page is torn down.
 */
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CacheInvalidation;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.DynamicLinking;
using Welrito.Mobile.Helper.AppInfoService;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.StoreReviews;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Xamarin.Essentials;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using static Welrito.Mobile.Helper.ResxHelper;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile
{
    public class SettingsPageViewModel : PrismViewModelBase, IFreeTrialCancellationOfferAware, IInitializeAsync
    {
        /// <summary>
        /// Added as true to the navigation parameters in ChangeInstrumentCommand, so the page that
        /// is opened can tell the navigation started here; it is public so the receiving side can
        /// read the same key.
        /// </summary>
        public const string InstrumentSelectionFromSettingKey = "InstrumentSelectionFromSettingKey";
        public string VersionLabel { get; }

        public string UserIdLabel { get; }

        /// <summary>
        /// Only BuildViewAsync assigns this, and only when the user's identity identifier is
        /// non-empty and matches one of the checked prefixes; otherwise it keeps its previous
        /// value.
        /// </summary>
        public string IdentityProviderString { get; set; }

        public bool IsShowGetPremiumHint => !IsCurrentUserPremium;


        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly IDynamicLinkShareManager _dynamicLinkShareManager;
        private readonly IToastMessenger _toastMessenger;
        private readonly IPurchaseManager _purchaseManager;
        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly ICacheInvalidator _cacheInvalidator;
        private readonly IIdentityInfoHandler _identityInfoHandler;
        private readonly IAppInfoService _appInfoService;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly IStoreReviewManager _storeReviewManager;
        /// <summary>
        /// Holds the event subscription made in InitializeAsync; it is unset before that and is
        /// disposed in SafeDestroyAsync.
        /// </summary>
        private SubscriptionToken _subscriptionToken;
        private bool _isCurrentUserPremium;
        /// <summary>
        /// These backing fields are filled on first access by the ??= getters below, so each
        /// command is built once and the same instance is returned afterwards.
        /// </summary>
        private ICommand _termsOfServiceCommand;
        private ICommand _privacyPolicyCommand;
        private ICommand _copyUserInfoCommand;
        private ICommand _logoutCommand;
        private ICommand _inviteFriendCommand;
        private ICommand _giveFeedbackCommand;
        private ICommand _helpCommand;
        private ICommand _clearCacheCommand;
        private ICommand _deleteUserCommand;
        private ICommand _changeInstrumentCommand;
        private ICommand _editProfileCommand;
        private ICommand _navigateToReferencePageCommand;
        private ICommand _manageSubscriptionCommand;
        private ICommand _restoreSubscriptionsCommand;
        private ICommand _navigateToSubscriptionPageCommand;

        private bool IsCurrentUserPremium
        {
            get => _isCurrentUserPremium;
            set
            {
                // SetProperty returns true only when the value actually changes, so the three
                // derived properties are re-announced only then; they have no fields of their own,
                // and bindings would not see them change otherwise.
                if (SetProperty(ref _isCurrentUserPremium, value))
                {
                    RaisePropertyChanged(nameof(ShowContactTeacherPremiumBadge));
                    RaisePropertyChanged(nameof(ShowManageSubscriptionButton));
                    RaisePropertyChanged(nameof(IsShowGetPremiumHint));
                }
            }
        }

        public bool ShowContactTeacherPremiumBadge => !IsCurrentUserPremium;

        /// <summary>
        /// Both conditions must hold, so a premium user on iOS gets false, and so does a
        /// non-premium user on Android.
        /// </summary>
        public bool ShowManageSubscriptionButton => DeviceService.RuntimePlatform == RuntimePlatform.Android && IsCurrentUserPremium;

        public ICommand TermsOfServiceCommand => _termsOfServiceCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () =>
        {
            DeviceService.OpenUri(new Uri(Localize("TermsOfServiceUri")));
        });

        public ICommand PrivacyPolicyCommand => _privacyPolicyCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () =>
        {
            DeviceService.OpenUri(new Uri(Localize("PrivacyPolicyUri")));
        });

        public ICommand CopyUserInfoCommand => _copyUserInfoCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            // The toast is shown only after the copy task completes, so it never appears before
            // the text is on the clipboard.
            await Clipboard.SetTextAsync(_appInfoService.Get());
            _toastMessenger.ShortAlert(Localize("SettingsPageCopiedHint"));
        });

        public ICommand LogoutCommand => _logoutCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            try
            {
                // Back navigation stays blocked while the cache is cleared and the user is logged
                // out, in that order; the finally block re-enables it even if either step throws.
                _isBackNavigationAllowed = false;
                await ClearCacheAsync().ConfigureAwait(false);
                await LogoutAsync().ConfigureAwait(false);
            }
            finally
            {
                _isBackNavigationAllowed = true;
            }
        });

        public ICommand InviteFriendCommand => _inviteFriendCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () =>
        {
            string shareTitle = Localize("SettingsPageInviteFriendsShareTitle");
            string shareMessage = Localize("SettingsPageInviteFriendsShareMessage");
            // The share task is returned rather than discarded, so the command waits for the share
            // flow to finish.
            return _dynamicLinkShareManager.SendInviteLinkAsync(shareTitle, shareMessage);
        });

        public ICommand GiveFeedbackCommand => _giveFeedbackCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () =>
        {
            _storeReviewManager.OpenStoreReviewPage();
        });

        public ICommand HelpCommand => _helpCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () => OpenInBrowserAsync("https://help.taltatra.com"));

        public ICommand ClearCacheCommand => _clearCacheCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), ClearCacheAndResetNavigationStackAsync);

        public ICommand DeleteUserCommand => _deleteUserCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), DeleteUserAsync);

        public ICommand ChangeInstrumentCommand => _changeInstrumentCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            // The navigator supplies both the page name and the parameter collection; the settings
            // key is appended to that collection before navigating.
            var (pageName, parameters) = await _onboardingNavigator.GetNavigationPathToInstrumentAsync(this, true).ConfigureAwait(false);
            parameters.Add(InstrumentSelectionFromSettingKey, true);
            await NavigateAsync(pageName, parameters).ConfigureAwait(false);
        });

        public ICommand EditProfileCommand => _editProfileCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () => NavigateAsync("EditProfilePage"));
        public ICommand NavigateToReferencePageCommand => _navigateToReferencePageCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () => NavigateAsync("ReferencePage"));

        public ICommand ManageSubscriptionCommand => _manageSubscriptionCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
            await _purchaseManager.OpenSubscriptionSettingsAsync(RequestsCancellationToken));

        /// <summary>
        /// Starts true; LogoutCommand and ClearCacheAndResetNavigationStackAsync set it to false
        /// for their duration, and DefaultGoBackAsync reads it.
        /// </summary>
        private bool _isBackNavigationAllowed = true;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

        public ICommand RestoreSubscriptionsCommand => _restoreSubscriptionsCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            try
            {
                // A true result opens the success popup and a false result opens the failure
                // popup; an exception skips both.
                bool isSubscriptionRestored = await _purchaseManager.RestoreSubscriptionsAsync().ConfigureAwait(false);
                if (isSubscriptionRestored)
                {
                    await NavigateAsync("SubscriptionRestoreSuccessPopUpPage").ConfigureAwait(false);
                }
                else
                {
                    await NavigateAsync("SubscriptionRestoreFailedPopUpPage").ConfigureAwait(false);
                }
            }
            catch (PurchaseException e)
            {
                if (e.ExceptionType == PurchaseExceptionType.GooglePlayServicesNotAvailable)
                {
                    // don't rethrow these purchase exceptions
                    HandleError(userMessage: e.Message, handlerMessage: e.Message, e);
                }
                else
                {
                    // Every other purchase exception type is rethrown unchanged, keeping its
                    // original stack trace, and exceptions of other classes are not caught here at
                    // all.
                    throw;
                }
            }
        });

        public ICommand NavigateToSubscriptionPageCommand => _navigateToSubscriptionPageCommand ??= new BusinessAwareDelegateCommand(
            this,
            GetCommandName(),
            () =>
            {
                // The referrer is registered before navigation starts, so it is already in place
                // when the subscription page opens.
                _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.Settings);
                return NavigateAsync("SimpleSubscriptionPage");
            });

        public SettingsPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IDynamicLinkShareManager dynamicLinkShareManager,
            IToastMessenger toastMessenger,
            IMobileStorageFactory mobileStorageFactory,
            IPurchaseManager purchaseManager,
            IAppInfoService appInfoService,
            IMainThreadService mainThreadService,
            IPubSubEventManager pubSubEventManager,
            IAppSettingsProvider appSettingsProvider,
            IOnboardingNavigator onboardingNavigator,
            ICacheInvalidator cacheInvalidator,
            IIdentityInfoHandler identityInfoHandler,
            ISubscriptionsStateManager subscriptionsStateManager,
            IStoreReviewManager storeReviewManager,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
            IEnvironmentProvider environmentProvider)
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                mainThreadService,
                NLog.LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
            _dynamicLinkShareManager = dynamicLinkShareManager;
            _toastMessenger = toastMessenger;
            _purchaseManager = purchaseManager;
            _appInfoService = appInfoService;
            _pubSubEventManager = pubSubEventManager;
            _onboardingNavigator = onboardingNavigator;
            _cacheInvalidator = cacheInvalidator;
            _identityInfoHandler = identityInfoHandler;
            _subscriptionsStateManager = subscriptionsStateManager;
            _storeReviewManager = storeReviewManager;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;

            // These labels are computed once and never refreshed. A missing settings object or
            // version gives "Version " with a trailing space, and a missing user gives "UserId ".
            Title = Localize("SettingsPageTitle");
            VersionLabel = "Version " + appSettingsProvider.GetAppSettings()?.AppVersion;
            UserIdLabel = $"UserId {App.User?.Id}";
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // The view is built before the subscription is made, so the flag already has its first
            // value when events begin arriving; an event raised during this await is not received.
            await BuildViewAsync();

            _subscriptionToken = _pubSubEventManager.SubscribeTo<SubscriptionStateChangedEvent, bool>(async isUserPremium =>
            {
                // An event matching the current flag is ignored to avoid a redundant rebuild. For
                // example, with the flag false, a false event returns here, while a true event
                // sets the flag and then queries the state again.
                if (isUserPremium == IsCurrentUserPremium)
                {
                    return;
                }

                IsCurrentUserPremium = isUserPremium;
                // The rebuild asks the subscriptions manager again, which may set the flag a
                // second time if its answer differs from the event value.
                await RefreshDataAsync().ConfigureAwait(false);
            });
        }

        private async Task RefreshDataAsync()
        {
            await BuildViewAsync();
        }

        private async Task BuildViewAsync()
        {
            // The premium flag is applied before the identity checks, so it updates even when the
            // method returns early below.
            bool isCurrentUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(this).ConfigureAwait(false);
            IsCurrentUserPremium = isCurrentUserPremium;

            // Lowercasing makes the prefix checks case-insensitive; a missing user or identifier
            // yields null, which the next check handles.
            string lowerCaseIdentityIdentifier = App.User?.IdentityIdentifier?.ToLower();

            if (string.IsNullOrEmpty(lowerCaseIdentityIdentifier))
            {
                return;
            }

            // The prefixes are tested in order and the first match wins. Two of them share the
            // mail text, and an identifier with no matching prefix leaves IdentityProviderString
            // unchanged. For example, "AUTH|42" lowercases to "auth|42" and gets the mail text
            // with the user's email.
            if (lowerCaseIdentityIdentifier.StartsWith("facebook"))
            {
                IdentityProviderString = Localize("SettingsPageLoggedInViaFacebook", App.User?.Email);
            }
            else if (lowerCaseIdentityIdentifier.StartsWith("apple"))
            {
                IdentityProviderString = Localize("SettingsPageLoggedInViaApple", App.User?.Email);
            }
            else if (lowerCaseIdentityIdentifier.StartsWith("anon"))
            {
                // The anonymous text is the only variant that takes no email argument.
                IdentityProviderString = Localize("SettingsPageLoggedInViaAnonym");
            }
            else if (lowerCaseIdentityIdentifier.StartsWith("auth"))
            {
                IdentityProviderString = Localize("SettingsPageLoggedInViaMail", App.User?.Email);
            }
            else if (lowerCaseIdentityIdentifier.StartsWith("pwless"))
            {
                IdentityProviderString = Localize("SettingsPageLoggedInViaMail", App.User?.Email);
            }
        }

        protected override Task DefaultGoBackAsync()
        {
            // While the flag is false, back requests finish immediately without navigating; they
            // are dropped rather than queued.
            if (!_isBackNavigationAllowed)
            {
                return Task.CompletedTask;
            }

            return base.DefaultGoBackAsync();
        }

        protected override Task SafeDestroyAsync()
        {
            // Ending the event subscription before base teardown stops later events from updating
            // this view model.
            _subscriptionToken.QuietDispose();

            return base.SafeDestroyAsync();
        }

        private async Task ClearCacheAndResetNavigationStackAsync()
        {
            try
            {
                // This follows the same blocking pattern as LogoutCommand, but it moves to the
                // final onboarding step instead of logging out. Back navigation is restored in
                // finally, even if clearing or navigation fails.
                _isBackNavigationAllowed = false;

                await ClearCacheAsync().ConfigureAwait(false);
                await _onboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(false);
            }
            finally
            {
                _isBackNavigationAllowed = true;
            }
        }

        private async Task ClearCacheAsync()
        {
            // The local cache is cleared before the remote one, and the toast appears only when
            // both calls complete without throwing.
            await _cacheInvalidator.ClearLocalCacheAsync().ConfigureAwait(false);
            await _cacheInvalidator.ClearRemoteCacheAsync().ConfigureAwait(false);

            _toastMessenger.ShortAlert(Localize("SettingsPageCacheClearedToastMessage"));
        }

        private async Task DeleteUserAsync()
        {
            // The first dialog continues only when the user picks its Yes button; any other
            // outcome records the first cancellation event and stops.
            if (!await DisplayAlertAsync(
                    Localize("DeleteUserQuestion1Title"),
                    Localize("DeleteUserQuestion1Text"),
                    Localize("DeleteUserQuestionAnswerYes"),
                    Localize("DeleteUserQuestionAnswerNo")).ConfigureAwait(false))
            {
                Track("deletion_canceled_1");
                return;
            }

            // The button order is swapped in this second dialog: the accept position holds No, so
            // a true result means the user cancelled. Deletion therefore needs Yes in a different
            // position on each dialog.
            if (await DisplayAlertAsync(
                    Localize("DeleteUserQuestion2Title"),
                    Localize("DeleteUserQuestion2Text"),
                    Localize("DeleteUserQuestionAnswerNo"),
                    Localize("DeleteUserQuestionAnswerYes")).ConfigureAwait(false))
            {
                Track("deletion_canceled_2");
                return;
            }

            // This lookup cannot be cancelled. The token is null when there is no identity info or
            // no stored tokens, and it is passed to the deletion call as is.
            var identityInfo = await _identityInfoHandler.GetIdentityInfoAsync(CancellationToken.None).ConfigureAwait(false);
            var fbToken = identityInfo?.FacebookAuthTokens?.FacebookAccessToken;

            // Server-side deletion runs first; if it throws, the tracking, local cache clearing
            // and logout that follow are skipped. Only the local cache is cleared here, with no
            // remote clear and no toast, unlike ClearCacheAsync.
            await AuthManager.ExecuteServiceAsync(client => client.DeleteUserAsync(fbToken)).ConfigureAwait(false);
            Track("deletion_done");

            await _cacheInvalidator.ClearLocalCacheAsync().ConfigureAwait(false);
            await LogoutAsync().ConfigureAwait(false);
        }

        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            // The offer manager receives this view model and decides both whether to show the
            // offer and how.
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }
    }
}
