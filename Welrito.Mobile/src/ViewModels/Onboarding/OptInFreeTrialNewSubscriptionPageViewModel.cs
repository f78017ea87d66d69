/*
 * Runs an onboarding page that offers a yearly subscription, with or without a free trial, chosen
 * by a toggle. On initialization, and on resume if no price text was shown yet, it loads store
 * products under an async mutex. It keeps only the two annual products, keyed by identifier, and
 * builds the monthly and yearly price texts from the free-trial product. If a product is missing
 * or loading fails, it moves to the final onboarding step. Subscribing buys the product that
 * matches the toggle, and a user cancel may offer a retry dialog; skip, back and a popup-return
 * parameter all continue onboarding.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Subscription;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Common.TaskDelayer;
using Microsoft.Maui.Devices;
using System.Collections.Generic;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OptInFreeTrialNewSubscriptionPageViewModel : PrismViewModelBase, IInitializeAsync, INavigatedAware, IApplicationLifecycleAware
    {
        private readonly IPurchaseManager _purchaseManager;
        private readonly IPricingManager _pricingManager;
        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly ITaskDelayer _taskDelayer;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
        /// <summary>
        /// Read once at construction; when true, a user-cancelled purchase ends quietly with no
        /// are-you-sure dialog.
        /// </summary>
        private readonly bool _isFeatureFlagEnabled;

        /// <summary>
        /// Serializes product loads so the load from InitializeAsync and a load started by OnResume
        /// cannot run at the same time.
        /// </summary>
        private readonly AsyncMutex _productsMutex = new AsyncMutex();
        /// <summary>
        /// Stays null until a load finds both annual products; while it is null, SubscribeCommand
        /// does nothing.
        /// </summary>
        private IReadOnlyDictionary<string, IPurchasableProduct>? _products;

        public string ImageSource { get; }

        public IReadOnlyList<string> Descriptions { get; }

        private bool _isFreeTrialOfferSelected;
        public bool IsFreeTrialOfferSelected
        {
            get => _isFreeTrialOfferSelected;
            set => SetProperty(ref _isFreeTrialOfferSelected, value);
        }

        private string? _monthlyPricingDescription;
        public string? MonthlyPricingDescription
        {
            get => _monthlyPricingDescription;
            set => SetProperty(ref _monthlyPricingDescription, value);
        }

        private string? _annualPriceDescription;
        public string? AnnualPriceDescription
        {
            get => _annualPriceDescription;
            set => SetProperty(ref _annualPriceDescription, value);
        }

        /// <summary>
        /// Maps the toggle to a product identifier, which is the key used to look up _products when
        /// subscribing.
        /// </summary>
        private string SelectedOffer => IsFreeTrialOfferSelected
            ? _pricingManager.GetOneYearIdentifier()
            : _pricingManager.GetOneYearWithoutFreeTrialIdentifier();

        private ICommand? _skipCommand;
        public ICommand SkipCommand => _skipCommand ??= new BusinessAwareDelegateCommand(
            this, GetCommandName(), ContinueWithOnboardingAsync);

        private ICommand? _subscribeCommand;
        /// <summary>
        /// If products are not loaded or the selected identifier is absent, the command completes
        /// without doing anything; false marks this as a first attempt rather than a retry from the
        /// cancel dialog.
        /// </summary>
        public ICommand SubscribeCommand => _subscribeCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(), () => _products != null && _products.TryGetValue(SelectedOffer, out var product)
                ? PurchaseSubscriptionAsync(product, false)
                : Task.CompletedTask);

        /// <summary>
        /// Computed on each read without change notification, which holds because the platform
        /// cannot change while the app runs.
        /// </summary>
        public string FooterText => DeviceInfo.Platform == DevicePlatform.Android ?
            ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescriptionAndroid") :
            ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescription");

        private ICommand? _seeAllSubscriptionCommand;
        /// <summary>
        /// Opens the full subscription list, passing this page's name as the first navigation
        /// parameter value and null as the second.
        /// </summary>
        public ICommand SeeAllSubscriptionCommand => _seeAllSubscriptionCommand ??=
            new BusinessAwareDelegateCommand(this, GetCommandName(),
                () => NavigateAsync("SeeAllSubscriptionPage",
                    SeeAllSubscriptionPageViewModel.CreateNavigationParameters(
                        "OptInFreeTrialNewSubscriptionPage",
                        null)));

        public OptInFreeTrialNewSubscriptionPageViewModel(
            BaseServicesProvider baseServicesProvider,
            IPricingManager pricingManager,
            IPurchaseManager purchaseManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IOnboardingNavigator onboardingNavigator,
            IConfigurationProvider configurationProvider,
            ITaskDelayer taskDelayer,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager)
            : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
        {
            _pricingManager = pricingManager;
            _purchaseManager = purchaseManager;
            _onboardingNavigator = onboardingNavigator;
            _taskDelayer = taskDelayer;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
            _isFeatureFlagEnabled = configurationProvider.GetConfiguration().FeatureFlagEnabled;

            var instrument = currentInstrumentHelper.GetCurrentCachedInstrument();
            // The file name is built from the lowercased instrument group name, for example group
            // "Piano" gives "new_subscription_piano.png".
            ImageSource = "new_subscription_" + instrument.InstrumentGroupInternalName.ToLowerInvariant() + ".png";
            
            Descriptions = new[]
            {
                ResxHelper.Localize("OptInFreeTrialDescription1"),
                ResxHelper.Localize("OptInFreeTrialDescription2"),
                ResxHelper.Localize("OptInFreeTrialDescription3"),
            };
        }

        public Task InitializeAsync(INavigationParameters parameters)
        {
            // Returning the load task lets navigation await the product load before the page is
            // shown.
            return LoadProductsAsync();
        }

        public void OnResume()
        {
            // An empty monthly text means no earlier load finished, because the load failed or a
            // product was missing, so the load is tried again; the call is not awaited.
            if (string.IsNullOrWhiteSpace(MonthlyPricingDescription))
            {
                LoadProductsAsync().ConfigureAwait(true);
            }
        }

        public void OnSleep() { }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // When a later page returns with this flag set to true, the page skips straight to the
            // final onboarding step.
            if (parameters.TryGetValue("GoBackAfterPopupClosedNavigationParam", out bool goBack) && goBack)
            {
                await ContinueWithOnboardingAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Going back leaves onboarding forward to its final step instead of returning to the
        /// previous page.
        /// </summary>
        protected override Task DefaultGoBackAsync()
        {
            return ContinueWithOnboardingAsync();
        }

        private async Task PurchaseSubscriptionAsync(IPurchasableProduct purchasableProduct, bool isFromAreYouSureDialog)
        {
            // An OperationCanceledException is swallowed with no message, a PurchaseException is
            // handled by its type, and any other exception shows a generic error.
            try
            {
                // The referrer records whether this purchase came from the page itself or from the
                // retry dialog shown after a cancel.
                SubscriptionStartedReferrer subscriptionStartedReferrer = isFromAreYouSureDialog
                    ? SubscriptionStartedReferrer.OptInFreeTrialNewSubscriptionPageReopenedFromCancel
                    : SubscriptionStartedReferrer.OptInFreeTrialNewSubscriptionPage;
                _subscriptionStartedReferrerManager.AddReferrer(subscriptionStartedReferrer);
                await _purchaseManager.PurchaseAsync(purchasableProduct, true, CancellationToken.None).ConfigureAwait(false);
                
                // The success popup opens only if PurchaseAsync returns without throwing.
                await NavigateAsync("SubscriptionSuccessPopUpPage").ConfigureAwait(false);
            }
            catch (System.OperationCanceledException)
            {
            }
            catch (PurchaseException e)
            {
                // Pending payments show a platform-specific hint, and user cancels are logged and
                // may offer a retry; Play Services errors and all other types go to HandleError.
                switch (e.ExceptionType)
                {
                    case PurchaseExceptionType.PaymentPendingError:
                        await DisplayAlertAsync(
                            ResxHelper.Localize("PaymentPendingHintTitle"),
                            Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android ? ResxHelper.Localize("PaymentPendingHintMessageGoogle") : ResxHelper.Localize("PaymentPendingHintMessageApple"),
                            ResxHelper.Localize("PaymentPendingHintOkButton")).ConfigureAwait(true);
                        break;
                    case PurchaseExceptionType.UserCancelled:
                        BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED",
                            new Dictionary<string, object>
                            {
                                ["method"] = "Purchase"
                            });

                        if (!_isFeatureFlagEnabled)
                        {
                            // On Android only, waits 100 ms before the dialog is shown.
                            if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android)
                                await _taskDelayer.DelayAsync(100).ConfigureAwait(true);

                            BehaviorTracker.LogEvent("PurchaseHelper", "FT_CANCEL_AREYOUSURE_SHOWN");

                            // The accept button text depends on whether the free-trial offer is
                            // selected.
                            var okButton = IsFreeTrialOfferSelected
                            ? ResxHelper.Localize("FreeTrialSubscriptionCancellationOkButton")
                            : ResxHelper.Localize("FreeTrialSubscriptionCancellationNonFreeTrialOkButton");
                            // tryAgain is the dialog result, with okButton as the accept choice
                            // and the cancel text as the other choice.
                            var tryAgain = await DisplayAlertAsync(
                                ResxHelper.Localize("FreeTrialSubscriptionCancellationTitle"),
                                ResxHelper.Localize("FreeTrialSubscriptionCancellationDescription"),
                                okButton,
                                ResxHelper.Localize("FreeTrialSubscriptionCancellationCancelButton")).ConfigureAwait(true);

                            BehaviorTracker.LogEvent("PurchaseHelper", "FT_CANCEL_AREYOUSURE_DECIDED",
                                new Dictionary<string, object>
                                {
                                    ["try_again"] = tryAgain
                                });

                            // Retries the same product and marks it as coming from the dialog.
                            // Each further cancel shows the dialog again, so retries continue
                            // until the user declines or the purchase ends another way.
                            if (tryAgain)
                                await PurchaseSubscriptionAsync(purchasableProduct, true).ConfigureAwait(true);
                        }
                        break;

                    case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                        // The exception message is used both as the user-facing text and as the
                        // logged text.
                        HandleError(e.Message, e.Message, e);
                        break;

                    default:
                        // Other purchase failure types share the generic message, and the log text
                        // includes the product id.
                        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                            $"Something went wrong creating subscription. PurchasedProduct ({purchasableProduct.Id})", e);
                        break;
                }
            }
            catch (Exception e)
            {
                // Any non-purchase exception gets the same generic message and product id as
                // unknown purchase failure types.
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    $"Something went wrong creating subscription. PurchasedProduct ({purchasableProduct.Id})", e);
            }
        }

        private Task LoadProductsAsync()
        {
            // Each load runs inside the mutex, so a second call waits for the first to finish.
            return _productsMutex.LockAsync(async () =>
            {
                try
                {
                    var products = await _purchaseManager.GetProductsAsync(RequestsCancellationToken).ConfigureAwait(false);

                    // If products is null, both lookups give null, which leads to the
                    // missing-product branch below.
                    var annual = products?.ToList().FirstOrDefault(
                        x => x.Id == _pricingManager.GetOneYearIdentifier());
                    var annualWithoutFreeTrial = products?.ToList().FirstOrDefault(
                        x => x.Id == _pricingManager.GetOneYearWithoutFreeTrialIdentifier());

                    // Both annual products are required. If either is missing, the error is
                    // logged, onboarding continues and _products keeps its earlier value, which is
                    // null on a first load.
                    if (annual == null || annualWithoutFreeTrial == null)
                    {
                        Logger.Error("failed to get required annual product");
                        await ContinueWithOnboardingAsync().ConfigureAwait(false);
                        return;
                    }

                    _products = new Dictionary<string, IPurchasableProduct>
                    {
                        { annual.Id, annual },
                        { annualWithoutFreeTrial.Id, annualWithoutFreeTrial }
                    };

                    // Store prices are in micros, millionths of a unit: 59_990_000 gives 59.99 per
                    // year, and 59.99 / 12 ≈ 4.999 goes to TruncateToDecimalPlace with 2 places.
                    var yearlyPrice = annual.MicrosPrice / 1_000_000.0;
                    var monthlyPrice = MathHelper.TruncateToDecimalPlace(yearlyPrice / 12, 2);
                    var currency = CurrencySymbolMapper.GetCurrencySymbol(annual.CurrencyCode);

                    // Both amounts are formatted with "F2", two decimals, and passed with the
                    // currency symbol into the localized templates.
                    MonthlyPricingDescription = ResxHelper.Localize("OptInFreeTrialMonthlyPriceTitle",
                        monthlyPrice.ToString("F2"), currency);

                    // The yearly text always uses the free-trial product's price, even when the
                    // non-trial offer is selected.
                    AnnualPriceDescription = ResxHelper.Localize("OptInFreeTrialPricingDescription1",
                        yearlyPrice.ToString("F2"), currency);
                }
                catch (AndroidStoreException androidStoreException)
                {
                    // After the store error is shown, the callback either opens the Play Store or
                    // continues onboarding, and IsRedirectToPlayStore is also passed to
                    // HandleError.
                    HandleError(androidStoreException.LocalizedMessage, androidStoreException.Message, androidStoreException,
                        async () =>
                        {
                            if (androidStoreException.IsRedirectToPlayStore)
                                await AndroidStoreException.OpenPlayStoreAsync(Logger).ConfigureAwait(true);
                            else
                                await ContinueWithOnboardingAsync().ConfigureAwait(true);
                        },
                        androidStoreException.IsRedirectToPlayStore);
                }
                catch (Exception e)
                {
                    // For any other load failure, a generic error is shown with a callback that
                    // continues onboarding.
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        $"Something went wrong loading productinfos", e, () => ContinueWithOnboardingAsync());
                }
            });
        }

        private Task ContinueWithOnboardingAsync()
        {
            // Every exit path (skip, back, failed load and popup return) ends here, passing this
            // view model to the navigator.
            return _onboardingNavigator.NavigateToFinalOnboardingAsync(this);
        }
    }
}
