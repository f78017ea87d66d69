using NLog;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using NLogManager = NLog.LogManager;

namespace Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation
{
    /// <summary>
    /// Runs a repeating timer that asks the current page's view model to check for a cancelled free
    /// trial, then shows either the cancellation-reason page or the subscription offer popup, at
    /// most once per successful display.
    /// </summary>
    public class FreeTrialCancellationOfferManager : IFreeTrialCancellationOfferManager
    {
        private readonly IPurchaseManager _purchaseManager;
        private readonly IDeviceService _deviceService;
        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly ISpecialOfferFetcher _specialOfferFetcher;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

        // Theory: It's actually not possible that these fields are accessed by multiple threads
        // at the same time because we check `FreeTrialCancellationCheckFlag` which can only be changed
        // in Timer.AutoResetEvent thread. Not even sure if AutoResetEvent callback thread is the same every time, so
        // keep local synchronization via `volatile` keyword until we verify that no multiple threads actually
        // can run this code.
        private volatile bool _freeTrialCancellationCheckActive = false;
        private volatile bool _freeTrialOfferPopupWasShown = false;

        /// <summary>
        /// Held as a field so the timer stays referenced while it waits; a new call replaces it
        /// after stopping the old one.
        /// </summary>
        private StoppableTimer _freeTrialCancellationTimer = null;

        private static readonly ILogger Logger = NLogManager.GetCurrentClassLogger();
        /// <summary>
        /// Delay between timer ticks; the timer repeats, so the check runs every 30 seconds while
        /// started.
        /// </summary>
        private static readonly TimeSpan WaitTimeBeforeTrialCancellationCheck = TimeSpan.FromSeconds(30);

        public FreeTrialCancellationOfferManager(
            IPurchaseManager purchaseManager,
            IDeviceService deviceService,
            IMobileStorageFactory mobileStorageFactory,
            ISpecialOfferFetcher specialOfferFetcher,
            IPubSubEventManager pubSubEventManager,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager)
        {
            _purchaseManager = purchaseManager;
            _deviceService = deviceService;
            _mobileStorageFactory = mobileStorageFactory;
            _specialOfferFetcher = specialOfferFetcher;
            _pubSubEventManager = pubSubEventManager;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }

        /// <summary>
        /// Calling this again stops the running timer first, so only one timer ever drives the
        /// check from this instance.
        /// </summary>
        public void CheckFreeTrialCancellationAndShowPopup(Page mainPage)
        {
            _freeTrialCancellationTimer?.Stop();

            // Store the reference to StoppableTimer circumvent issue where StoppableTimer would be garbage collected befor AutoResetEvent tiger occured 
            _freeTrialCancellationTimer = new StoppableTimer(
                delay: WaitTimeBeforeTrialCancellationCheck,
                action: () => PageUtilities.InvokeViewAndViewModelActionAsync<IFreeTrialCancellationOfferAware>(
                    PageUtilities.GetCurrentPage(mainPage),
                    viewModel => viewModel.OnFreeTrialCancellationCheckTriggeredAsync()),
                deviceService: _deviceService,
                repeat: true);

            _freeTrialCancellationTimer.Start();
        }

        /// <summary>
        /// Entry point called by view models on each timer tick or from other paths; returns early
        /// when a check is already in progress.
        /// </summary>
        public async Task CheckAndShowFreeTrialCancellationOfferAsync(PrismViewModelBase viewModel)
        {
            // Prevent multiple concurrent execution because `DidCancelFreeTrialAsync` is a long task and the user
            // could trigger multiple navigations between the popup. Timer would not prevent concurrent execution of the next trigger
            // because there no blocking behavior between Task.
            if (_freeTrialCancellationCheckActive)
            {
                return;
            }

            try
            {
                // Set inside the try so the finally always clears it, even when an early return or
                // an exception leaves the method.
                _freeTrialCancellationCheckActive = true;

                if (!await _purchaseManager.DidCancelFreeTrialAsync())
                {
                    return;
                }

                // The cancellation event is published on every check that finds a cancelled trial,
                // even when the popup was already shown or no offer exists.
                _pubSubEventManager.PublishEvent<TrialWasCanceledEvent, bool>(true);

                // Once a popup was navigated to, later ticks only republish the event and skip the
                // offer lookup.
                if (_freeTrialOfferPopupWasShown)
                {
                    return;
                }

                var specialOfferProduct = await _specialOfferFetcher.GetActiveOfferSubscriptionProductModelAsync(viewModel);

                // No popup without an active offer that itself reports the trial as cancelled.
                if (specialOfferProduct is null || !specialOfferProduct.FreeTrialWasCanceled)
                {
                    return;
                }

                // Current free trial cancellation reason popup should only be shown once, so check if there was an answer
                var freeTrialCancellationReasonPageAnswered = _mobileStorageFactory.LocalStorage.GetBool("FreeTrialCancellationReasonPageAnswered") == true;
                // The page name doubles as the navigation target and as the type name compared
                // against the popup stack below, so both must stay in sync with the page class
                // name.
                var trialCancelledMarketingOfferPopupPage = freeTrialCancellationReasonPageAnswered
                    ? "OfferSubscriptionPopupPage" : "FreeTrialCancellationReasonPage";

                if (freeTrialCancellationReasonPageAnswered)
                {
                    // The referrer is recorded only for the offer popup, not for the reason page.
                    _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.PopupOnCancellationCheck);
                }

                // This check could be important: There are some paths in the app which are syncronous (StartTrialButton on TabbedPageDefaultContentPage) which call
                // this method without awaiting them. Also, `PurchaseManager` is not syncronous and adds some delay. This could make it possible that the below
                // navigation gets executed at the same time for both Tasks
                var popupStack = PopupNavigation.Instance.PopupStack;
                // Only the topmost popup is compared; an identical popup further down the stack
                // does not block navigation.
                if (popupStack.Count > 0 && popupStack.Last().GetType().Name == trialCancelledMarketingOfferPopupPage)
                {
                    return;
                }

                await viewModel.NavigateAsync(trialCancelledMarketingOfferPopupPage, new NavigationParameters
                {
                    { "SpecialOfferProductNavigationParam", specialOfferProduct }
                });

                // Use a flag to prevent popup being shown multiple times (only really necessary cause of concurrent execution of run method)
                _freeTrialOfferPopupWasShown = true;
            }
            catch (OperationCanceledException)
            {
                // A cancelled navigation or fetch leaves the popup eligible again on the next
                // tick.
                _freeTrialOfferPopupWasShown = false;
            }
            catch (Exception e)
            {
                // Allow retry if error occured
                _freeTrialOfferPopupWasShown = false;

                Logger.Error(e, "Failed to check if free trial offer dialog shown be shown. Suppressing.");
            }
            finally
            {
                _freeTrialCancellationCheckActive = false;
            }
        }
    }
}
