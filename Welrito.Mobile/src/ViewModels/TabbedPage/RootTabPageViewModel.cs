/*
 * Drives the root tab page through page and app lifecycle events. Each appearance or resume first
 * runs a guarded popup check and then restarts notification payload processing, while sleep
 * cancels that processing and clears the pending payload. The popup check may offer a special
 * subscription, spacing attempts more than a day apart across all instances. It then refreshes the
 * purchase state and the free-trial cancellation offer. Payloads are sent by type either to in-app
 * navigation or to opening an app store URL fetched from the backend. A pub-sub subscription made
 * during initialization keeps the microphone flag current, and destruction releases it together
 * with the cancellation source.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using NLog;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.GuidGenerator;
using Welrito.Common.NowProvider;
using Welrito.Common.TaskDelayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CustomControls.LazyViews;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Notifications;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels._Helper.AccomplishmentFetcher;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels._Helper.TabNotificationManager;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tracking.FunnelTracking;
using Welrito.Mobile.Tracking.FunnelTracking.Facebook;
using Welrito.Mobile.Views.Subscription;
using Welrito.Mobile.Views.TabbedPage;
using Welrito.Mobile.WebRequestManagement;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.TabbedPage
{
    public class RootTabPageViewModel : PrismInstrumentRequiredBaseViewModel, IApplicationLifecycleAware, IPageLifecycleAware, IFreeTrialCancellationOfferAware
    {
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;

        private readonly INotificationPayloadManager _notificationPayloadManager;
        private readonly IAccomplishmentFetcher _accomplishmentFetcher;
        private readonly IWebRequestManager _webRequestManager;
        private readonly ISpecialOfferFetcher _specialOfferFetcher;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly ITaskDelayer _taskDelayer;

        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
        private readonly INowProvider _nowProvider;

        /// <summary>
        /// Static, so it is shared by every instance in the process; it holds the time of the last
        /// popup attempt and is cleared once that time is more than one day old.
        /// </summary>
        private static DateTime? _lastPopupAttempt;
        /// <summary>
        /// Updated by the microphone request event; while true, CheckPopupAsync skips the offer
        /// popup but still refreshes the subscription state.
        /// </summary>
        private bool _isRequestMicrophone;
        /// <summary>
        /// Re-entrancy guards: a call that finds its flag already set returns at once instead of
        /// running a second time in parallel.
        /// </summary>
        private volatile bool _isInCheckPopup;
        private volatile bool _isInCheckNotification;
        private SubscriptionToken? _subscriptionToken;
        /// <summary>
        /// Starts unset and is replaced by a fresh source on each start of processing, so a cancel
        /// on sleep affects only the current processor run.
        /// </summary>
        private CancellationTokenSource _notificationProcessingCancellationSource = null!;

        public RootTabPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMobileStorageFactory mobileStorageFactory,
            IFunnelTracker funnelTracker,
            ISubscriptionsStateManager subscriptionsStateManager,
            IWebRequestManager webRequestManager,
            INotificationPayloadManager notificationPayloadManager,
            IAccomplishmentFetcher accomplishmentFetcher,
            IMainThreadService mainThreadService,
            ISpecialOfferFetcher specialOfferFetcher,
            IFacebookTracker facebookTracker,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            IPubSubEventManager pubSubEventManager,
            ITaskDelayer taskDelayer,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
            IEnvironmentProvider environmentProvider,
            INowProvider nowProvider)
            : base(navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                currentInstrumentHelper,
                mobileStorageFactory,
                mainThreadService,
                LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
            _subscriptionsStateManager = subscriptionsStateManager;
            _webRequestManager = webRequestManager;
            _notificationPayloadManager = notificationPayloadManager;
            _accomplishmentFetcher = accomplishmentFetcher;
            _specialOfferFetcher = specialOfferFetcher;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
            _pubSubEventManager = pubSubEventManager;
            _taskDelayer = taskDelayer;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
            _nowProvider = nowProvider;

            // Runs in the constructor, so both events are tracked each time this view model is
            // created.
            funnelTracker.TrackEvent("RootTabPageEvent");
            facebookTracker.TrackEvent(FacebookAppEvent.CompletedRegistration);

        }

        [ExcludeFromCodeCoverage]
        protected override async Task InternalInitializeAsync(INavigationParameters parameters)
        {
            // The token is kept so SafeDestroyAsync can dispose the subscription when the page is
            // destroyed.
            _subscriptionToken = _pubSubEventManager.SubscribeTo<MicrophoneRequestNotificationEvent, bool>(
            [ExcludeFromCodeCoverage]
            (requestMicrophone) =>
            {
                _isRequestMicrophone = requestMicrophone;
            });
            
            await base.InternalInitializeAsync(parameters).ConfigureAwait(false);
            
            _accomplishmentFetcher.Preload(this);

        }

        [ExcludeFromCodeCoverage]
        public async void OnAppearing()
        {
            await CheckPopupAsync().ConfigureAwait(false);
            StartNotificationPayloadProcessing();
        }

        [ExcludeFromCodeCoverage]
        public void OnDisappearing()
        {
        }

        private void StartNotificationPayloadProcessing()
        {
            if (_isInCheckNotification)
            {
                return;
            }

            try
            {
                _isInCheckNotification = true;
                // The previous processor run is cancelled and its source replaced, so each start
                // gets its own token and an old run cannot keep handling payloads.
                _notificationProcessingCancellationSource.QuietCancelAndDispose();
                _notificationProcessingCancellationSource = new CancellationTokenSource();
                _notificationPayloadManager.StartNotificationPayloadProcessor(ProcessNotificationPayloadAsync, _notificationProcessingCancellationSource.Token);
            }
            catch(Exception exception)
            {
                Logger.Error(exception, "error when processing notification");
            }
            finally
            {
                // Cleared as soon as the start call returns, so the flag only blocks overlapping
                // start calls, not overlapping processor runs.
                _isInCheckNotification = false;
            }

        }

        [ExcludeFromCodeCoverage]
        public async void OnResume()
        {
            await CheckPopupAsync().ConfigureAwait(false);
            StartNotificationPayloadProcessing();
        }

        [ExcludeFromCodeCoverage]
        public void OnSleep()
        {
            // Cancels without disposing; the next StartNotificationPayloadProcessing disposes this
            // source and creates a new one.
            _notificationProcessingCancellationSource.QuietCancel();
            _notificationPayloadManager.ClearPayload();
        }

        protected override Task SafeDestroyAsync()
        {
            _subscriptionToken.QuietDispose();
            _notificationProcessingCancellationSource.QuietCancelAndDispose();
            return base.SafeDestroyAsync();
        }

        private async Task ProcessNotificationPayloadAsync(NotificationPayload payload)
        {
            switch (payload.NotificationPayloadType)
            {
                case NotificationPayloadType.Navigation:
                    // A null path means the payload has no in-app target, so nothing is navigated.
                    var innerUrl = _notificationPayloadManager.GetNavigationPath(payload);
                    if (innerUrl == null)
                    {
                        break;
                    }
                    await NavigateAsync(innerUrl).ConfigureAwait(false);
                    break;
                case NotificationPayloadType.OpenAppStore:
                    if (!_notificationPayloadManager.ShouldOpenAppStore(payload))
                    {
                        break;
                    }
                    await OpenAppstoreAsync().ConfigureAwait(false);
                    break;
                // A payload with no type set is ignored.
                case NotificationPayloadType.PayloadNotSet:
                    break;
                default:
                    // Any other type gets no action; it is logged as a warning, then tracked as
                    // handled and cleared so it is not processed again.
                    var message = $"notification payload without special action {payload.NotificationPayloadType}. Tracked only";
                    Logger.Warn(new NotificationPayloadTypeUnsupportedException(message), message);
                    _notificationPayloadManager.TrackNotificationHandledAndClearPayload();
                    break;
            }
        }

        private async Task OpenAppstoreAsync()
        {
            string? appstoreUrl;

            try
            {
                // A failed fetch is logged and the app store is not opened.
                appstoreUrl = await GetAppStoreUrlAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Getting appstore url failed");
                return;
            }

            if(!string.IsNullOrWhiteSpace(appstoreUrl))
            {
                // External mode opens the URL outside the app rather than in an embedded browser.
                await Browser.OpenAsync(appstoreUrl!, BrowserLaunchMode.External).ConfigureAwait(false);
            }
            else
            {
                // A null or blank URL, including the null returned when the response had no value,
                // is logged instead of opened.
                Logger.Error(new AppStoreUrlEmptyException("AppstoreUrl ist empty"), "AppstoreUrl ist empty");
            }
        }

        private async Task<string?> GetAppStoreUrlAsync()
        {
            // The cached request is keyed by class and method name, shows the localized generic
            // error through the default failure handlers, and has its default busy handling
            // removed.
            var response = await _webRequestManager.FetchCached(this, (client, cancellationToken) => client.GetMyAppStoreInstanceAsync(cancellationToken), nameof(RootTabPageViewModel), nameof(GetAppStoreUrlAsync))
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting current app store instance")
                .RemoveDefaultBusyHandling()
                .FetchAsync().ConfigureAwait(false);

            return response.Value?.AppStoreUrl;
        }


        private async Task CheckPopupAsync()
        {
            if (_isInCheckPopup)
            {
                return;
            }

            try
            {
                _isInCheckPopup = true;
                // The offer popup is considered only when no microphone request is pending and no
                // popup is already on the stack.
                if (!_isRequestMicrophone && PopupNavigation.Instance.PopupStack.Count == 0)
                {
                    var storage = MobileStorageFactory.LocalStorage;
                    // The very first check ever only stores this flag in local storage and shows
                    // nothing, so the offer can appear from the following check onward.
                    if (storage.GetBool("first-popup-attempt") == null)
                    {
                        storage.SetBool("first-popup-attempt", true);
                    }
                    else
                    {
                        var now = _nowProvider.Now();

                        // Example: last attempt day 1 at 10:00; at day 2 10:01 it is older than a
                        // day, so it is cleared and a new attempt runs; at day 2 09:59 it stays
                        // set and the popup is skipped.
                        if (_lastPopupAttempt.HasValue && _lastPopupAttempt.Value < now - TimeSpan.FromDays(1))
                        {
                            _lastPopupAttempt = null;
                        }

                        if (_lastPopupAttempt == null)
                        {
                            // Set before any await, so an attempt that is cancelled, fails or
                            // shows no popup still counts toward the one-day spacing.
                            _lastPopupAttempt = now;

                            // The three tasks run at the same time; WhenAll makes the popup appear
                            // no sooner than 3000 ms after the check starts, and a cancelled delay
                            // ends in the OperationCanceledException catch below.
                            var delayTask = _taskDelayer.DelayAsync(3000, RequestsCancellationToken);
                            var getSpecialOfferProductTask = _specialOfferFetcher.GetActiveOfferSubscriptionProductModelAsync(this);
                            var isUserPremiumTask = _subscriptionsStateManager.HasActiveSubscriptionAsync(this);

                            await Task.WhenAll(delayTask, getSpecialOfferProductTask, isUserPremiumTask)
                                .ConfigureAwait(false);

                            var specialOfferProduct = getSpecialOfferProductTask.Result;
                            // The offer is shown only to users without an active subscription,
                            // when an offer exists and its free trial was not cancelled.
                            if (isUserPremiumTask.Result == false && specialOfferProduct != null &&
                                !specialOfferProduct.FreeTrialWasCanceled)
                            {
                                //we want OfferSubscriptionPopupPage to be created after RootTabPage initialized its tabs
                                await CheckPageLoadedAsync().ConfigureAwait(false);

                                // The popup is recorded as the referrer before navigating to the
                                // offer page.
                                _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer
                                    .PopupOnRootTabPage);
                                await NavigateAsync(nameof(OfferSubscriptionPopupPage), new NavigationParameters
                                {
                                    {
                                        "SpecialOfferProductNavigationParam",
                                        specialOfferProduct
                                    }
                                }).ConfigureAwait(false);
                            }
                        }
                    }
                }

                // Runs whether or not the popup branch ran, so each appearance or resume refreshes
                // the purchase state and the free-trial cancellation offer.
                var isUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(this).ConfigureAwait(false);
                await _subscriptionsStateManager.NotifyPurchaseDoneAsync(isUserPremium).ConfigureAwait(false);

                await _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                //ignore navigating away
            }
            catch(Exception e)
            {
                Logger.Error(e, "Something went wrong getting subscription state");
            }
            finally
            {
                _isInCheckPopup = false;
            }
        }

        private async Task CheckPageLoadedAsync()
        {
            // Waits only when the main page is a NavigationPage showing RootTabPage and the
            // current tab holds a lazy view; in any other case it returns at once.
            if (Application.Current.MainPage is NavigationPage navigationPage && navigationPage.CurrentPage is RootTabPage tabPage)
            {
                var view = tabPage.CurrentTabView.TabViewContent;
                if (view is BaseLazyViewWithParentPage lazyView)
                {
                    // Polls every 100 ms until the lazy view reports it is loaded; a cancelled
                    // delay throws, and CheckPopupAsync swallows that as navigating away.
                    while (!lazyView.IsLoaded)
                    {
                        if (RequestsCancellationToken.IsCancellationRequested)
                        {
                            return;
                        }
                        await _taskDelayer.DelayAsync(100, RequestsCancellationToken).ConfigureAwait(false);
                    }
                }
            }
        }

        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            // Runs the same offer check that CheckPopupAsync runs, this time on demand through the
            // IFreeTrialCancellationOfferAware callback.
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }
    }

    /// <summary>
    /// Carries only a message, so a missing app store URL can be logged as a typed error.
    /// </summary>
    internal class AppStoreUrlEmptyException : MessageOnlyException
    {
        public AppStoreUrlEmptyException(string errorMessage) : base(errorMessage)
        {
        }
    }

    internal class NotificationPayloadTypeUnsupportedException : MessageOnlyException
    {
        public NotificationPayloadTypeUnsupportedException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
