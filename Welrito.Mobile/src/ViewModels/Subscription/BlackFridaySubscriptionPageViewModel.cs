/*
 * Drives a time-limited special-offer subscription page. Initialization requires a
 * SpecialOfferProductModel from the navigation parameters, records the offer page as the
 * subscription referrer, then loads store products to compare twelve monthly payments with the
 * offer price. A one-second countdown runs only while the offer ends within 48 hours. The
 * countdown is started and stopped by the page and app lifecycle callbacks. Subscribe, restore and
 * terms commands pass store results and errors to navigation, alerts or the shared HandleError
 * path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Prism.AppModel;
using Prism.Common;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Navigation;
using Welrito.ScoresParser.Entity;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class BlackFridaySubscriptionPageViewModel : PrismInstrumentRequiredBaseViewModel, IApplicationLifecycleAware,
        IPageLifecycleAware, INavigatedAware
    {
        /// <summary>
        /// Serializes LoadProductsAsync, so that a reload from OnResume cannot interleave with the
        /// load started during initialization.
        /// </summary>
        private readonly AsyncMutex _productsMutex = new AsyncMutex();

        private readonly IPricingManager _pricingManager;
        private readonly IPurchaseManager _purchaseManager;
        private readonly INowProvider _nowProvider;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

        /// <summary>
        /// Navigation parameter key under which the calling page must pass the
        /// SpecialOfferProductModel; without it, initialization logs an error and leaves the page.
        /// </summary>
        public const string SpecialOfferNavParamKey = "SpecialOfferNavParamKey";
        private SpecialOfferProductModel? _specialOfferProduct;
        private StoppableTimer? _specialOfferTimer;
        /// <summary>
        /// Remaining offer time shown by the countdown; StartTimer recomputes it from the current
        /// time, and each timer tick lowers it by one second.
        /// </summary>
        private TimeSpan? _specialOfferTimespan;

        private string? _countdownDescription;

        public string? CountdownDescription
        {
            get => _countdownDescription;
            private set => SetProperty(ref _countdownDescription, value);
        }

        private bool _isCountdownVisible;

        public bool IsCountdownVisible
        {
            get => _isCountdownVisible;
            private set => SetProperty(ref _isCountdownVisible, value);
        }

        private string? _offerDescription;

        public string? OfferDescription
        {
            get => _offerDescription;
            private set => SetProperty(ref _offerDescription, value);
        }

        private string? _realPriceDescription;

        public string? RealPriceDescription
        {
            get => _realPriceDescription;
            private set => SetProperty(ref _realPriceDescription, value);
        }

        private string? _discountedPriceDescription;

        public string? DiscountedPriceDescription
        {
            get => _discountedPriceDescription;
            private set => SetProperty(ref _discountedPriceDescription, value);
        }

        private ICommand? _restorePurchasesCommand;

        /// <summary>
        /// Commands are built on first access and cached by ??=, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand RestorePurchasesCommand =>
            _restorePurchasesCommand ??= new BusinessAwareDelegateCommand(this,
                GetCommandName(nameof(RestorePurchasesCommand)), RestorePurchasesHandler);

        private ICommand? _termsAndConditionsCommand;

        public ICommand TermsAndConditionsCommand =>
            _termsAndConditionsCommand ??= new BusinessAwareDelegateCommand(this,
                GetCommandName(nameof(TermsAndConditionsCommand)),
                async () => _ = await Launcher.OpenAsync(new Uri(ResxHelper.Localize("TermsOfServiceUri"))));

        private ICommand? _subscribeCommand;

        public ICommand SubscribeCommand => _subscribeCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(SubscribeCommand)), SubscribeHandler);

        /// <summary>
        /// Chooses between the Android-specific footer resource and the general one based on the
        /// running platform.
        /// </summary>
        public string FooterText =>
            (DeviceInfo.Platform == DevicePlatform.Android)
                ? ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescriptionAndroid")
                : ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescription");

        public BlackFridaySubscriptionPageViewModel(BaseServicesProvider baseServicesProvider,
            ICurrentInstrumentHelper currentInstrumentHelper, IPricingManager pricingManager,
            IPurchaseManager purchaseManager, INowProvider nowProvider,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager) : base(baseServicesProvider,
            currentInstrumentHelper, NLog.LogManager.GetCurrentClassLogger())
        {
            _pricingManager = pricingManager;
            _purchaseManager = purchaseManager;
            _nowProvider = nowProvider;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }

        protected override async Task InternalInitializeAsync(INavigationParameters parameters)
        {
            // The referrer is recorded before the parameter check, so it is added even when the
            // page then goes back for lack of an offer.
            _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer
                .OfferPage);

            // TryGetValue writes the offer straight into the field that LoadProductsAsync,
            // StartTimer and SubscribeHandler read later.
            if (!parameters.TryGetValue(SpecialOfferNavParamKey, out _specialOfferProduct))
            {
                Logger.Error("this is showing offer subscription page without special offer. Invalid state");
                await DefaultGoBackAsync().ConfigureAwait(false);
                return;
            }

            // The load is awaited before StartTimer, so the prices are requested before the
            // countdown is first computed.
            await LoadProductsAsync().ConfigureAwait(false);

            StartTimer();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // A page returning here with this flag set to true makes this page go back as well;
            // the call is not awaited.
            if (parameters.TryGetValue("GoBackAfterPopupClosedNavigationParam", out bool goBackAfterPopupClosed) &&
                goBackAfterPopupClosed)
            {
                DefaultGoBackAsync();
            }
        }

        public void OnResume()
        {
            // Recomputes the remaining time from the clock rather than continuing the old
            // countdown, which was stopped while the app slept.
            StartTimer();

            // OfferDescription is only assigned when a load succeeds, so an empty value here means
            // the prices were never loaded and need another attempt.
            if (string.IsNullOrWhiteSpace(OfferDescription))
            {
                LoadProductsAsync().ConfigureAwait(true);
            }
        }

        public void OnSleep()
        {
            StopTimer();
        }

        public void OnAppearing()
        {
            // Also runs when the page appears before initialization has stored an offer;
            // StartTimer then only hides the countdown.
            StartTimer();
        }

        public void OnDisappearing()
        {
            StopTimer();
        }

        private async Task LoadProductsAsync()
        {
            await _productsMutex.LockAsync(async () =>
            {
                try
                {
                    IEnumerable<IPurchasableProduct> products = await _purchaseManager
                        .GetProductsAsync(RequestsCancellationToken)
                        .ConfigureAwait(false);

                    // Single throws when no product, or more than one product, has the monthly
                    // identifier; the general catch below reports that and goes back.
                    var monthlyProduct = products.Single(x => x.Id == _pricingManager.GetMonthlyIdentifier());

                    // The null-forgiving operator assumes initialization stored the offer; if it
                    // did not, the resulting exception also falls into the general catch.
                    var currencySymbol = CurrencySymbolMapper.GetCurrencySymbol(_specialOfferProduct!.CurrencyCode);

                    // Prices are in micros, one millionth of a currency unit. For example, a
                    // monthly price of 4_990_000 gives 4.99 × 12 = 59.88 per year, and an offer of
                    // 29_990_000 gives 29.99.
                    var yearlyPriceCurrency = monthlyProduct.MicrosPrice * 12 / 1_000_000d;
                    var discountedPriceCurrency = _specialOfferProduct.MicrosPrice / 1_000_000d;

                    // Despite the variable name, this passes an amount, not a ratio, to
                    // MathHelper.RoundUpToNearestTen. With the figures above, it passes 59.88 -
                    // 29.99 = 29.89 and shows the result next to the currency symbol.
                    var percentDiscount =
                        MathHelper.RoundUpToNearestTen(
                            yearlyPriceCurrency - discountedPriceCurrency);

                    OfferDescription = ResxHelper.Localize("OfferSubscriptionSavingDescription", percentDiscount,
                        currencySymbol);
                    // The crossed-out yearly price is formatted with two decimals and no currency
                    // symbol, unlike the discounted price below.
                    RealPriceDescription = yearlyPriceCurrency.ToString("F2");
                    DiscountedPriceDescription = ResxHelper.Localize("SimpleSubscriptionPageAnnuallyPricing",
                        discountedPriceCurrency.ToString("F2"),
                        currencySymbol);
                }
                catch (AndroidStoreUnavailableException androidStoreException)
                {
                    // The callback chooses the follow-up action: it opens the Play Store when the
                    // exception asks for a redirect, and otherwise leaves the page.
                    HandleError(
                        androidStoreException.LocalizedMessage,
                        androidStoreException.Message,
                        androidStoreException,
                        async () =>
                        {
                            if (androidStoreException.IsRedirectToPlayStore)
                            {
                                await AndroidStoreUnavailableException.OpenPlayStoreAsync(Logger).ConfigureAwait(true);
                            }
                            else
                            {
                                await DefaultGoBackAsync().ConfigureAwait(true);
                            }
                        },
                        androidStoreException.IsRedirectToPlayStore);
                }
                catch (Exception e)
                {
                    // Any other failure, including a failed lookup of the monthly product, shows a
                    // generic localized message and leaves the page.
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        $"Something went wrong handling product infos",
                        e,
                        () => DefaultGoBackAsync());
                }
            }).ConfigureAwait(true);
        }

        private async Task RestorePurchasesHandler()
        {
            try
            {
                // A false result is not an error; it navigates to the restore-failed popup, while
                // thrown exceptions show their own message.
                var restoreWasSuccessful = await _purchaseManager.RestoreSubscriptionsAsync().ConfigureAwait(false);

                if (restoreWasSuccessful)
                {
                    await NavigateAsync(nameof(PageNames.SubscriptionRestoreSuccessPopUpPage)).ConfigureAwait(false);
                }
                else
                {
                    await NavigateAsync(nameof(PageNames.SubscriptionRestoreFailedPopUpPage)).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                HandleError(e.Message, "error when handling restore purchases", e);
            }
        }

        private async Task SubscribeHandler()
        {
            try
            {
                // The purchase uses the store product carried inside the special-offer model, not
                // the monthly product loaded for the price comparison.
                await _purchaseManager.PurchaseAsync(_specialOfferProduct!.PurchasableProduct!).ConfigureAwait(false);
                await NavigateAsync(nameof(PageNames.SubscriptionSuccessPopUpPage)).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                //ignored
            }
            catch (PurchaseException e)
            {
                switch (e.ExceptionType)
                {
                    // A pending payment is not treated as a failure; it shows a platform-specific
                    // hint that the payment is still being processed.
                    case PurchaseExceptionType.PaymentPendingError:
                        await DisplayAlertAsync(ResxHelper.Localize("PaymentPendingHintTitle"),
                            DeviceInfo.Platform == DevicePlatform.Android
                                ? ResxHelper.Localize("PaymentPendingHintMessageGoogle")
                                : ResxHelper.Localize("PaymentPendingHintMessageApple"),
                            ResxHelper.Localize("PaymentPendingHintOkButton"));
                        break;
                    // A user cancellation only records a tracking event and shows nothing.
                    case PurchaseExceptionType.UserCancelled:
                        BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED", new Dictionary<string, object>
                        {
                            { "method", "Purchase" },
                        });
                        break;
                    case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                        // For this case, the exception's own message is shown to the user rather
                        // than the generic text.
                        HandleError(e.Message, e.Message, e);
                        break;
                    default:
                        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                            $"Something went wrong creating subscription. PurchasedProduct ({_specialOfferProduct?.PurchasableProduct.Id})",
                            e);
                        break;
                }
            }
            catch (Exception exception)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    $"Something went wrong creating subscription. PurchasedProduct ({_specialOfferProduct?.PurchasableProduct.Id})",
                    exception);
            }
        }

        private void StartTimer()
        {
            var now = _nowProvider?.Now();

            // The countdown is hidden when there is no clock value, no offer, no end date, or more
            // than 48 hours remaining. For example, 49 hours left hides it, while 47 hours shows
            // it.
            if (now is null || _specialOfferProduct?.EndOfferDate is null || _specialOfferProduct.EndOfferDate.Value - now.Value > TimeSpan.FromHours(48))
            {
                IsCountdownVisible = false;
                return;
            }

            _specialOfferTimespan = _specialOfferProduct.EndOfferDate.Value - now.Value;
            CountdownDescription = GetCountdownTimerText(_specialOfferTimespan.Value);
            IsCountdownVisible = true;

            // Stops any earlier timer before replacing it, because OnAppearing and OnResume can
            // both call StartTimer and would otherwise leave two timers ticking.
            StopTimer();

            _specialOfferTimer = new StoppableTimer(Dispatcher, TimeSpan.FromSeconds(1),
                () =>
                {
                    // Each tick first displays the current remaining time and then subtracts a
                    // second. Starting from 3 seconds, the ticks display 3, 2 and 1, and the third
                    // tick reaches 0 and hides the countdown.
                    CountdownDescription = GetCountdownTimerText(_specialOfferTimespan.Value);
                    IsCountdownVisible = true;

                    _specialOfferTimespan = _specialOfferTimespan.Value.Subtract(TimeSpan.FromSeconds(1));

                    if (_specialOfferTimespan.Value.TotalSeconds <= 0)
                    {
                        IsCountdownVisible = false;

                        // The timer stops itself once time runs out, so later ticks never display
                        // negative values.
                        _specialOfferTimer?.Stop();
                    }
                });

            _specialOfferTimer.Start();
        }

        private void StopTimer()
        {
            _specialOfferTimer?.Stop();
        }

        private static string GetCountdownTimerText(TimeSpan remainingTimeSpan)
        {
            // Whole hours including days. TimeSpan's "hh" format only shows the 0–23 hour
            // component, so it is used only below ten hours, where it adds a leading zero.
            var totalHours = (int)remainingTimeSpan.TotalHours;
            string displayHours;
            if (totalHours < 10)
            {
                displayHours = remainingTimeSpan.ToString("hh");
            }
            else
            {
                displayHours = totalHours.ToString();
            }

            // Examples: 5 h 3 min 9 s gives "05 : 03 : 09", and 30 h 5 min 2 s gives "30 : 05 :
            // 02", because totalHours is 30 and the day is not lost.
            return $"{displayHours} : {remainingTimeSpan:mm' : 'ss}";
        }

    }
}
