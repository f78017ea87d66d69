/*
 * Presents a time-limited special subscription offer and lets the user buy it, restore earlier
 * purchases or read the terms. InternalInitializeAsync requires the offer in the navigation
 * parameters. It then shows the offer's image and title, loads store products to compute the
 * yearly saving against the monthly plan, and starts a countdown. The countdown only shows when
 * the offer ends within 48 hours. The page and app lifecycle callbacks stop and restart that
 * one-second timer. Resuming also retries the product load if no price text has been produced yet.
 * SubscribeCommand buys the offer's product and maps each kind of purchase failure to an alert, a
 * tracking event or the generic error handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class OfferSubscriptionPageViewModel : PrismInstrumentRequiredBaseViewModel, IApplicationLifecycleAware, IPageLifecycleAware, INavigatedAware
    {
        /// <summary>
        /// Navigation parameter key that must carry the SpecialOfferProductModel. Without it the
        /// page goes back immediately.
        /// </summary>
        public const string SpecialOfferNavParamKey = "SpecialOfferNavParamKey";
        private readonly IPricingManager _pricingManager;
        private readonly IPurchaseManager _purchaseManager;
        private readonly INowProvider _nowProvider;
        private SpecialOfferProductModel _specialOfferProduct;

        /// <summary>
        /// Only one timer is kept. StartTimer stops the previous one before replacing it.
        /// </summary>
        private StoppableTimer _specialOfferTimer;
        /// <summary>
        /// Remaining offer time. It is recomputed from the clock on every StartTimer and reduced by
        /// one second on each tick.
        /// </summary>
        private TimeSpan _specialOfferTimespan;
        private string _countdownDescription;
        private bool _isCountdownVisible;
        private string _imageUrl;
        private string _offerDescription;
        private string _realPriceDescription;
        private string _discountedPriceDescription;

        /// <summary>
        /// remaining time to start the countdown. Update only required if <see cref="IsCountdownVisible"/> is true
        /// </summary>
        public string CountdownDescription
        {
            get => _countdownDescription;
            private set => SetProperty(ref _countdownDescription, value);
        }

        /// <summary>
        /// true if countdown is visible
        /// </summary>
        public bool IsCountdownVisible
        {
            get => _isCountdownVisible;
            private set => SetProperty(ref _isCountdownVisible, value);
        }

        public string ImageUrl
        {
            get => _imageUrl;
            private set => SetProperty(ref _imageUrl, value);
        }

        public string OfferDescription
        {
            get => _offerDescription;
            private set => SetProperty(ref _offerDescription, value);
        }

        public string RealPriceDescription
        {
            get => _realPriceDescription;
            private set => SetProperty(ref _realPriceDescription, value);
        }

        public string DiscountedPriceDescription
        {
            get => _discountedPriceDescription;
            private set => SetProperty(ref _discountedPriceDescription, value);
        }

        private ICommand _restorePurchasesCommand;
        public ICommand RestorePurchasesCommand => _restorePurchasesCommand ?? (_restorePurchasesCommand =
                 new BusinessAwareDelegateCommand(this, GetCommandName(nameof(RestorePurchasesCommand)),
                     async () =>
                     {
                         try
                         {
                             // A true result from RestoreSubscriptionsAsync leads to the success
                             // popup. False leads to the failure popup.
                             if (await _purchaseManager.RestoreSubscriptionsAsync().ConfigureAwait(false))
                             {
                                 await NavigateAsync("SubscriptionRestoreSuccessPopUpPage")
                                     .ConfigureAwait(false);
                             }
                             else
                             {
                                 await NavigateAsync("SubscriptionRestoreFailedPopUpPage")
                                     .ConfigureAwait(false);
                             }
                         }
                         catch (Exception e)
                         {
                             // Any exception from restoring or navigating is reported through
                             // HandleError, with the exception message shown to the user.
                             HandleError(e.Message, "error when handling restore purchases", e);
                         }
                     }));

        private ICommand _termsAndConditionsCommand;
        public ICommand TermsAndConditionsCommand => _termsAndConditionsCommand ?? (_termsAndConditionsCommand =
                                                         new BusinessAwareDelegateCommand(this,
                                                             GetCommandName(nameof(TermsAndConditionsCommand)),
                                                             () => DeviceService.OpenUri(new Uri(ResxHelper.Localize("TermsOfServiceUri")))));

        private ICommand _subscribeCommand;
        public ICommand SubscribeCommand => _subscribeCommand ?? (_subscribeCommand =
                new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SubscribeCommand)),
                async () =>
                {
                    try
                    {
                        // The success popup opens only if PurchaseAsync completes without
                        // throwing.
                        await _purchaseManager.PurchaseAsync(_specialOfferProduct.PurchasableProduct, false, CancellationToken.None).ConfigureAwait(false);
                        await NavigateAsync("SubscriptionSuccessPopUpPage").ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (PurchaseException e)
                    {
                        // Each purchase failure type gets its own handling. Unlisted types fall to
                        // the default case and show the generic error.
                        switch (e.ExceptionType)
                        {
                            case PurchaseExceptionType.PaymentPendingError:
                                // A pending payment is not treated as an error. The user gets a
                                // hint whose text differs between the Google and Apple stores.
                                await DisplayAlertAsync(ResxHelper.Localize("PaymentPendingHintTitle"),
                                    Device.RuntimePlatform == Device.Android
                                        ? ResxHelper.Localize("PaymentPendingHintMessageGoogle")
                                        : ResxHelper.Localize("PaymentPendingHintMessageApple"),
                                    ResxHelper.Localize("PaymentPendingHintOkButton"));
                                break;
                            case PurchaseExceptionType.UserCancelled:
                                // A user cancelling the purchase dialog only produces a tracking
                                // event, with nothing shown to the user.
                                BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED", new Dictionary<string, object> { { "method", "Purchase" } });
                                break;
                            case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                                // For missing Google Play services, the exception's own message is
                                // both shown and logged.
                                HandleError(e.Message, e.Message, e);
                                break;
                            default:
                                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                                    "Something went wrong creating subscription. PurchasedProduct (" +
                                    _specialOfferProduct?.PurchasableProduct.Id + ")", e);
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                            "Something went wrong creating subscription. PurchasedProduct (" +
                            _specialOfferProduct?.PurchasableProduct.Id + ")", e);
                    }
                }));

        /// <summary>
        /// footer description below
        /// </summary>
        public string FooterText => Device.RuntimePlatform == Device.Android ?
            ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescriptionAndroid")
            : ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescription");

        /// <summary>
        /// Serializes LoadProductsAsync, so the load started during initialization and the one
        /// retried in OnResume run one at a time.
        /// </summary>
        private readonly AsyncMutex _productsMutex = new AsyncMutex();
        /// <inheritdoc />
        public OfferSubscriptionPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            ICurrentInstrumentHelper currentInstrumentHelper, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            IPricingManager pricingManager, IPurchaseManager purchaseManager, INowProvider nowProvider, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
            currentInstrumentHelper, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _pricingManager = pricingManager;
            _purchaseManager = purchaseManager;
            _nowProvider = nowProvider;
        }

        /// <inheritdoc />
        protected override async Task InternalInitializeAsync(INavigationParameters parameters)
        {
            // Without the offer the page cannot show anything. It logs, goes back, and skips both
            // the product load and the timer.
            if (!parameters.TryGetValue(SpecialOfferNavParamKey, out _specialOfferProduct))
            {
                Logger.Error("this is showing offer subscription page without special offer. Invalid state");
                await DefaultGoBackAsync().ConfigureAwait(false);
                return;
            }

            ImageUrl = _specialOfferProduct.Image;
            Title = _specialOfferProduct.Title;

            // Product prices are loaded before the countdown starts. If the load fails, StartTimer
            // still runs afterwards.
            await LoadProductsAsync().ConfigureAwait(false);
            StartTimer();
        }

        /// <inheritdoc />
        public void OnNavigatedFrom(INavigationParameters parameters) { }
        /// <inheritdoc />
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // A popup can return with this flag set to true to make this page close as well. The
            // go-back call is not awaited.
            if (parameters.TryGetValue("GoBackAfterPopupClosedNavigationParam", out bool goBack) && goBack)
            {
                DefaultGoBackAsync();
            }
        }

        /// <inheritdoc />
        public void OnResume()
        {
            StartTimer();

            // OfferDescription is only set after a successful product load, so blank text means a
            // retry is due. The load runs without being awaited.
            if (string.IsNullOrWhiteSpace(OfferDescription)) //no product has been loaded yet
                LoadProductsAsync().ConfigureAwait(true);
        }
        /// <inheritdoc />
        public void OnSleep()
        {
            StopTimer();
        }

        /// <inheritdoc />
        public void OnAppearing()
        {
            StartTimer();
        }

        /// <inheritdoc />
        public void OnDisappearing()
        {
            StopTimer();
        }


        /// <summary>
        /// Compares twelve monthly payments with the offer's yearly price and fills the three price
        /// texts. Any failure shows an error and, unless a Play Store redirect is offered, goes
        /// back.
        /// </summary>
        private Task LoadProductsAsync()
        {
            return _productsMutex.LockAsync(async () =>
            {
                try
                {
                    var products = await _purchaseManager.GetProductsAsync(RequestsCancellationToken).ConfigureAwait(false);
                    // Single throws if no product, or more than one product, has the monthly
                    // identifier. That lands in the generic catch below, which goes back.
                    var productMonthly = products.Single(x => x.Id == _pricingManager.GetMonthlyIdentifier());

                    var currency = CurrencySymbolMapper.GetCurrencySymbol(_specialOfferProduct.CurrencyCode);
                    // Prices are in micros, where 1,000,000 micros is one currency unit. For
                    // example, a monthly price of 9,990,000 micros gives 9.99 × 12 = 119.88 per
                    // year. An offer of 59,990,000 micros gives 59.99, so 59.89 is passed to
                    // RoundUpToNearestTen.
                    var amountInMonth = productMonthly.MicrosPrice * 12 / 1_000_000d;
                    var amountInYear = _specialOfferProduct.MicrosPrice / 1_000_000d;
                    var savingAmount =
                        MathHelper.RoundUpToNearestTen(amountInMonth - amountInYear); // round to nearest 10

                    OfferDescription = ResxHelper.Localize("OfferSubscriptionSavingDescription", savingAmount, currency);
                    // The crossed-out price is the yearly cost when paying monthly. It has two
                    // decimals and no currency symbol, unlike the discounted text.
                    RealPriceDescription = amountInMonth.ToString("F2");
                    DiscountedPriceDescription =
                        ResxHelper.Localize("SimpleSubscriptionPageAnnuallyPricing", amountInYear.ToString("F2"), currency);
                }
                catch (AndroidStoreException androidStoreException)
                {
                    // Store errors show their localized message. The dismissal callback opens the
                    // Play Store when the exception asks for a redirect, and goes back otherwise.
                    // The redirect flag is also passed to HandleError.
                    HandleError(androidStoreException.LocalizedMessage, androidStoreException.Message, androidStoreException, async () =>
                    {
                        if (androidStoreException.IsRedirectToPlayStore)
                        {
                            await androidStoreException.OpenPlayStoreAsync().ConfigureAwait(true);
                        }
                        else
                        {
                            await DefaultGoBackAsync().ConfigureAwait(true);
                        }
                    }, androidStoreException.IsRedirectToPlayStore);
                }
                catch (Exception e)
                {
                    // Any other failure, including the Single mismatch above, shows the generic
                    // message and goes back once it is dismissed.
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        "Something went wrong handling product infos",
                        e, () => DefaultGoBackAsync());
                }
            });
        }

        /// <summary>
        /// Shows the countdown only when the clock, the device service and an offer end date are
        /// all present and the offer ends within 48 hours. For example, an end 30 hours away shows
        /// the countdown; one 50 hours away hides it.
        /// </summary>
        private void StartTimer()
        {
            var currentDateTime = _nowProvider?.Now();
            if (!currentDateTime.HasValue || DeviceService == null ||
                _specialOfferProduct?.EndOfferDate == null || (_specialOfferProduct.EndOfferDate.Value-currentDateTime.Value).TotalHours> 48)
            {
                IsCountdownVisible = false;
                return;
            }

            // The remaining time comes from the clock, not from the last tick, so time spent
            // stopped (asleep or off-screen) is accounted for.
            _specialOfferTimespan = _specialOfferProduct.EndOfferDate.Value - currentDateTime.Value;
            CountdownDescription = GetCountdownTimerText(_specialOfferTimespan);
            IsCountdownVisible = true;

            // Called from initialization, OnResume and OnAppearing, so the old timer is stopped
            // before a new one replaces it. Otherwise several timers would tick the same
            // countdown.
            StopTimer();

            // Each tick shows the current value and then subtracts a second. With 3 seconds left,
            // the ticks show 00 : 00 : 03, then :02, then :01, then hide and stop the timer, so
            // zero is never displayed.
            _specialOfferTimer = new StoppableTimer(TimeSpan.FromSeconds(1), () =>
            {
                CountdownDescription = GetCountdownTimerText(_specialOfferTimespan);
                IsCountdownVisible = true;
                _specialOfferTimespan = _specialOfferTimespan - TimeSpan.FromSeconds(1);

                if (_specialOfferTimespan.TotalSeconds <= 0)
                {
                    IsCountdownVisible = false;
                    _specialOfferTimer?.Stop();
                }
            }, DeviceService, false);

            _specialOfferTimer.Start();
        }

        private void StopTimer()
        {
            _specialOfferTimer?.Stop();
        }

        private static string GetCountdownTimerText(TimeSpan remainingTimeSpan)
        {
            // Hours come from TotalHours, so days are folded into the hour count. Below 10 hours
            // the "hh" format zero-pads them. For example, 5 h 7 m 9 s gives "05 : 07 : 09", and 1
            // day 6 h 5 m 9 s gives "30 : 05 : 09".
            var hours = (int)remainingTimeSpan.TotalHours;
            var hoursText = hours < 10 ? remainingTimeSpan.ToString("hh") : hours.ToString();

            return $"{hoursText} : {remainingTimeSpan:mm' : 'ss}";
        }
    }
}
