/*
 * Drives an onboarding page that offers an annual subscription. It loads the store products, keeps
 * the one whose id matches the pricing manager's one-year identifier, and shows its annual price
 * and a per-month figure. Loading runs at initialization, and again on resume while the monthly
 * text is still empty; an async mutex keeps two loads from overlapping. Subscribing buys that
 * product, records a referrer and opens a success popup. Skip, back, load failures and a popup
 * navigation parameter all lead to the final onboarding step.
 */
using System.Windows.Input;
using Microsoft.Maui.Devices;
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Common.TaskDelayer;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Onboarding;

public class OnboardingSubscriptionPageViewModel : PrismViewModelBase, IInitializeAsync, INavigatedAware,
    IApplicationLifecycleAware
{
    private readonly IPurchaseManager _purchaseManager;
    private readonly IPricingManager _pricingManager;
    private readonly ITaskDelayer _taskDelayer;
    /// <summary>
    /// Read once in the constructor; when true, a cancelled purchase ends without the are-you-sure
    /// dialog.
    /// </summary>
    private readonly bool _isFeatureFlagEnabled;
    /// <summary>
    /// Stays null until a load finds the annual product; SubscribeCommand does nothing while it is
    /// null.
    /// </summary>
    private IPurchasableProduct? _product;
    private string? _monthlyPricingDescription;
    private string? _annualPriceDescription;
    private ICommand? _skipCommand;
    private ICommand? _subscribeCommand;
    private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

    public OnboardingSubscriptionPageViewModel(
        BaseServicesProvider baseServicesProvider,
        IPricingManager pricingManager,
        IPurchaseManager purchaseManager,
        ICurrentInstrumentHelper currentInstrumentHelper,
        IConfigurationProvider configurationProvider,
        ITaskDelayer taskDelayer,
        ISubscriptionStartedReferrerManager  subscriptionStartedReferrerManager) : base(
        baseServicesProvider,
        NLog.LogManager.GetCurrentClassLogger())
    {
        _pricingManager = pricingManager;
        _purchaseManager = purchaseManager;
        _taskDelayer = taskDelayer;
        _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;

        _isFeatureFlagEnabled = configurationProvider.GetConfiguration().FeatureFlagEnabled;

        // Built from the cached instrument's group name in lower case, so a group named "Guitar"
        // gives "new_subscription_guitar.png".
        ImageSource =
            "new_subscription_" + currentInstrumentHelper.GetCurrentCachedInstrument().InstrumentGroupInternalName
                .ToLowerInvariant()
            + ".png";

        Descriptions = new[]
        {
            ResxHelper.Localize("OnboardingSubscriptionDescription1"),
            ResxHelper.Localize("OnboardingSubscriptionDescription2"),
            ResxHelper.Localize("OnboardingSubscriptionDescription3"),
        };
    }

    public string ImageSource { get; }
    public IReadOnlyList<string> Descriptions { get; }


    public string? MonthlyPricingDescription
    {
        get => _monthlyPricingDescription;
        set => SetProperty(ref _monthlyPricingDescription, value);
    }

    public string? AnnualPriceDescription
    {
        get => _annualPriceDescription;
        set => SetProperty(ref _annualPriceDescription, value);
    }

    /// <summary>
    /// Created on first access and then reused; skipping leaves onboarding without any purchase
    /// attempt.
    /// </summary>
    public ICommand SkipCommand => _skipCommand ??= new BusinessAwareDelegateCommand(
        this,
        name: GetCommandName(),
        executeAsync: ContinueWithOnboardingAsync);

    /// <summary>
    /// If products have not loaded or the load failed, executing this returns a completed task and
    /// nothing else happens.
    /// </summary>
    public ICommand SubscribeCommand => _subscribeCommand ??= new BusinessAwareDelegateCommand(
        this,
        name: GetCommandName(),
        executeAsync: () => _product is not null
            ? PurchaseSubscriptionAsync(_product, isFromAreYouSureDialog: false)
            : Task.CompletedTask);

    /// <summary>
    /// Android gets its own footer text; every other platform shares one string.
    /// </summary>
    public string FooterText => DeviceInfo.Platform == DevicePlatform.Android
        ? ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescriptionAndroid")
        : ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescription");

    /// <summary>
    /// Serializes LoadProductsAsync so that the initialize and resume loads never run at the same
    /// time.
    /// </summary>
    readonly AsyncMutex _productsMutex = new AsyncMutex();

    public Task InitializeAsync(INavigationParameters parameters) => LoadProductsAsync();

    public void OnResume()
    {
        // MonthlyPricingDescription is only set after a successful load, so empty text here means
        // no load has succeeded yet and a retry is worthwhile.
        if (string.IsNullOrWhiteSpace(MonthlyPricingDescription))
        {
            // The task is not awaited here; failures are handled by the catch blocks inside
            // LoadProductsAsync.
            LoadProductsAsync().ConfigureAwait(true);
        }
    }

    public void OnSleep()
    {
    }

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    public async void OnNavigatedTo(INavigationParameters parameters)
    {
        // When the page is returned to with this parameter set to true, onboarding continues
        // straight away instead of showing the offer again.
        if (parameters.TryGetValue("GoBackAfterPopupClosedNavigationParam", out bool shouldGoBack) && shouldGoBack)
        {
            await ContinueWithOnboardingAsync().ConfigureAwait(false);
        }
    }

    private Task LoadProductsAsync() =>
        _productsMutex.LockAsync(async () =>
        {
            try
            {
                var products =
                    await _purchaseManager.GetProductsAsync(RequestsCancellationToken).ConfigureAwait(false);
                // Takes the first product whose Id equals the one-year identifier. A null product
                // list or no match leaves _product null.
                _product = products?.ToList().FirstOrDefault(x => x.Id == _pricingManager.GetOneYearIdentifier());

                if (_product == null)
                {
                    // Throwing sends a missing annual product to the general catch below, which
                    // reports the error and continues onboarding.
                    throw new Exception("failed to get required annual product");
                }

                // MicrosPrice counts millionths of the currency unit, so 59990000 becomes 59.99.
                var annualPrice = _product.MicrosPrice / 1000000.0;
                // The annual price is spread over 12 months: 59.99 / 12 = 4.999…, which then goes
                // through the helper with 2 places before display.
                var monthlyPricingDescription = MathHelper.TruncateToDecimalPlace((annualPrice / 12), 2);
                var currencySymbol =
                    Model.TabbedPage.Subscriptions.CurrencySymbolMapper.GetCurrencySymbol(_product.CurrencyCode);

                // Both amounts are formatted with two decimals and passed with the currency symbol
                // as format arguments, amount first.
                MonthlyPricingDescription = ResxHelper.Localize("OnboardingSubscriptionMonthlyPriceTitle",
                    new object[] { monthlyPricingDescription.ToString("F2"), currencySymbol });
                AnnualPriceDescription = ResxHelper.Localize("OnboardingSubscriptionPricingDescription1",
                    new object[] { annualPrice.ToString("F2"), currencySymbol });
            }
            catch (AndroidStoreUnavailableException androidStoreException)
            {
                // Shows the store's localized message. The dialog callback opens the Play Store
                // when IsRedirectToPlayStore is set and otherwise continues onboarding; the same
                // flag is passed as the last argument.
                HandleError(androidStoreException.LocalizedMessage, androidStoreException.Message,
                    androidStoreException, async () =>
                    {
                        if (androidStoreException.IsRedirectToPlayStore)
                        {
                            await AndroidStoreUnavailableException.OpenPlayStoreAsync(Logger)
                                .ConfigureAwait(true);
                        }
                        else
                        {
                            await ContinueWithOnboardingAsync().ConfigureAwait(true);
                        }
                    }, androidStoreException.IsRedirectToPlayStore);
            }
            catch (Exception e)
            {
                // Any other failure, including a missing annual product, shows a generic message
                // and then lets the user continue onboarding.
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    "Something went wrong loading productinfos", e, () => ContinueWithOnboardingAsync());
            }
        });

    /// <summary>
    /// Going back does not return to the previous page; it moves on to the final onboarding step.
    /// </summary>
    protected override Task DefaultGoBackAsync() => ContinueWithOnboardingAsync();

    private async Task PurchaseSubscriptionAsync(IPurchasableProduct purchasableProduct, bool isFromAreYouSureDialog)
    {
        try
        {
            // The referrer is recorded before the purchase starts, so it names the entry point. A
            // retry from the cancel dialog records the are-you-sure referrer instead.
            _subscriptionStartedReferrerManager.AddReferrer(
                isFromAreYouSureDialog
                    ? SubscriptionStartedReferrer.AreYouSureTryAgainOnboarding
                    : SubscriptionStartedReferrer.SubscriptionPageOnboarding);
            // Uses CancellationToken.None, so the purchase is not tied to the page's request
            // token.
            await _purchaseManager.PurchaseAsync(purchasableProduct, true, CancellationToken.None)
                .ConfigureAwait(false);

            // Reached only when PurchaseAsync returns without throwing.
            await NavigateAsync("SubscriptionSuccessPopUpPage").ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
        }
        catch (PurchaseException purchaseException)
        {
            switch (purchaseException.ExceptionType)
            {
                case PurchaseExceptionType.PaymentPendingError:
                    // A pending payment shows a platform-specific hint and leaves the user on this
                    // page.
                    await DisplayAlertAsync(ResxHelper.Localize("PaymentPendingHintTitle"),
                        DeviceInfo.Platform == DevicePlatform.Android
                            ? ResxHelper.Localize("PaymentPendingHintMessageGoogle")
                            : ResxHelper.Localize("PaymentPendingHintMessageApple"),
                        ResxHelper.Localize("PaymentPendingHintOkButton"));
                    break;
                case PurchaseExceptionType.UserCancelled:
                    // A cancellation is logged whether or not the feature flag is set.
                    BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED",
                        new Dictionary<string, object> { { "method", "Purchase" } });
                    if (!_isFeatureFlagEnabled)
                    {
                        if (DeviceInfo.Platform == DevicePlatform.Android)
                        {
                            // On Android only, waits 100 through the task delayer before the
                            // dialog is shown.
                            await _taskDelayer.DelayAsync(100, CancellationToken.None).ConfigureAwait(true);
                        }

                        BehaviorTracker.LogEvent("PurchaseHelper", "FT_CANCEL_AREYOUSURE_SHOWN");
                        var okButton = ResxHelper.Localize("FreeTrialSubscriptionCancellationOkButton");
                        // The answer, logged as try_again, decides whether the purchase is started
                        // again.
                        var tryAgain = await DisplayAlertAsync(
                                ResxHelper.Localize("FreeTrialSubscriptionCancellationTitle"),
                                ResxHelper.Localize("FreeTrialSubscriptionCancellationDescription"),
                                okButton,
                                ResxHelper.Localize("FreeTrialSubscriptionCancellationCancelButton")).ConfigureAwait(true);

                        BehaviorTracker.LogEvent("PurchaseHelper", "FT_CANCEL_AREYOUSURE_DECIDED",
                            new Dictionary<string, object> { { "try_again", tryAgain } });
                        if (tryAgain)
                        {
                            // Retries recursively with the are-you-sure referrer. Another cancel
                            // can show the dialog again, so each cancel and retry cycle nests one
                            // more call.
                            await PurchaseSubscriptionAsync(purchasableProduct, isFromAreYouSureDialog: true)
                                .ConfigureAwait(true);
                        }
                    }

                    break;
                case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                    // The exception message is used both as the text shown to the user and as the
                    // log text.
                    HandleError(purchaseException.Message, purchaseException.Message, purchaseException);
                    break;
                default:
                    // Other purchase failure types get the generic message, and the log text
                    // includes the product id.
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        "Something went wrong creating subscription. PurchasedProduct (" +
                        purchasableProduct.Id + ")", purchaseException);
                    break;
            }
        }
        catch (Exception e)
        {
            // Failures that are not purchase exceptions are reported the same way as the default
            // purchase case.
            HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                "Something went wrong creating subscription. PurchasedProduct (" +
                purchasableProduct.Id + ")", e);
        }
    }

    /// <summary>
    /// The single exit from this page, used by skip, back navigation, load errors and the popup
    /// parameter.
    /// </summary>
    private Task ContinueWithOnboardingAsync() =>
        BaseServicesProvider.OnboardingNavigator.NavigateToFinalOnboardingAsync(this);
}
