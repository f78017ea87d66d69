/*
 * View model for a special-offer subscription page: it reads the offer product from navigation
 * parameters, compares its price with the store's monthly product to build saving and price texts,
 * and shows a per-second countdown when the offer ends within 48 hours. Initialization stores the
 * offer first, then loads prices through a mutex-guarded call, then starts the countdown. Page and
 * app lifecycle callbacks start and stop the same timer. Commands restore purchases, open the
 * terms page, or buy the offer, and each maps outcomes to popups, alerts or HandleError.
 */
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Commands;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Subscription;

public class ChristmasSubscriptionPageViewModel : PrismInstrumentRequiredBaseViewModel, IApplicationLifecycleAware, IPageLifecycleAware, INavigatedAware
{
    /// <summary>
    /// Callers must place a SpecialOfferProductModel under this key; without it the page logs an
    /// error and navigates back.
    /// </summary>
    public const string SpecialOfferNavParamKey = "SpecialOfferNavParamKey"; 
    /// <summary>
    /// Serializes LoadProductsAsync so the load from initialization and a reload from OnResume go
    /// through one lock.
    /// </summary>
    private readonly AsyncMutex _productsMutex = new();
    private readonly IPricingManager _pricingManager;
    private readonly IPurchaseManager _purchaseManager;
    private readonly INowProvider _nowProvider;
    private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
    private SpecialOfferProductModel? _specialOfferProduct;
    private StoppableTimer? _specialOfferTimer;
    /// <summary>
    /// Remaining offer time, set once from the clock in StartTimer and then lowered by one second
    /// on each tick rather than re-read from the clock.
    /// </summary>
    private TimeSpan _specialOfferTimespan;
    private string? _countdownDescription;
    private bool _isCountdownVisible;
    private string? _imageUrl;
    private string? _offerDescription;
    private string? _realPriceDescription;
    private string? _discountedPriceDescription;

    public string? CountdownDescription
    {
        get => _countdownDescription;
        private set => SetProperty(ref _countdownDescription, value);
    }

    public bool IsCountdownVisible
    {
        get => _isCountdownVisible;
        private set => SetProperty(ref _isCountdownVisible, value);
    }

    public string? ImageUrl
    {
        get => _imageUrl;
        private set => SetProperty(ref _imageUrl, value);
    }
    public string? OfferDescription
    {
        get => _offerDescription;
        private set => SetProperty(ref _offerDescription, value);
    }

    public string? RealPriceDescription
    {
        get => _realPriceDescription;
        private set => SetProperty(ref _realPriceDescription, value);
    }

    public string? DiscountedPriceDescription
    {
        get => _discountedPriceDescription;
        private set => SetProperty(ref _discountedPriceDescription, value);
    }

    public ChristmasSubscriptionPageViewModel(
        BaseServicesProvider baseServicesProvider,
        ICurrentInstrumentHelper currentInstrumentHelper,
        IPricingManager pricingManager,
        IPurchaseManager purchaseManager,
        INowProvider nowProvider,
        ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager
        ) : base(baseServicesProvider, currentInstrumentHelper, NLog.LogManager.GetCurrentClassLogger())
    {
        _pricingManager = pricingManager;
        _purchaseManager = purchaseManager;
        _nowProvider = nowProvider;
        _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
    }

    protected override async Task InternalInitializeAsync(INavigationParameters? parameters)
    {
        // Runs before the parameter check, so the referrer is added even when the page immediately
        // goes back.
        _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.OfferPage);

        // The offer must be stored here before LoadProductsAsync and StartTimer run, because both
        // read _specialOfferProduct.
        if (!parameters!.TryGetValue(SpecialOfferNavParamKey, out _specialOfferProduct))
        {
            Logger.Error("this is showing offer subscription page without special offer. Invalid state");
            await DefaultGoBackAsync().ConfigureAwait(false); // gets no parameters
            return;
        }

        ImageUrl = _specialOfferProduct.Image2;
        Title = _specialOfferProduct.Title;

        await LoadProductsAsync().ConfigureAwait(false);

