/*
 * Runs an onboarding page that offers a one-year subscription, either with a free trial or without
 * one. Initialization fetches the store products under a mutex and keeps the two annual products
 * in a dictionary. A resume also triggers this fetch while no price text is shown yet. From the
 * free-trial product it builds a monthly and an annual price text. The subscribe command looks up
 * the product chosen by the toggle and buys it, turning purchase failures into alerts, a retry
 * prompt or error handling. Skip, back, a failed load, and a return from the skip-confirmation
 * popup carrying its flag all go to ContinueWithOnboardingAsync, which picks the social proof page
 * or the final onboarding step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.TaskDelayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.SplitTest.PromotionalOfferSplitTest;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OptInFreeTrialSubscriptionPageViewModel : PrismViewModelBase, IInitializeAsync, INavigatedAware, IApplicationLifecycleAware
    {
        /// <summary>
        /// Serializes LoadProductsAsync, so a load from InitializeAsync and one from OnResume
        /// cannot interleave their writes to _products and the price texts.
        /// </summary>
        private readonly AsyncMutex _productsMutex = new AsyncMutex();
        private readonly IPurchaseManager _purchaseManager;
        private readonly IPricingManager _pricingManager;
        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly ITaskDelayer _taskDelayer;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
        private readonly IPromotionOfferSplitTestManager _promotionOfferSplitTestManager;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        /// <summary>
        /// Read once at construction. When true, a user-cancelled purchase returns without the
        /// are-you-sure dialog, and ContinueWithOnboardingAsync never routes to the special offer.
        /// </summary>
        private readonly bool _isFeatureFlagEnabled;
        /// <summary>
        /// Stays null until a load finds both annual products. It is keyed by product Id and holds
        /// exactly those two entries; SubscribeCommand does nothing while it is null.
        /// </summary>
        private IReadOnlyDictionary<string, IPurchasableProduct > _products;
        private bool _isFreeTrialOfferSelected;
        private string _monthlyPricingDescription;
        private string _annualPriceDescription;
        private ICommand _skipCommand;
        private ICommand _subscribeCommand;

        public OptInFreeTrialSubscriptionPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IPricingManager pricingManager,
            IPurchaseManager purchaseManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IOnboardingNavigator onboardingNavigator,
            IConfigurationProvider configurationProvider,
            ITaskDelayer taskDelayer,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
            IEnvironmentProvider environmentProvider,
            IPromotionOfferSplitTestManager promotionOfferSplitTestManager,
            ISubscriptionsStateManager subscriptionsStateManager)
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                mainThreadService,
                NLog.LogManager.GetCurrentClassLogger(),
                environmentProvider)

        {
            this._pricingManager = pricingManager;
            this._purchaseManager = purchaseManager;
            this._onboardingNavigator = onboardingNavigator;
            this._taskDelayer = taskDelayer;
            this._subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
            this._promotionOfferSplitTestManager = promotionOfferSplitTestManager;
            this._subscriptionsStateManager = subscriptionsStateManager;
            this._isFeatureFlagEnabled = configurationProvider.GetConfiguration().FeatureFlagEnabled;

            // The image name comes from the lowercased instrument group name; for a group named
            // "Guitar" this would give "new_subscription_guitar.png".
            this.ImageSource = "new_subscription_" + currentInstrumentHelper.GetCurrentCachedInstrument().InstrumentGroupInternalName.ToLowerInvariant() + ".png";
            this.Descriptions = new[]
            {
                ResxHelper.Localize("OptInFreeTrialDescription1"),
                ResxHelper.Localize("OptInFreeTrialDescription2"),
                ResxHelper.Localize("OptInFreeTrialDescription3"),
            };
        }

        public string ImageSource { get; }

        public IReadOnlyList<string> Descriptions { get; }

        public bool IsFreeTrialOfferSelected
        {
            get => this._isFreeTrialOfferSelected;
            set => this.SetProperty(ref this._isFreeTrialOfferSelected, value);
        }

        public string MonthlyPricingDescription
        {
            get => this._monthlyPricingDescription;
            set => this.SetProperty(ref this._monthlyPricingDescription, value);
        }

        public string AnnualPriceDescription
        {
            get => this._annualPriceDescription;
            set => this.SetProperty(ref this._annualPriceDescription, value);
        }

        /// <summary>
        /// Maps the toggle to a product identifier. It works as a key into _products because
        /// LoadProductsAsync selects products whose Id equals these same identifiers.
        /// </summary>
        private string SelectedOffer => this.IsFreeTrialOfferSelected
            ? this._pricingManager.GetOneYearIdentifier() 
            : this._pricingManager.GetOneYearWithoutFreeTrialIdentifier();

        public ICommand SkipCommand => this._skipCommand ??=
            new BusinessAwareDelegateCommand(
                this,
                this.GetCommandName(nameof(this.SkipCommand)),
                this.ContinueWithOnboardingAsync);

        public ICommand SubscribeCommand => this._subscribeCommand ??=
            new BusinessAwareDelegateCommand(
                this,
                this.GetCommandName(nameof(this.SubscribeCommand)),
                () => this._products != null && this._products.TryGetValue(this.SelectedOffer, out var purchasableProduct)
                    ? this.PurchaseSubscriptionAsync(purchasableProduct, false)
                    : Task.CompletedTask);

        public string FooterText
        {
            get
            {
                // Android gets its own subscription footer text; every other platform shares the
                // general one.
                if (Device.RuntimePlatform == Device.Android)
                {
                    return ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescriptionAndroid");
                }

                return ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescription");
            }
        }

        public Task InitializeAsync(INavigationParameters parameters)
        {
            return this.LoadProductsAsync();
        }

        public void OnResume()
        {
            // An empty monthly text means no load has succeeded yet, so resuming retries it. The
            // task is not awaited, and LoadProductsAsync catches its own exceptions.
            if (string.IsNullOrWhiteSpace(this.MonthlyPricingDescription))
            {
                this.LoadProductsAsync().ConfigureAwait(true);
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
            // ConfirmationSkipSpecialOfferPopupPageViewModel's Skip command closes its popup with
            // this flag set to true, so returning with it continues onboarding just as Skip does
            // here.
            if (parameters.TryGetValue("GoBackAfterPopupClosedNavigationParam", out bool goBack) && goBack)
            {
                await this.ContinueWithOnboardingAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Going back from this page follows the same path as the Skip command instead of leaving
        /// onboarding some other way.
        /// </summary>
        protected override Task DefaultGoBackAsync() => this.ContinueWithOnboardingAsync();

        /// <summary>
        /// Records where the purchase started, buys the product, and on success opens
        /// SubscriptionSuccessPopUpPage. A cancellation exception ends quietly, with no message.
        /// </summary>
        private async Task PurchaseSubscriptionAsync(IPurchasableProduct purchasableProduct, bool isFromAreYouSureDialog)
        {
            try
            {
                // The retry from the are-you-sure dialog calls back in with true, so that attempt
                // is tagged OnboardingAreYouSure instead of OnboardingSubscriptionPage.
                var referrer = isFromAreYouSureDialog ? SubscriptionStartedReferrer.OnboardingAreYouSure : SubscriptionStartedReferrer.OnboardingSubscriptionPage;
                this._subscriptionStartedReferrerManager.AddReferrer(referrer);
                await this._purchaseManager.PurchaseAsync(purchasableProduct, true, CancellationToken.None).ConfigureAwait(false);
                await this.NavigateAsync(@"SubscriptionSuccessPopUpPage").ConfigureAwait(false);
            }
            catch (OperationCanceledException) { } // no error
            catch (PurchaseException ex)
            {
                switch (ex.ExceptionType)
                {
                    // A pending payment is not an error; the user gets a hint whose message names
                    // the store of the current platform.
                    case PurchaseExceptionType.PaymentPendingError:
                        await this.DisplayAlertAsync(
                            ResxHelper.Localize("PaymentPendingHintTitle"),
                            Device.RuntimePlatform == Device.Android
                                ? ResxHelper.Localize("PaymentPendingHintMessageGoogle")
                                : ResxHelper.Localize("PaymentPendingHintMessageApple"),
                            ResxHelper.Localize("PaymentPendingHintOkButton"));
                        break;
                    case PurchaseExceptionType.UserCancelled:
                        this.BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED", new Dictionary<string, object> { { "method", "Purchase" } });
                        // With the flag on, the cancellation is logged and the method ends without
                        // the retry dialog.
                        if (this._isFeatureFlagEnabled)
                        {
                            // bypass Freetrial Cancellation popup
                            return;
                        }

                        // On Android the dialog waits 100 through the task delayer first; other
                        // platforms show it at once.
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            await this._taskDelayer.DelayAsync(100, CancellationToken.None).ConfigureAwait(true);
                        }

                        this.BehaviorTracker.LogEvent("PurchaseHelper", "FT_CANCEL_AREYOUSURE_SHOWN");
                        // The confirm button text depends on whether the free-trial offer or the
                        // non-trial offer was chosen.
                        var okLabel = this.IsFreeTrialOfferSelected
                            ? ResxHelper.Localize("FreeTrialSubscriptionCancellationOkButton")
                            : ResxHelper.Localize("FreeTrialSubscriptionCancellationNonFreeTrialOkButton");

                        var tryAgain = await this.DisplayAlertAsync(
                                ResxHelper.Localize("FreeTrialSubscriptionCancellationTitle"),
                                ResxHelper.Localize("FreeTrialSubscriptionCancellationDescription"),
                                okLabel,
                                ResxHelper.Localize("FreeTrialSubscriptionCancellationCancelButton"))
                            .ConfigureAwait(true);

                        this.BehaviorTracker.LogEvent("PurchaseHelper", "FT_CANCEL_AREYOUSURE_DECIDED", new Dictionary<string, object> { { "try_again", tryAgain } });
                        // Retrying recurses with the same product. If the user cancels again, the
                        // dialog returns, so the loop goes on until they decline or the purchase
                        // ends another way.
                        if (tryAgain)
                        {
                            await this.PurchaseSubscriptionAsync(purchasableProduct, true).ConfigureAwait(true);
                        }

                        break;
                    case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                        // The exception's own message serves both as the text the user sees and as
                        // the logged text.
                        this.HandleError(ex.Message, ex.Message, ex);
                        break;
                    default:
                        // Any other purchase failure shows a generic message and logs the product
                        // Id.
                        this.HandleError(
                            ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                            $"Something went wrong creating subscription. PurchasedProduct ({purchasableProduct.Id})",
                            ex);

                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures that are not PurchaseException, or are not cancellations, get the same
                // generic handling as the default purchase case.
                this.HandleError(
                    ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    $"Something went wrong creating subscription. PurchasedProduct ({purchasableProduct.Id})",
                    ex);
            }
        }

        private Task LoadProductsAsync()
        {
            // The whole load runs inside the mutex, so a second caller waits until the first
            // finishes.
            return this._productsMutex.LockAsync(async () =>
            {
                try
                {
                    // The fetch is cancelled by RequestsCancellationToken. A null product list
                    // passes through the null-conditional operators and ends in the
                    // missing-product branch below.
                    var allProducts = (await this._purchaseManager.GetProductsAsync(this.RequestsCancellationToken).ConfigureAwait(false))?.ToList();
                    var annualProduct = allProducts?.FirstOrDefault(x => x.Id == this._pricingManager.GetOneYearIdentifier());
                    var annualNonFreeTrialProduct = allProducts?.FirstOrDefault(x => x.Id == this._pricingManager.GetOneYearWithoutFreeTrialIdentifier());
                    // The page needs both annual products to offer its choice. If either one is
                    // missing, it logs and skips ahead in onboarding instead of showing partial
                    // prices.
                    if (annualProduct is null || annualNonFreeTrialProduct is null)
                    {
                        this.Logger.Error("failed to get required annual product");
                        await this.ContinueWithOnboardingAsync().ConfigureAwait(false);
                        return;
                    }

                    // The collection initializer calls Add. If both identifiers matched products
                    // with the same Id, Add would throw, and the generic catch below would handle
                    // it.
                    this._products = new Dictionary<string, IPurchasableProduct>
                    {
                        { annualProduct.Id, annualProduct },
                        { annualNonFreeTrialProduct.Id, annualNonFreeTrialProduct }
                    };

                    // Store prices arrive in micros. For example, 59,990,000 micros gives 59.99,
                    // which divided by 12 is about 4.9992 before TruncateToDecimalPlace with 2
                    // places.
                    var annualPrice = annualProduct.MicrosPrice / 1000000.0;
                    var monthlyPrice = MathHelper.TruncateToDecimalPlace(annualPrice / 12.00, 2);
                    // Both texts use only the free-trial product's price and currency; the
                    // non-trial product's price is never shown here.
                    var currency = CurrencySymbolMapper.GetCurrencySymbol(annualProduct.CurrencyCode);
                    this.MonthlyPricingDescription = ResxHelper.Localize(
                        "OptInFreeTrialMonthlyPriceTitle",
                        monthlyPrice.ToString("F2"),
                        currency);

                    this.AnnualPriceDescription = ResxHelper.Localize(
                        "OptInFreeTrialPricingDescription1",
                        annualPrice.ToString("F2"),
                        currency);
                }
                catch (AndroidStoreException androidException)
                {
                    // Shows the store exception's localized text. Its callback either opens the
                    // Play Store or continues onboarding, depending on IsRedirectToPlayStore.
                    this.HandleError(androidException.LocalizedMessage, androidException.Message, androidException, async () =>
                    {
                        if (androidException.IsRedirectToPlayStore)
                        {
                            await androidException.OpenPlayStoreAsync().ConfigureAwait(true);
                        }
                        else
                        {
                            await this.ContinueWithOnboardingAsync().ConfigureAwait(true);
                        }
                    }, androidException.IsRedirectToPlayStore);
                }
                catch (Exception e)
                {
                    // Any other load failure shows a generic message and passes a callback that
                    // continues onboarding, so the user is not left on a page without prices.
                    this.HandleError(
                        ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        "Something went wrong loading productinfos",
                        e,
                        () => this.ContinueWithOnboardingAsync());
                }
            });
        }

        private async Task ContinueWithOnboardingAsync()
        {
            // The special offer needs the feature flag off and the split test showing it. The
            // premium check runs only when both hold, and a premium user goes straight to the
            // final step.
            var shouldShowSpecialOffer = !this._isFeatureFlagEnabled && this._promotionOfferSplitTestManager.IsShowingPromotionalOffer();
            if (shouldShowSpecialOffer)
            {
                shouldShowSpecialOffer = !await this._subscriptionsStateManager.IsUserPremiumAsync(this);
            }

            if (shouldShowSpecialOffer)
            {
                await this.NavigateAsync(@"SocialProofPage");
                return;
            }

            await this._onboardingNavigator.NavigateToFinalOnboardingAsync(this);
        }
    }
}
