/*
 * Backs a page that presents one special-offer subscription product, received through a navigation
 * parameter, and lets the user buy it, restore purchases, open the terms or switch to the full
 * subscription list. InternalInitializeAsync stores the product in _specialOfferProduct, and
 * LoadProducts, StartTimer and the subscribe command all read that shared field afterwards.
 * LoadProducts turns the product's micro-unit prices into two display strings. A one-second
 * countdown runs only when the offer ends within 48 hours. Page and app lifecycle callbacks start
 * and stop it, and each start recomputes the remaining time from the clock.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Common.NowProvider;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using LogManager = NLog.LogManager;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class OfferNewSubscriptionPageViewModel : PrismInstrumentRequiredBaseViewModel, IApplicationLifecycleAware, IPageLifecycleAware, INavigatedAware
    {
        /// <summary>
        /// Key under which the caller must pass the SpecialOfferProductModel;
        /// InternalInitializeAsync leaves the page when it is absent.
        /// </summary>
        public const string SpecialOfferNavParamKey = "SpecialOfferNavParamKey";

        private readonly IPurchaseManager _purchaseManager;
        private readonly INowProvider _nowProvider;
        private readonly IDispatcher _dispatcher;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

        /// <summary>
        /// Serializes LoadProducts, which runs from both InternalInitializeAsync and OnResume, so
        /// the two price properties are written together.
        /// </summary>
        private readonly object _productsLock = new object();

        private SpecialOfferProductModel _specialOfferProduct;
        private StoppableTimer? _specialOfferTimer;
        /// <summary>
        /// Remaining offer time. StartTimer sets it from the clock, then each tick lowers it by one
        /// second instead of rereading the clock.
        /// </summary>
        private TimeSpan _specialOfferTimespan;

        private string _countdownDescription;
        public string CountdownDescription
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

        private string _imageUrl;
        public string ImageUrl
        {
            get => _imageUrl;
            private set => SetProperty(ref _imageUrl, value);
        }

        private string _realPriceDescription;
        public string RealPriceDescription
        {
            get => _realPriceDescription;
            private set => SetProperty(ref _realPriceDescription, value);
        }

        private string _discountedPriceDescription;
        public string DiscountedPriceDescription
        {
            get => _discountedPriceDescription;
            private set => SetProperty(ref _discountedPriceDescription, value);
        }

        private ICommand _restorePurchasesCommand;
        public ICommand RestorePurchasesCommand
        {
            get
            {
                // RestoreSubscriptionsAsync returning true opens the success popup and false opens
                // the failure popup. Any exception shows its own message through HandleError.
                return _restorePurchasesCommand ?? (_restorePurchasesCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(RestorePurchasesCommand)), async () =>
                {
                    try
                    {
                        bool succeed = await _purchaseManager.RestoreSubscriptionsAsync().ConfigureAwait(false);
                        if (succeed)
                        {
                            await NavigateAsync("SubscriptionRestoreSuccessPopUpPage").ConfigureAwait(false);
                        }
                        else
                        {
                            await NavigateAsync("SubscriptionRestoreFailedPopUpPage").ConfigureAwait(false);
                        }
                    }
                    catch (Exception exception)
                    {
                        HandleError(exception.Message,
                            "error when handling restore purchases", exception);
                    }
                }));
            }
        }

        private ICommand _termsAndConditionsCommand;
        public ICommand TermsAndConditionsCommand
        {
            get
            {
                // The terms address is itself a localized resource, so each language can point to
                // its own page.
                return _termsAndConditionsCommand ?? (_termsAndConditionsCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(TermsAndConditionsCommand)),
                    () => Launcher.OpenAsync(new Uri(ResxHelper.Localize("TermsOfServiceUri")))));
            }
        }

        private ICommand _subscribeCommand;
        public ICommand SubscribeCommand
        {
            get
            {
                return _subscribeCommand ?? (_subscribeCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SubscribeCommand)), async () =>
                {
                    // The success popup is reached only when PurchaseAsync returns without
                    // throwing. An OperationCanceledException ends the command with nothing shown
                    // or logged.
                    try
                    {
                        await _purchaseManager
                            .PurchaseAsync(_specialOfferProduct.PurchasableProduct)
                            .ConfigureAwait(false);

                        await NavigateAsync("SubscriptionSuccessPopUpPage").ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (PurchaseException exception)
                    {
                        // Known purchase failures get specific handling. Anything not listed falls
                        // to the default branch with the generic message and the product id in the
                        // log text.
                        switch (exception.ExceptionType)
                        {
                            case PurchaseExceptionType.PaymentPendingError:
                                // The hint text is chosen per store: Android gets the Google
                                // wording, every other platform the Apple wording.
                                await DisplayAlertAsync(ResxHelper.Localize("PaymentPendingHintTitle"),
                                        DeviceInfo.Platform == DevicePlatform.Android
                                        ? ResxHelper.Localize("PaymentPendingHintMessageGoogle")
                                        : ResxHelper.Localize("PaymentPendingHintMessageApple"),
                                        ResxHelper.Localize("PaymentPendingHintOkButton"));
                                break;
                            case PurchaseExceptionType.UserCancelled:
                                // A user cancelling the purchase is not an error, so only a
                                // behavior event is recorded and no alert appears.
                                BehaviorTracker.LogEvent(
                                    "PurchaseHelper",
                                    "PURCHASE_CANCELLED",
                                    new()
                                    {
                                        { "method", "Purchase" }
                                    });
                                break;
                            case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                                // The exception's own message serves as both the shown text and
                                // the logged text.
                                HandleError(exception.Message,
                                    exception.Message, exception);
                                break;
                            default:
                                HandleError(
                                    ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                                    "Something went wrong creating subscription. PurchasedProduct (" +
                                    _specialOfferProduct?.PurchasableProduct.Id +
                                    ")", exception);
                                break;
                        }
                    }
                    catch (Exception exception)
                    {
                        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                            "Something went wrong creating subscription. PurchasedProduct (" +
                            _specialOfferProduct?.PurchasableProduct.Id + ")", exception);
                    }
                }));
            }
        }

        public string FooterText
        {
            get
            {
                {
                    // Android gets its own subscription description; every other platform shares
                    // one text.
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        return ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescriptionAndroid");
                    }

                    return ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescription");
                }
            }
        }

        private ICommand _seeAllSubscriptionCommand;
        public ICommand SeeAllSubscriptionCommand
        {
            get
            {
                return _seeAllSubscriptionCommand ?? (_seeAllSubscriptionCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SeeAllSubscriptionCommand)), async () =>
                {
                    // This page's name is passed into the see-all page's navigation parameters.
                    await NavigateAsync("SeeAllSubscriptionPage", SeeAllSubscriptionPageViewModel.CreateNavigationParameters("OfferNewSubscriptionPage"));
                }));
            }
        }

        public OfferNewSubscriptionPageViewModel(
            BaseServicesProvider baseServicesProvider,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IPurchaseManager purchaseManager,
            INowProvider nowProvider,
            IDispatcher dispatcher,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager)
            : base(baseServicesProvider, currentInstrumentHelper, LogManager.GetCurrentClassLogger())
        {
            _purchaseManager = purchaseManager;
            _nowProvider = nowProvider;
            _dispatcher = dispatcher;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }

        protected override async Task InternalInitializeAsync(INavigationParameters parameters)
        {
            // The referrer is registered before the parameter check, so it is added even when the
            // page then leaves for lack of an offer.
            _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.OfferPage);

            // The generic TryGetValue writes straight into the field. Without the offer, price
            // loading and the countdown are skipped and the page goes back.
            if (!parameters.TryGetValue(SpecialOfferNavParamKey, out _specialOfferProduct))
            {
                Logger.Error("this is showing offer subscription page without special offer. Invalid state");
                await DefaultGoBackAsync().ConfigureAwait(false);
                return;
            }

            Title = _specialOfferProduct.Title;
            ImageUrl = _specialOfferProduct.Image;
            // Prices load before the timer starts, and both need _specialOfferProduct set above.
            LoadProducts();

            StartTimer();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Another page can send this flag as true when navigating back here, and this page
            // then leaves as well. The task is discarded, so OnNavigatedTo returns at once.
            if (parameters.TryGetValue("GoBackAfterPopupClosedNavigationParam", out bool goBackAfterPopupClosed)
                && goBackAfterPopupClosed)
            {
                _ = DefaultGoBackAsync();
            }
        }

        public void OnResume()
        {
            // Restarting takes the remaining time from the clock again, so time spent while the
            // app slept is taken into account.
            StartTimer();

            // An empty RealPriceDescription means the earlier load did not finish, for example
            // because it threw, so only then are prices loaded again.
            if (string.IsNullOrWhiteSpace(RealPriceDescription))
            {
                LoadProducts();
            }
        }

        public void OnSleep()
        {
            StopTimer();
        }

        public void OnAppearing()
        {
            StartTimer();
        }

        public void OnDisappearing()
        {
            StopTimer();
        }

        /// <summary>
        /// Without a positive introductory price (null, zero or negative), MicrosPrice is treated
        /// as the discounted price and doubled to give the other one. For example, 4,990,000 micros
        /// gives 4.99 in DiscountedPriceDescription and 9.98 in RealPriceDescription. With an
        /// introductory price, MicrosPrice goes to RealPriceDescription and the introductory price
        /// to DiscountedPriceDescription.
        /// </summary>
        private void LoadProducts()
        {
            lock (_productsLock)
            {
                try
                {
                    // The symbol comes from the product's currency code and is used only in the
                    // discounted-price text.
                    string currencySymbol = CurrencySymbolMapper.GetCurrencySymbol(_specialOfferProduct.CurrencyCode);
                    double priceInSpecialOffer;
                    double realPrice;
                    if (_specialOfferProduct.PurchasableProduct.IntroductoryMicrosPrice is not > 0)
                    {
                        realPrice = _specialOfferProduct.MicrosPrice / 1000000.0;
                        priceInSpecialOffer = realPrice * 2;
                    }
                    else
                    {
                        priceInSpecialOffer = _specialOfferProduct.MicrosPrice / 1000000.0;
                        realPrice = _specialOfferProduct.PurchasableProduct.IntroductoryMicrosPrice.Value / 1000000.0;
                    }

                    // Formatted with two decimals in the current culture, with no currency symbol.
                    RealPriceDescription = $"{priceInSpecialOffer:F2}";
                    DiscountedPriceDescription = ResxHelper.Localize("SimpleSubscriptionPageAnnuallyPricing", realPrice.ToString("F2"), currencySymbol);
                }
                catch (AndroidStoreException androidStoreException)
                {
                    // Shows the store's localized message. The follow-up action then either opens
                    // the Play Store or goes back, depending on IsRedirectToPlayStore, which is
                    // also passed on to HandleError.
                    HandleError(androidStoreException.LocalizedMessage,
                        androidStoreException.Message, androidStoreException,
                        async () =>
                        {
                            if (androidStoreException.IsRedirectToPlayStore)
                            {
                                await AndroidStoreException.OpenPlayStoreAsync(Logger).ConfigureAwait(true);
                            }
                            else
                            {
                                await DefaultGoBackAsync().ConfigureAwait(true);
                            }
                        },
                        androidStoreException.IsRedirectToPlayStore);
                }
                catch (Exception exception)
                {
                    // Any other failure shows the generic message, and the page then goes back,
                    // because it has no prices to offer.
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        "Something went wrong handling product infos", exception, () =>
                        {
                            _ = DefaultGoBackAsync();
                        });
                }
            }
        }

        /// <summary>
        /// The countdown stays hidden when there is no clock value or end date, or when more than
        /// 48 hours remain. For example, an end date 30 hours away sets a 30:00:00 span and shows
        /// the countdown.
        /// </summary>
        void StartTimer()
        {
            DateTime? currentTime = _nowProvider?.Now();
            if (currentTime == null || _specialOfferProduct?.EndOfferDate == null || (_specialOfferProduct.EndOfferDate - currentTime)?.TotalHours > 48)
            {
                IsCountdownVisible = false;
                return;
            }

            _specialOfferTimespan = _specialOfferProduct.EndOfferDate.Value - currentTime.Value;
            CountdownDescription = GetCountdownTimerText(_specialOfferTimespan);
            IsCountdownVisible = true;

            // OnAppearing and OnResume can both call StartTimer. Stopping the previous timer keeps
            // two timers from lowering the shared span twice per second.
            StopTimer();

            // Each one-second tick on the dispatcher shows the current span and then subtracts one
            // second. Once the span reaches zero or less, the countdown hides and the timer stops
            // itself.
            _specialOfferTimer = new StoppableTimer(_dispatcher, TimeSpan.FromSeconds(1), () =>
            {
                CountdownDescription = GetCountdownTimerText(_specialOfferTimespan);
                IsCountdownVisible = true;
                _specialOfferTimespan -= TimeSpan.FromSeconds(1);

                if (_specialOfferTimespan.TotalSeconds <= 0)
                {
                    IsCountdownVisible = false;
                    _specialOfferTimer?.Stop();
                }
            }, false);
            _specialOfferTimer.Start();
        }

        private void StopTimer()
        {
            _specialOfferTimer?.Stop();
        }

        /// <summary>
        /// Minutes and seconds come from the TimeSpan components, and hours from TotalHours, so
        /// whole days fold into the hour count. For example, 30h 5m 7s gives "30 : 05 : 07". Below
        /// ten hours, "hh" keeps a leading zero, so 3h 5m 7s gives "03 : 05 : 07".
        /// </summary>
        private static string GetCountdownTimerText(TimeSpan remainingTimeSpan)
        {
            var localizedTimeSpan = $"{remainingTimeSpan:mm' : 'ss}";

            int hours = (int)remainingTimeSpan.TotalHours;
            var hoursString = (hours < 10 ? remainingTimeSpan.ToString(@"hh") : hours.ToString());

            return $"{hoursString} : {localizedTimeSpan}";
        }
    }
}
