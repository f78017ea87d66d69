/*
 * Presents a discounted one-year subscription during onboarding. Products are loaded on
 * initialization and on resume until the discounted offer is set. Both the discounted and the
 * regular one-year product must be found, otherwise the user is sent on to the final onboarding
 * step. The store's micro prices become annual prices, from which the text properties derive
 * monthly prices, a short form and the percentage saved; RaisePropertyChanged refreshes them once
 * prices are set. Subscribing records a referrer and buys the offer, while skip and back open a
 * confirmation popup, and closing that popup can lead on to final onboarding through
 * OnNavigatedTo.
 */
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.Onboarding.SpecialOffer
{
    public class OnboardingSpecialOfferPageViewModel : PrismViewModelBase, IInitializeAsync, IApplicationLifecycleAware, INavigatedAware
    {
        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly IPurchaseManager _purchaseManager;
        private readonly IPricingManager _pricingManager;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
        /// <summary>
        /// Serializes product loads, so InitializeAsync and OnResume never fetch at the same time.
        /// </summary>
        private readonly AsyncMutex _productsMutex = new AsyncMutex();
        /// <summary>
        /// The discounted one-year product. It is null until loaded, and once it is set every later
        /// LoadProductsAsync call returns at once.
        /// </summary>
        private IPurchasableProduct _offer;
        /// <summary>
        /// Annual prices in currency units, both 0 until products load.
        /// </summary>
        private double _discountedPriceAnnually;
        private double _nonDiscountedPriceAnnually;
        /// <summary>
        /// Two fixed decimals for every price shown, e.g. 4.99.
        /// </summary>
        private const string PriceFormatter = "F2";
        private string _currencySymbol;
        private ICommand _skipCommand;
        private ICommand _subscribeCommand;

        public OnboardingSpecialOfferPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IOnboardingNavigator onboardingNavigator,
            IPurchaseManager purchaseManager,
            IPricingManager pricingManager,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
            IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _onboardingNavigator = onboardingNavigator;
            _purchaseManager = purchaseManager;
            _pricingManager = pricingManager;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }

        /// <summary>
        /// Skip does not leave the page directly; it goes through DefaultGoBackAsync, which opens
        /// the confirmation popup.
        /// </summary>
        public ICommand SkipCommand => _skipCommand ?? (_skipCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SkipCommand)),
            DefaultGoBackAsync));

        public string NonDiscountedPriceMonthlyDescription
        {
            get
            {
                // Regular monthly price is the annual one divided by 12, rounded only by the
                // two-decimal format: 99.99 a year shows about 8.33 per month.
                return NonDiscountedPriceMonthly.ToString(PriceFormatter) + " " + _currencySymbol + " / " +
                    ResxHelper.Localize("Month");
            }
        }

        public string DiscountedPriceMonthlyDescription
        {
            get
            {
                // Number and symbol are passed separately, so the localized string decides their
                // order.
                return ResxHelper.Localize("OnboardingSpecialOfferDiscountedMonthly", DiscountedPriceMonthly.ToString(PriceFormatter), _currencySymbol);
            }
        }

        public string NonDiscountedPriceAnnuallyDescription
        {
            get
            {
                return _nonDiscountedPriceAnnually.ToString(PriceFormatter) + _currencySymbol + " / " + ResxHelper.Localize("SubscriptionPageYearLabel");
            }
        }

        private double NonDiscountedPriceMonthly => _nonDiscountedPriceAnnually / 12;

        public string DiscountedPriceAnnuallyDescription
        {
            get
            {
                return _discountedPriceAnnually.ToString(PriceFormatter) + _currencySymbol + " / " + ResxHelper.Localize("SubscriptionPageYearLabel");
            }
        }

        public string DiscountedPriceMonthlyDescriptionShort
        {
            get
            {
                // Below 1000 the full monthly price is shown with two decimals.
                if (DiscountedPriceMonthly < 1000)
                {
                    return DiscountedPriceMonthly.ToString(PriceFormatter) + _currencySymbol + " / " + ResxHelper.Localize("Month");
                }

                // Larger prices are shown in thousands, or in millions once the rounded value
                // reaches a million: a rounded value of 45000 shows 45k, and one of 2000000 shows
                // 2m.
                var priceMonthlyRoundedDown = MathHelper.RoundDownToNearest(DiscountedPriceMonthly, 1000);
                var unit = "k";
                var displayedValue = priceMonthlyRoundedDown / 1000;
                if (priceMonthlyRoundedDown / 1000000 >= 1)
                {
                    unit = "m";
                    displayedValue = priceMonthlyRoundedDown / 1000000;
                }

                return $"{displayedValue}{unit} {_currencySymbol} / {ResxHelper.Localize("Month")}";
            }
        }

        public string DiscountDescription
        {
            get
            {
                // Percent saved, rounded to the nearest ten: 99.99 regular and 59.99 discounted
                // gives 40.004%, shown as 40. Before products are loaded the regular price is 0,
                // so nothing is shown until the prices are known.
                if (_nonDiscountedPriceAnnually <= 0)
                {
                    return string.Empty;
                }

                var discountPercent = (int)MathHelper.RoundToNearest(((_nonDiscountedPriceAnnually - _discountedPriceAnnually) / _nonDiscountedPriceAnnually) * 100, 10);
                return ResxHelper.Localize("OnboardingSpecialOfferDiscount", discountPercent);
            }
        }

        /// <summary>
        /// Truncated to whole cents rather than rounded: 59.99 / 12 = 4.99916…, times 100 floored
        /// to 499, gives 4.99.
        /// </summary>
        private double DiscountedPriceMonthly => Math.Floor((_discountedPriceAnnually / 12) * 100) / 100;

        public ICommand SubscribeCommand => _subscribeCommand ?? (_subscribeCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SubscribeCommand)),
            () => PurchaseSubscriptionAsync(false)));

        public string FooterText
        {
            get
            {
                // Android gets its own subscription terms text, and every other platform shares
                // one.
                if (Device.RuntimePlatform == Device.Android)
                {
                    return ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescriptionAndroid");
                }
                return ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescription");
            }
        }

        public Task InitializeAsync(INavigationParameters parameters)
        {
            // The page's initialization waits for the first product load.
            return LoadProductsAsync();
        }

        public void OnResume()
        {
            // Not awaited; LoadProductsAsync returns at once whenever _offer is already set.
            LoadProductsAsync();
        }

        public void OnSleep()
        {

        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Set when returning from the skip confirmation popup; true moves on to final
            // onboarding.
            if (parameters.TryGetValue("GoBackAfterPopupClosedNavigationParam", out bool goBackAfterPopupClosed) && goBackAfterPopupClosed)
            {
                await _onboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Back navigation, like Skip, opens the skip confirmation popup instead of leaving the
        /// page.
        /// </summary>
        protected override Task DefaultGoBackAsync()
        {
            return NavigateAsync("ConfirmationSkipSpecialOfferPopupPage");
        }

        /// <summary>
        /// Only called with false in this class, so the referrer recorded is always the special
        /// offer page one.
        /// </summary>
        private async Task PurchaseSubscriptionAsync(bool isFromAreYouSureDialog)
        {
            try
            {
                var referrer = isFromAreYouSureDialog ? SubscriptionStartedReferrer.OnboardingSpecialOffer_ReopenAreYouSureDialog : SubscriptionStartedReferrer.OnboardingSpecialOfferPage;
                // The referrer is recorded before the purchase starts, so it stays set even if the
                // purchase fails or is cancelled.
                _subscriptionStartedReferrerManager.AddReferrer(referrer);
                await _purchaseManager.PurchaseAsync(_offer, true, CancellationToken.None).ConfigureAwait(false);
                // Reached only when PurchaseAsync completes without throwing.
                await NavigateAsync("SubscriptionSuccessPopUpPage").ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Do nothing, as the user cancelled the purchase
            }
            catch (PurchaseException e)
            {
                // A pending payment shows a store-specific hint, not an error. A user-cancel
                // exception is only tracked, missing Google Play services shows the exception's
                // own message, and any other purchase error shows the generic message and logs the
                // offer id.
                if (e.ExceptionType == PurchaseExceptionType.PaymentPendingError)
                {
                    await DisplayAlertAsync(ResxHelper.Localize("PaymentPendingHintTitle"), Device.RuntimePlatform == Device.Android ? ResxHelper.Localize("PaymentPendingHintMessageGoogle") : ResxHelper.Localize("PaymentPendingHintMessageApple"), ResxHelper.Localize("PaymentPendingHintOkButton"));
                }
                else if (e.ExceptionType == PurchaseExceptionType.UserCancelled)
                {
                    BehaviorTracker.LogEvent(
                        "PurchaseHelper",
                        "PURCHASE_CANCELLED",
                        new Dictionary<string, object> { ["method"] = "Purchase" });
                }
                else if (e.ExceptionType == PurchaseExceptionType.GooglePlayServicesNotAvailable)
                {
                    HandleError(e.Message, e.Message, e);
                }
                else
                {
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"Something went wrong creating subscription. PurchasedProduct ({_offer?.Id})", e);
                }
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"Something went wrong creating subscription. PurchasedProduct ({_offer?.Id})", e);
            }
        }

        private Task LoadProductsAsync()
        {
            if (_offer != null)
            {
                return Task.CompletedTask;
            }

            return _productsMutex.LockAsync(async () =>
            {
                try
                {
                    var products = await _purchaseManager.GetProductsAsync(RequestsCancellationToken).ConfigureAwait(false);
                    // Products are matched by the identifiers the pricing manager supplies; a null
                    // product list leaves both matches null.
                    _offer = products?.FirstOrDefault(x => x.Id == _pricingManager.GetDiscountedOneYearIdentifier());
                    var nonDiscountedOffer = products?.FirstOrDefault(x => x.Id == _pricingManager.GetOneYearWithoutFreeTrialIdentifier());

                    if (_offer == null || nonDiscountedOffer == null)
                    {
                        Logger.Error("failed to get required products");
                        // Without both products no price can be shown, so the page hands over to
                        // final onboarding.
                        await _onboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(false);
                        return;
                    }

                    _currencySymbol = CurrencySymbolMapper.GetCurrencySymbol(_offer.CurrencyCode);
                    // Store prices come in millionths: 59990000 becomes 59.99.
                    _discountedPriceAnnually = _offer.MicrosPrice / 1000000d;
                    _nonDiscountedPriceAnnually = nonDiscountedOffer.MicrosPrice / 1000000d;

                    // Each description is computed on read, so these notifications make bound
                    // views read them again with the loaded prices.
                    RaisePropertyChanged(nameof(DiscountedPriceMonthlyDescription));
                    RaisePropertyChanged(nameof(DiscountedPriceMonthlyDescriptionShort));
                    RaisePropertyChanged(nameof(DiscountedPriceAnnuallyDescription));
                    RaisePropertyChanged(nameof(DiscountDescription));
                    RaisePropertyChanged(nameof(NonDiscountedPriceMonthlyDescription));
                    RaisePropertyChanged(nameof(NonDiscountedPriceAnnuallyDescription));
                    RaisePropertyChanged(nameof(DiscountDescription));
                }
                catch (AndroidStoreException androidStoreException)
                {
                    // Shows the store error's localized message. The callback then either opens
                    // the Play Store or moves on to final onboarding, as the exception's flag
                    // decides.
                    HandleError(androidStoreException.LocalizedMessage, androidStoreException.Message, androidStoreException, async () =>
                    {
                        if (androidStoreException.IsRedirectToPlayStore)
                        {
                            await androidStoreException.OpenPlayStoreAsync().ConfigureAwait(true);
                        }
                        else
                        {
                            await _onboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(true);
                        }
                    }, androidStoreException.IsRedirectToPlayStore);
                }
                catch (Exception e)
                {
                    // Any other failure shows the generic error and then moves on to final
                    // onboarding, so the page is not left without prices.
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something went wrong loading productinfos", e, async () =>
                    {
                        await _onboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(false);
                    });
                }
            });
        }
    }
}
