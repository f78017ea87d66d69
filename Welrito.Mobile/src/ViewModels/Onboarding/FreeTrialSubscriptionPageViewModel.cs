/*
 * Shows the onboarding free-trial offer for the yearly subscription and lets the user buy it or
 * move on. Loading runs under a mutex and at most once successfully. It first checks whether the
 * user is already premium; a premium user is sent onward at once. Otherwise it fetches the store
 * products, picks the yearly one and builds the price text. The upgrade command buys that product,
 * and a user cancellation can open a confirm dialog that retries the purchase. Skip, back and a
 * navigation flag all lead through ContinueWithOnboardingAsync, which chooses between the social
 * proof page and the final onboarding step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.TaskDelayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.SplitTest.PromotionalOfferSplitTest;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    /// <summary>
    /// Prism calls into this view model through three interfaces: InitializeAsync for the first
    /// load, OnNavigatedTo for navigation parameters, and OnResume/OnSleep for app lifecycle
    /// events.
    /// </summary>
    public class FreeTrialSubscriptionPageViewModel : PrismViewModelBase, INavigatedAware, IInitializeAsync, IApplicationLifecycleAware
    {
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly IPurchaseManager _purchaseManager;
        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly IPricingManager _pricingManager;
        private readonly ITaskDelayer _taskDelayer;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
        private readonly IPromotionOfferSplitTestManager _promotionOfferSplitTestManager;
        /// <summary>
        /// Read once in the constructor. When true, the social proof page is never shown, and a
        /// cancelled purchase only logs the cancellation and skips the confirm dialog.
        /// </summary>
        private readonly bool _isFeatureFlagEnabled;

        /// <summary>
        /// Stays null until HandleNewProductInfosAsync finds the yearly product, so it is still
        /// null while loading or after a failed load.
        /// </summary>
        private SpecialOfferProductModel? _selectedProduct;
        /// <summary>
        /// Lets InitializeAsync and OnResume load in turn rather than at once. A caller that waits
        /// for the lock then finds _dataLoaded already set and does nothing.
        /// </summary>
        private readonly AsyncMutex _productsMutex = new AsyncMutex();
        private List<IPurchasableProduct> _purchasableProducts;

        /// <summary>
        /// Set to true as soon as a load starts and reset to false by both error handlers. This
        /// lets a later OnResume retry after a failure but not after a success.
        /// </summary>
        private bool _dataLoaded;
        private bool _userHasActiveSubscription = false;
        private string _priceText;
        public string PriceText
        {
            get =>
                _priceText;
            set =>
                SetProperty(ref _priceText, value);
        }

        private ICommand _upgradeNowCommand;
        /// <summary>
        /// Created lazily on first access and then reused. It passes false because this is a direct
        /// purchase, not a retry from the cancellation dialog.
        /// </summary>
        public ICommand UpgradeNowCommand =>
            _upgradeNowCommand ??
            (_upgradeNowCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(UpgradeNowCommand)), async () =>
            {
                await PurchaseSubscriptionAsync(_selectedProduct!, false).ConfigureAwait(false);
            }));

        private ICommand _skipCommand;
        public ICommand SkipCommand =>
            _skipCommand ??
            (_skipCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SkipCommand)), ContinueWithOnboardingAsync));

        /// <summary>
        /// Android gets its own localized footer text; every other platform shares one text.
        /// </summary>
        public string FooterText
        {
            get
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    return ResxHelper.Localize("FreeTrialSubscriptionRiskFreeAndroid");
                }

                return ResxHelper.Localize("FreeTrialSubscriptionRiskFree");
            }
        }

        private async Task ContinueWithOnboardingAsync()
        {
            // The premium check comes last, so the && short-circuits and the async call runs only
            // when the flag is off and the split test shows the promotion. For example, flag off,
            // promotion shown and user not premium leads to SocialProofPage; if any part fails,
            // the user goes to final onboarding.
            var showSocialProof = !_isFeatureFlagEnabled
                                  && _promotionOfferSplitTestManager.IsShowingPromotionalOffer()
                                  && !(await _subscriptionsStateManager.IsUserPremiumAsync(this));
            if (showSocialProof)
            {
                await NavigateAsync("SocialProofPage");
                return;
            }
            await _onboardingNavigator.NavigateToFinalOnboardingAsync(this);
        }

        public FreeTrialSubscriptionPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            ISubscriptionsStateManager subscriptionsStateManager,
            IPurchaseManager purchaseManager,
            IMainThreadService mainThreadService,
            IOnboardingNavigator onboardingNavigator,
            IPricingManager pricingManager,
            IConfigurationProvider configurationProvider,
            ITaskDelayer taskDelayer,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
            IEnvironmentProvider environmentProvider,
            IPromotionOfferSplitTestManager promotionOfferSplitTestManager)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _subscriptionsStateManager = subscriptionsStateManager;
            _purchaseManager = purchaseManager;
            _onboardingNavigator = onboardingNavigator;
            _pricingManager = pricingManager;
            _taskDelayer = taskDelayer;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
            _promotionOfferSplitTestManager = promotionOfferSplitTestManager;
            _isFeatureFlagEnabled = configurationProvider.GetConfiguration().FeatureFlagEnabled;
        }

        /// <summary>
        /// Starts a fresh load only if none has succeeded, for example after an error reset
        /// _dataLoaded. The task is not awaited; its failures are handled inside LoadDataAsync's
        /// own catch blocks.
        /// </summary>
        public void OnResume()
        {
            if (!_dataLoaded)
            {
                LoadDataAsync().ConfigureAwait(true);
            }
        }

        public void OnSleep()
        {
        }

        /// <summary>
        /// Going back does not return to the previous page; it continues the onboarding exactly
        /// like the skip command.
        /// </summary>
        protected override Task DefaultGoBackAsync()
        {
            return ContinueWithOnboardingAsync();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Prism invokes this as an async void callback. When a closing popup passes the go-back
        /// flag as true, the user continues with the onboarding.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.TryGetValue("GoBackAfterPopupClosedNavigationParam", out bool goBackAfterPopupClosed)
                && goBackAfterPopupClosed)
            {
                await ContinueWithOnboardingAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The first load; later attempts come only from OnResume.
        /// </summary>
        public Task InitializeAsync(INavigationParameters parameters)
        {
            return LoadDataAsync();
        }

        private Task LoadDataAsync()
        {
            return _productsMutex.LockAsync(async () =>
            {
                try
                {
                    // The finally block ends the busy state on every path, including the early
                    // return for subscribers and both error paths.
                    NotifyBusyStart();
                    if (!_dataLoaded)
                    {
                        _dataLoaded = true;

                        // The result is also stored in a field before the branch that may leave
                        // the page.
                        var hasActiveSubscription = await CheckIfUserHasActiveSubscriptionAsync().ConfigureAwait(false);
                        _userHasActiveSubscription = hasActiveSubscription;

                        if (_userHasActiveSubscription)
                        {
                            // An existing subscriber gets no product fetch and continues with the
                            // onboarding straight away.
                            await ContinueWithOnboardingAsync().ConfigureAwait(false);
                            return;
                        }

                        await HandleNewProductInfosAsync().ConfigureAwait(false);
                    }
                }
                catch (AndroidStoreException e)
                {
                    // The retry action opens the Play Store when the exception asks for it and
                    // otherwise continues onboarding. The same flag is passed as the last argument
                    // to HandleError.
                    _dataLoaded = false;
                    HandleError(e.LocalizedMessage, e.Message, e, async () =>
                    {
                        if (e.IsRedirectToPlayStore)
                        {
                            await e.OpenPlayStoreAsync().ConfigureAwait(true);
                        }
                        else
                        {
                            await ContinueWithOnboardingAsync().ConfigureAwait(true);
                        }
                    }, e.IsRedirectToPlayStore);
                }
                catch (Exception e)
                {
                    // Any other failure, including one escaping HandleNewProductInfosAsync, shows
                    // a generic localized message and resets the flag so a resume can retry.
                    _dataLoaded = false;
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        "Something went wrong loading productinfos", e);
                }
                finally
                {
                    NotifyBusyEnd();
                }
            });
        }

        private async Task<bool> CheckIfUserHasActiveSubscriptionAsync()
        {
            var hasActiveSubscription = await _subscriptionsStateManager.IsUserPremiumAsync(this)
                    .ConfigureAwait(false);
            // Logs a tracking event with the premium result before returning it.
            Track(new Dictionary<string, object>()
            {
                { "HasActiveSubscription", hasActiveSubscription }
            }, "CheckIfUserHasActiveSubscription");

            return hasActiveSubscription;
        }

        private async Task HandleNewProductInfosAsync()
        {
            // Only OperationCanceledException from RequestsCancellationToken is swallowed here; it
            // ends silently with no error shown and PriceText unchanged. Other exceptions reach
            // the caller.
            try
            {
                var products =
                    await _purchaseManager.GetProductsAsync(RequestsCancellationToken)
                        .ConfigureAwait(false);
                _purchasableProducts = products.ToList();
                // An empty product list shows an error whose action calls this method again, so
                // the user can retry the fetch without a full reload.
                if (_purchasableProducts == null || !_purchasableProducts.Any())
                {
                    HandleError(ResxHelper.Localize("SubscriptionPageEmptyProductInfosErrorMessage"),
                        "product infos are empty", async () => await HandleNewProductInfosAsync().ConfigureAwait(false),
                        true);
                    return;
                }

                var yearlyIdentifier = _pricingManager.GetOneYearIdentifier();
                // SingleOrDefault returns null when no product has the yearly id and throws if
                // more than one does; when called from LoadDataAsync, that throw lands in its
                // general catch.
                var yearlyOffer = _purchasableProducts.SingleOrDefault(p => p.Id == yearlyIdentifier);
                if (yearlyOffer == null)
                {
                    // The log message names the missing offer, giving "yearly offer,  are empty";
                    // the user sees the same retry error as for an empty list.
                    var offers = new StringBuilder();
                    offers.Append("yearly offer, ");
                    HandleError(ResxHelper.Localize("SubscriptionPageEmptyProductInfosErrorMessage"),
                        $"{offers} are empty", async () => await HandleNewProductInfosAsync().ConfigureAwait(false),
                        true);
                    return;
                }

                // Price and period are passed to the localized format through
                // MakeSpacesNonBreaking; they fill the two format arguments in that order.
                _selectedProduct = new SpecialOfferProductModel(yearlyOffer);
                var price = _selectedProduct!.PriceWithDuration;
                var period = _selectedProduct!.SubPrice;
                PriceText = ResxHelper.Localize("FreeTrialSubscriptionPriceText",
                    price.MakeSpacesNonBreaking(),
                    period.MakeSpacesNonBreaking());
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task PurchaseSubscriptionAsync(SpecialOfferProductModel specialOfferProductModel,
            bool isFromAreYouSureDialog)
        {
            try
            {
                // The referrer is recorded before the purchase starts. It marks whether this
                // attempt came from the cancellation dialog or from the upgrade button.
                var referrer = isFromAreYouSureDialog
                    ? SubscriptionStartedReferrer.FreeTrialSubscriptionFromAreYouSureDialog
                    : SubscriptionStartedReferrer.FreeTrialSubscription;
                _subscriptionStartedReferrerManager.AddReferrer(referrer);
                // Uses CancellationToken.None, so the purchase is not tied to the page's
                // RequestsCancellationToken.
                await _purchaseManager.PurchaseAsync(specialOfferProductModel.PurchasableProduct, true,
                    CancellationToken.None).ConfigureAwait(false);
                // The success popup opens only if PurchaseAsync finishes without throwing.
                await NavigateAsync("SubscriptionSuccessPopUpPage").ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (PurchaseException purchaseException)
            {
                switch (purchaseException.ExceptionType)
                {
                    // A pending payment only shows a hint, worded for Google on Android and for
                    // Apple elsewhere; no retry is offered.
                    case PurchaseExceptionType.PaymentPendingError:
                        await DisplayAlertAsync(
                            ResxHelper.Localize("PaymentPendingHintTitle"),
                            Device.RuntimePlatform == Device.Android
                                ? ResxHelper.Localize("PaymentPendingHintMessageGoogle")
                                : ResxHelper.Localize("PaymentPendingHintMessageApple"),
                            ResxHelper.Localize("PaymentPendingHintOkButton"));
                        break;
                    // Every user cancellation is logged first. After that, the feature flag
                    // decides whether the confirm dialog appears.
                    case PurchaseExceptionType.UserCancelled:
                        BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED",
                            new Dictionary<string, object>() { { "method", "Purchase" } });
                        if (_isFeatureFlagEnabled)
                        {
                            break;
                        }
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            // On Android only, the code waits 100 through the task delayer before
                            // showing the dialog.
                            await _taskDelayer.DelayAsync(100, CancellationToken.None)
                                .ConfigureAwait(true);
                        }
                        BehaviorTracker.LogEvent("PurchaseHelper", "FT_CANCEL_AREYOUSURE_SHOWN");
                        var tryAgain = await DisplayAlertAsync(
                            ResxHelper.Localize("FreeTrialSubscriptionCancellationTitle"),
                            ResxHelper.Localize("FreeTrialSubscriptionCancellationDescription"),
                            ResxHelper.Localize("FreeTrialSubscriptionCancellationOkButton"),
                            ResxHelper.Localize("FreeTrialSubscriptionCancellationCancelButton"))
                            .ConfigureAwait(true);

                        BehaviorTracker.LogEvent("PurchaseHelper", "FT_CANCEL_AREYOUSURE_DECIDED",
                            new Dictionary<string, object>() { { "try_again", tryAgain } });

                        // tryAgain is true when the OK button is chosen. The retry passes true and
                        // does not check it again, so each new cancellation shows the dialog once
                        // more. This repeats until the user declines or the purchase ends some
                        // other way.
                        if (tryAgain)
                        {
                            await PurchaseSubscriptionAsync(specialOfferProductModel, true)
                                .ConfigureAwait(true);
                        }

                        break;

                    case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                        // The exception's own message is used both as the user text and as the log
                        // text.
                        HandleError(purchaseException.Message, purchaseException.Message, purchaseException);
                        break;

                    default:
                        // The log text includes the product id so the failed purchase can be
                        // found.
                        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                            $"Something went wrong creating subscription. PurchasedProduct ({specialOfferProductModel?.Id})",
                            purchaseException);
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception that is not a cancellation or a PurchaseException gets the same
                // generic message and product id as the default case above.
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    $"Something went wrong creating subscription. PurchasedProduct ({specialOfferProductModel?.Id})", e);
            }
        }
    }
}