        StartTimer();
    }

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    public void OnNavigatedTo(INavigationParameters parameters)
    {
        // True only when the key exists, holds a bool, and that bool is true; a popup can return
        // with it to make this page close too.
        var goBackParam = parameters.TryGetValue("GoBackAfterPopupClosedNavigationParam", out bool result) && result;
        if (goBackParam)
        {
            DefaultGoBackAsync();
        }
    }

    public void OnResume()
    {
        StartTimer();

        // A blank OfferDescription means no load has yet set the texts, so a resume retries the
        // load.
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
        StartTimer();
    }

    public void OnDisappearing()
    {
        StopTimer();
    }

    private Task LoadProductsAsync()
    {
        return _productsMutex.LockAsync(async () =>
        {
            try
            {
                var products = await _purchaseManager.GetProductsAsync(RequestsCancellationToken).ConfigureAwait(false);
                // Single throws when zero or several products match the monthly identifier; the
                // general catch below turns that into an error and a go-back.
                var offerProduct = products.Single(x => x.Id == _pricingManager.GetMonthlyIdentifier());
                var currencySymbol = CurrencySymbolMapper.GetCurrencySymbol(_specialOfferProduct!.CurrencyCode);
                // MicrosPrice is in millionths of the currency unit, and the monthly price is
                // multiplied by 12 to give a yearly figure: 4_990_000 micros becomes 4.99, times
                // 12 is 59.88.
                var realMonthlyPrice = (offerProduct.MicrosPrice * 12) / 1_000_000.0;
                // Offer price converted the same way, without multiplying: 29_990_000 micros gives
                // 29.99.
                var discountedMonthlyPrice = (_specialOfferProduct.MicrosPrice / 1_000_000.0);
                // With the sample numbers the difference is 59.88 - 29.99 = 29.89, which is passed
                // to MathHelper.RoundUpToNearestTen before going into the saving text.
                var amountSaved = MathHelper.RoundUpToNearestTen(realMonthlyPrice - discountedMonthlyPrice);
                OfferDescription = ResxHelper.Localize(
                    "OfferSubscriptionSavingDescription",
                    amountSaved,
                    currencySymbol);
                RealPriceDescription = realMonthlyPrice.ToString("F2");
                DiscountedPriceDescription = ResxHelper.Localize(
                    "SimpleSubscriptionPageAnnuallyPricing",
                    discountedMonthlyPrice.ToString("F2"),
                    currencySymbol);
            }
            catch (AndroidStoreUnavailableException androidStoreException)
            {
                // After the message is shown, the callback either opens the Play Store or leaves
                // the page, depending on IsRedirectToPlayStore, which is also passed as the last
                // argument.
                HandleError(
                    androidStoreException.LocalizedMessage!,
                    androidStoreException.Message,
                    androidStoreException,
                    onErrorDisplayed: async () =>
                    {
                        if (androidStoreException.IsRedirectToPlayStore)
                        {
                            await AndroidStoreUnavailableException.OpenPlayStoreAsync(Logger)
                                .ConfigureAwait(true);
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
                // Any other failure, including no matching product or a missing offer currency,
                // shows a generic message and then navigates back.
                HandleError(
                    ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    "Something went wrong handling product infos",
                    e,
                    () => {  DefaultGoBackAsync(); });
            }
        });
    }

    private void StartTimer()
    {
        var now = _nowProvider?.Now();
        // The countdown is hidden when there is no clock value, no end date, or more than 48 hours
        // left; for example, 50 hours remaining gives TotalHours 50, so it stays hidden.
        if (!now.HasValue || _specialOfferProduct?.EndOfferDate == null || (_specialOfferProduct.EndOfferDate.Value - now.Value).TotalHours > 48)
        {
            IsCountdownVisible = false;
            return;
        }

        _specialOfferTimespan = _specialOfferProduct.EndOfferDate!.Value - now.Value;
        // The text is set right away so the label is filled before the first tick, one second
        // later.
        CountdownDescription = GetCountdownTimerText(_specialOfferTimespan);
        IsCountdownVisible = true;
        // Stops any timer from an earlier start, since OnAppearing and OnResume can both call this
        // method, so only the newest timer keeps ticking.
        StopTimer();
        _specialOfferTimer = new StoppableTimer(Dispatcher, TimeSpan.FromSeconds(1), () =>
        {
            // Each tick shows the current value and then subtracts a second, so the displayed time
            // runs one step ahead of the stored span.
            CountdownDescription = GetCountdownTimerText(_specialOfferTimespan);
            IsCountdownVisible = true;
            _specialOfferTimespan = _specialOfferTimespan.Subtract(TimeSpan.FromSeconds(1));
            // Once the span reaches zero or less the countdown is hidden and the timer stops
            // itself; the next StartTimer call recomputes the span from the clock.
            if (_specialOfferTimespan.TotalSeconds <= 0)
            {
                IsCountdownVisible = false;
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
        // Truncates toward zero, so 5h 3m 7s gives 5 and 30h 3m 7s gives 30.
        var totalHours = (int)remainingTimeSpan.TotalHours;
        // Under ten hours the "hh" format pads the hour component with a zero, giving "05"; from
        // ten hours up, the whole-hour count is used, so values over a day show as "30" rather
        // than wrapping to "06".
        string hoursString = totalHours < 10
            ? remainingTimeSpan.ToString("hh") 
            : totalHours.ToString();

        // Minutes and seconds come from the TimeSpan components with literal separators, so 5h 3m
        // 7s formats as "05 : 03 : 07".
        return $"{hoursString} : {remainingTimeSpan:mm' : 'ss}";
    }



    private ICommand? _restorePurchasesCommand;
    /// <summary>
    /// Created on first access and cached with ??=, so bindings always get the same command
    /// instance.
    /// </summary>
    public ICommand RestorePurchasesCommand =>
        _restorePurchasesCommand ??= new BusinessAwareDelegateCommand(
            this,
            GetCommandName(nameof(RestorePurchasesCommand)),
            async () =>
        {
            try
            {
                bool successfully = await _purchaseManager.RestoreSubscriptionsAsync().ConfigureAwait(false);
                // The boolean result only chooses which popup to show; exceptions go to
                // HandleError with the exception message as the user-facing text.
                if (successfully)
                {
                    await NavigateAsync(NavigationPoint.SubscriptionRestoreSuccessPopUpPage).ConfigureAwait(false);
                }
                else
                {
                    await NavigateAsync(NavigationPoint.SubscriptionRestoreFailedPopUpPage).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                HandleError(e.Message, "error when handling restore purchases", e);
            }
        });

    private ICommand? _termsAndConditionsCommand;
    /// <summary>
    /// Opens the localized terms URI in the system browser through the MAUI Launcher.
    /// </summary>
    public ICommand? TermsAndConditionsCommand =>
        _termsAndConditionsCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(TermsAndConditionsCommand)), () =>
                Launcher.OpenAsync(new Uri(ResxHelper.Localize("TermsOfServiceUri"))));

    private ICommand? _subscribeCommand;
    public ICommand? SubscribeCommand =>
        _subscribeCommand ??= new BusinessAwareDelegateCommand(
            this,
            GetCommandName(nameof(SubscribeCommand)),
            async () =>
            {
                try
                {
                    // The success popup is shown only when PurchaseAsync returns without throwing.
                    await _purchaseManager.PurchaseAsync(_specialOfferProduct!.PurchasableProduct).ConfigureAwait(false);
                    await NavigateAsync(NavigationPoint.SubscriptionSuccessPopUpPage).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // no-op
                }
                catch (PurchaseException purchaseException)
                {
                    // Pending payments get a platform-specific hint and user cancellations are
                    // only tracked; neither shows an error. Missing Google Play services shows the
                    // exception's own message, and any other type shows a generic message.
                    switch (purchaseException.ExceptionType)
                    {
                        case PurchaseExceptionType.PaymentPendingError:
                            await DisplayAlertAsync(
                                ResxHelper.Localize("PaymentPendingHintTitle"),
                                Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android
                                    ? ResxHelper.Localize("PaymentPendingHintMessageGoogle")
                                    : ResxHelper.Localize("PaymentPendingHintMessageApple"),
                                ResxHelper.Localize("PaymentPendingHintOkButton")
                            ).ConfigureAwait(false);
                            break;
                        case PurchaseExceptionType.UserCancelled:
                            BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED", new Dictionary<string, object>
                                {
                                    { "method", "Purchase" }
                                });
                            break;
                        case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                            HandleError(purchaseException.Message, purchaseException.Message, purchaseException);
                            break;
                        default:
                            HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                                $"Something went wrong creating subscription. PurchasedProduct ({_specialOfferProduct?.PurchasableProduct.Id})", purchaseException);
                            break;
                    }
                }
                catch (Exception e)
                {
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        $"Something went wrong creating subscription. PurchasedProduct ({_specialOfferProduct?.PurchasableProduct.Id})", e);
                }
            });

    /// <summary>
    /// Evaluated on every read, choosing the Android text on Android and the default text on every
    /// other platform.
    /// </summary>
    public string FooterText =>
        Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android
            ? ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescriptionAndroid")
            : ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescription");
}
