/*
 * View model of the root tab page. The constructor records a funnel event and an Adjust event. The
 * first navigation to the page waits three seconds, opens SubscriptionPage for users without an
 * active subscription while a special offer is active, and then reports the premium state. Every
 * navigation to the page and every resume restarts notification payload processing with a new
 * cancellation token, and sleep cancels that token and clears the payload. Each payload is handled
 * by type: navigation, opening the app store URL in the external browser, or logging a warning.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DryIoc;
using NLog;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.Permission.PhotosManager;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Notifications;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tracking.FunnelTracking;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Essentials;
using Xamarin.Forms;
using Prism.DryIoc;
using Prism.Ioc;
using Application = Xamarin.Forms.Application;

namespace Welrito.Mobile.ViewModels.TabbedPage
{
    public class RootCustomTabPageViewModel : PrismInstrumentRequiredBaseViewModel, INavigatedAware, IApplicationLifecycleAware
    {
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly INotificationPayloadManager _notificationPayloadManager;
        private readonly IWebRequestManager _webRequestManager;

        /// <summary>
        /// Replaced on each start and cancelled before each restart and on sleep, so the newest
        /// token is the only one not yet cancelled.
        /// </summary>
        private CancellationTokenSource _notificationProcessingCancellationSource;

        private bool _isFirstNavigatedTo = true;

        public RootCustomTabPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMobileStorageFactory mobileStorageFactory,
            IFunnelTracker funnelTracker,
            IAdjustTracker adjustTracker,
            ISubscriptionsStateManager subscriptionsStateManager,
            IWebRequestManager webRequestManager,
            INotificationPayloadManager notificationPayloadManager) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, currentInstrumentHelper, mobileStorageFactory)
        {
            _subscriptionsStateManager = subscriptionsStateManager;
            _webRequestManager = webRequestManager;
            _notificationPayloadManager = notificationPayloadManager;

            funnelTracker.TrackEvent("RootTabPageEvent");
            adjustTracker.Track(TaltatraAdjustEvent.RootTabPage);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (_isFirstNavigatedTo)
            {
                // The flag is cleared before the first await, so navigating to the page again
                // during the delay does not repeat the subscription check.
                _isFirstNavigatedTo = false;
                try
                {
                    // Cancelling RequestsCancellationToken throws OperationCanceledException,
                    // which is swallowed. That skips the subscription steps, but notification
                    // processing below still starts.
                    await Task.Delay(3000, RequestsCancellationToken);
                    
                    bool hasActiveSubscription = await _subscriptionsStateManager.HasUserActiveSubscriptionAsync(this);

                    // Navigation happens only when both conditions hold, and the premium check
                    // below runs either way.
                    if (!hasActiveSubscription && _subscriptionsStateManager.IsAnySpecialOfferActive())
                    {
                        await NavigateAsync("SubscriptionPage");
                    }
                    bool isUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(this);
                    await _subscriptionsStateManager.NotifyPurchaseDoneAsync(isUserPremium);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Something went wrong getting subscription state");
                }
            }
            // Runs on every navigation to the page, including the first, after the subscription
            // steps have finished.
            StartNotificationPayloadProcessing();
        }

        private void StartNotificationPayloadProcessing()
        {
            // The previous processor's token is cancelled before a new source replaces it.
            _notificationProcessingCancellationSource?.Cancel();
            _notificationProcessingCancellationSource = new CancellationTokenSource();

            _notificationPayloadManager.StartNotificationPayloadProcessor(ProcessNotificationPayloadAsync, _notificationProcessingCancellationSource.Token);
        }

        public void OnResume()
        {
            StartNotificationPayloadProcessing();
        }

        public void OnSleep()
        {
            _notificationProcessingCancellationSource?.Cancel();
            // Clearing the payload on sleep means a payload is not handled again when processing
            // restarts on resume.
            _notificationPayloadManager.ClearPayload();
        }

        /// <summary>
        /// A Navigation payload with a null path, an OpenAppStore payload that ShouldOpenAppStore
        /// rejects, and PayloadNotSet all do nothing. Only unknown types call
        /// TrackNotificationHandledAndClearPayload here.
        /// </summary>
        private async Task ProcessNotificationPayloadAsync(NotificationPayload payload)
        {
            switch (payload.NotificationPayloadType)
            {
                case NotificationPayloadType.Navigation:
                    string navigationPath = _notificationPayloadManager.GetNavigationPath(payload);

                    if (navigationPath == null)
                    {
                        break;
                    }

                    await NavigateAsync(navigationPath);
                    break;
                case NotificationPayloadType.OpenAppStore:
                    bool shouldOpenAppstore = _notificationPayloadManager.ShouldOpenAppStore(payload);

                    if (!shouldOpenAppstore)
                    {
                        break;
                    }

                    await OpenAppstoreAsync();
                    break;
                case NotificationPayloadType.PayloadNotSet:
                    break;
                default:
                    string message = $"notification payload without special action {payload.NotificationPayloadType}. Tracked only";
                    Logger.Warn(new MessageOnlyException(message), message);
                    _notificationPayloadManager.TrackNotificationHandledAndClearPayload();
                    break;
            }
        }

        private async Task OpenAppstoreAsync()
        {
            string url;
            try
            {
                // Any exception from the fetch is logged and the method returns without opening
                // anything.
                url = await GetAppStoreUrlAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Getting appstore url failed");
                return;
            }
          
            // A null URL, including one that results from a null store instance, and a whitespace
            // URL are logged instead of being opened.
            if (!String.IsNullOrWhiteSpace(url))
            {
                await Browser.OpenAsync(url, BrowserLaunchMode.External);
            }
            else
            {
                Logger.Error(new MessageOnlyException("AppstoreUrl ist empty"), "AppstoreUrl ist empty");
            }
        }

        private async Task<string> GetAppStoreUrlAsync()
        {
            AppStoreInstance currentAppstoreInstance = await _webRequestManager
                .FetchCached(this, (client, cancellationToken) => client.GetMyAppStoreInstanceWithHttpMessagesAsync(cancellationToken: cancellationToken), "AskForReviewPageViewModel", "GetAppStoreUrlAsync")
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting current app store instance")
                .RemoveDefaultBusyHandling()
                .FetchAndGetAsync();

            return currentAppstoreInstance?.AppStoreUrl;
        }
    }
}
