/*
 * Drives a subscription sales screen: on first activation it checks whether the user already has
 * an active subscription and, if not, fetches store products, builds two or three offers (an
 * optional time-limited special offer, a yearly plan and a monthly plan) and preselects the first.
 * Commands let the view move the selection, buy the selected offer, restore purchases and open
 * legal links, with outcomes shown by navigating to popup pages. While the tab is active, a
 * one-second timer counts down the first offer's remaining time, and deactivation stops it. A flag
 * keeps the load from repeating after it has run, and the flag is cleared when loading throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Theming;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using static Xamarin.Forms.Application;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class SubscriptionViewModel : TabViewModel, INavigatedAware
    {
        /// <summary>
        /// Popups closed over this page can pass this key with true so that OnNavigatedTo navigates
        /// back once more, unless the page sits inside a tab page.
        /// </summary>
        public const string GoBackAfterPopupClosedNavigationParam = nameof(GoBackAfterPopupClosedNavigationParam);
        
        private readonly INowProvider _nowProvider;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly IPurchaseManager _purchaseManager;
        private readonly ISpecialOfferFetcher _specialOfferFetcher;

        /// <summary>
        /// Store products from the last fetch, kept so that a displayed offer can be mapped back to
        /// its native product by Id when it is bought.
        /// </summary>
        private List<IPurchasableProduct> _purchasableProducts;
        /// <summary>
        /// At most one countdown runs, because StartSpecialOfferTimer stops the previous timer
        /// before replacing it.
        /// </summary>
        private StoppableTimer _specialOfferTimer;
        /// <summary>
        /// Set before the load work starts and cleared only by LoadDataAsync's catch, so repeated
        /// tab activations do not fetch again.
        /// </summary>
        private bool _dataLoaded;
        private bool _userHasActiveSubscription;
        /// <summary>
        /// The offer currently highlighted; it stays null until HandleNewProductInfosAsync has
        /// built the offers, and both purchase commands rely on it being set.
        /// </summary>
        private SubscriptionProductModel _selectedProduct;

        private List<SubscriptionProductModel> _subscriptionOffers;
        public List<SubscriptionProductModel> SubscriptionOffers
        {
            get => _subscriptionOffers;
            private set => SetProperty(ref _subscriptionOffers, value);
        }

        private ICommand _selectProductCommand;
        public ICommand SelectProductCommand
        {
            get
            {
                // The first tap on an offer only moves the highlight, and a second tap on the same
                // offer buys it. Comparison is by reference, which works because the view binds to
                // the same instances stored in SubscriptionOffers.
                return _selectProductCommand ?? (_selectProductCommand = new BusinessAwareDelegateCommand<SubscriptionProductModel>(this, GetCommandName(nameof(SelectProductCommand)), async selectedProduct =>
                {
                    if (selectedProduct == _selectedProduct)
                    {
                        await PurchaseSubscriptionAsync(selectedProduct);
                    }
                    else
                    {
                        _selectedProduct.IsSelected = false;
                        selectedProduct.IsSelected = true;
                        _selectedProduct = selectedProduct;
                    }
                }));
            }
        }

        private ICommand _upgradeNowCommand;
        public ICommand UpgradeNowCommand
        {
            get
            {
                // Buys whichever offer is highlighted, which is the first offer unless the user
                // tapped another one.
                return _upgradeNowCommand ?? (_upgradeNowCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(UpgradeNowCommand)), async () =>
                {
                    await PurchaseSubscriptionAsync(_selectedProduct);
                }));
            }
        }

        private ICommand _restorePurchasesCommand;
        public ICommand RestorePurchasesCommand
        {
            get
            {
                return _restorePurchasesCommand ?? (_restorePurchasesCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(RestorePurchasesCommand)), async () =>
                {
                    // Restoring nothing is shown as a failed restore. Exceptions are left to the
                    // command wrapper.
                    if (await _purchaseManager.RestoreSubscriptionsAsync())
                    {
                        await NavigateAsync(nameof(Views.Subscription.SubscriptionRestoreSuccessPopUpPage));
                    }
                    else
                    {
                        await NavigateAsync(nameof(Views.Subscription.SubscriptionRestoreFailedPopUpPage));
                    }
                }));
            }
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new array and localizes all texts again.
        /// </summary>
        public IReadOnlyList<FaqModel> Faqs => new FaqModel[]
        {
            new FaqModel(ResxHelper.Localize("FaqTitle1"), ResxHelper.Localize("FaqDescription1")),
            new FaqModel(ResxHelper.Localize("FaqTitle2"), ResxHelper.Localize("FaqDescription2")),
            new FaqModel(ResxHelper.Localize("FaqTitle3"), ResxHelper.Localize("FaqDescription3")),
            new FaqModel(ResxHelper.Localize("FaqTitle4"), ResxHelper.Localize("FaqDescription4")),
        };

        private ICommand _termsOfServiceCommand;
        public ICommand TermsOfServiceCommand
        {
            get
            {
                return _termsOfServiceCommand ?? (_termsOfServiceCommand =
                           new BusinessAwareDelegateCommand(this, GetCommandName(nameof(TermsOfServiceCommand)), () =>
                           {
                               DeviceService.OpenUri(new Uri(ResxHelper.Localize("TermsOfServiceUri")));
                           }));
            }
        }

        private ICommand _privacyPolicyCommand;
        public ICommand PrivacyPolicyCommand
        {
            get
            {
                return _privacyPolicyCommand ?? (_privacyPolicyCommand =
                           new BusinessAwareDelegateCommand(this, GetCommandName(nameof(PrivacyPolicyCommand)), () =>
                           {
                               DeviceService.OpenUri(new Uri(ResxHelper.Localize("PrivacyPolicyUri")));
                           }));
            }
        }

        /// <summary>
        /// Built once at construction from the running application's resources, so
        /// Application.Current and its resources must already exist when this view model is
        /// created.
        /// </summary>
        public IReadOnlyList<PremiumDescriptionModel> PremiumDescriptions { get; } = new List<PremiumDescriptionModel>
        {
            new PremiumDescriptionModel(ResxHelper.Localize("PremiumDescriptionText1"), Current.Resources.GetResource<string>("fa-chart-line")),
            new PremiumDescriptionModel(ResxHelper.Localize("PremiumDescriptionText2"), Current.Resources.GetResource<string>("fa-music")),
            new PremiumDescriptionModel(ResxHelper.Localize("PremiumDescriptionText3"), Current.Resources.GetResource<string>("fa-book")),
        };

        public List<ReviewModel> Reviews { get; } = new List<ReviewModel>
        {
            new ReviewModel("subscription_review_paul.png", "Paul", ResxHelper.Localize("SubscriptionPageReviewPaul")),
            new ReviewModel("subscription_review_jenny.png", "Jenny", ResxHelper.Localize("SubscriptionPageReviewJenny")),
            new ReviewModel("subscription_review_theo.png", "Theo", ResxHelper.Localize("SubscriptionPageReviewTheo")),
        };

        /// <summary>
        /// The base class receives the shared services together with a logger for this class; the
        /// four services kept here cover time, subscription state, store purchases and special
        /// offers.
        /// </summary>
        public SubscriptionViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, INowProvider nowProvider, IMobileStorageFactory mobileStorageFactory, ISubscriptionsStateManager subscriptionsStateManager, IPurchaseManager purchaseManager, ICurrentInstrumentHelper currentInstrumentHelper, IMainThreadService mainThreadService, IEnvironmentProvider environmentProvider, ISpecialOfferFetcher specialOfferFetcher) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, currentInstrumentHelper, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _nowProvider = nowProvider;
            _subscriptionsStateManager = subscriptionsStateManager;
            _purchaseManager = purchaseManager;
            _specialOfferFetcher = specialOfferFetcher;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// binded to on close popups, e.g. SubscriptionSuccessPopUpPage
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (IsChildOfTabPage) // parent tabpage should handle this case, there is nothing we need to do here
            {
                return;
            }

            // Navigates back only when the key is present and set to true; a missing or false
            // value leaves the page open.
            if (
                parameters.TryGetValue<bool>(GoBackAfterPopupClosedNavigationParam, out var goBack) &&
                goBack)
            {
                await GoBackAsync();
            }
        }

        /// <summary>
        /// The first load; later activations call LoadDataAsync again, but the _dataLoaded flag
        /// turns those calls into no-ops after a load has begun without throwing.
        /// </summary>
        protected override async Task TabInternalInitializeAsync(INavigationParameters parameters)
        {
            // load initial data
            await LoadDataAsync();
        }

        protected override async void OnTabViewActivated()
        {
            base.OnTabViewActivated();
            // load data again on tab activation
            await LoadDataAsync();
            // Restarts the countdown from the clock, so time spent while the tab was hidden is
            // accounted for. If the load above already started a timer, the restart replaces it
            // rather than adding a second one.
            StartSpecialOfferTimer();
        }

        protected override void OnTabViewDeactivated()
        {
            base.OnTabViewDeactivated();
            // Stops ticking while the tab is hidden, and the next activation recomputes the
            // remaining time.
            StopSpecialOfferTimer();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                // Busy starts before the early returns so that the finally block's NotifyBusyEnd
                // always has a matching start.
                NotifyBusyStart(showActivityIndicator: true);

                if (_dataLoaded)
                {
                    return;
                }

                // Setting the flag before the awaits also keeps a second activation that arrives
                // mid-load from starting another fetch.
                _dataLoaded = true;

                _userHasActiveSubscription = await CheckIfUserHasActiveSubscriptionAsync();

                // Users who already subscribe get no offers, and because the flag stays set, later
                // activations do not check again.
                if (_userHasActiveSubscription)
                {
                    return;
                }

                await HandleNewProductInfosAsync();
            }
            catch (Exception ex)
            {
                // Clearing the flag lets the next tab activation retry. Errors raised inside
                // HandleNewProductInfosAsync are caught there and never reach this catch.
                _dataLoaded = false;
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something went wrong loading productinfos", ex);
            }
            finally
            {
                NotifyBusyEnd();
            }
        }

        private async Task<bool> CheckIfUserHasActiveSubscriptionAsync()
        {
            var hasActiveSubscription = await _subscriptionsStateManager.HasActiveSubscriptionAsync(this);
            // Records the subscription check result as a tracked event property.
            Track(new Dictionary<string, object>() {{"HasActiveSubscription",hasActiveSubscription}});
            return hasActiveSubscription;
        }

        private async Task HandleNewProductInfosAsync()
        {
            try
            {
                // Clears the list first so the view shows no stale offers while products are being
                // fetched.
                SubscriptionOffers = null;

                _purchasableProducts = (await _purchaseManager.GetProductsAsync(RequestsCancellationToken)).ToList();

                if (_purchasableProducts == null || _purchasableProducts.Any() == false)
                {
                    // The last two arguments pass a retry action that refetches the products.
                    HandleError(ResxHelper.Localize("SubscriptionPageEmptyProductInfosErrorMessage"), "product infos are empty", async () => await HandleNewProductInfosAsync(), true);
                    return;
                }

                // SingleOrDefault throws if two products share an Id, and that exception is
                // handled by the catch at the end of this method as an unexpected error.
                var welcomeSubscription = _purchasableProducts.SingleOrDefault(p => p.Id == "welcomeofferpremium");
                var monthlySubscription = _purchasableProducts.SingleOrDefault(p => p.Id == "1mpremium");
                var yearlySubscription = _purchasableProducts.SingleOrDefault(p => p.Id == "1ypremium");

                if (welcomeSubscription == null || monthlySubscription == null || yearlySubscription == null)
                {
                    // Lists each missing product in the order welcome, yearly, monthly, each
                    // followed by a comma. For example, if only the yearly product is missing, the
                    // logged text is "yearly offer,  are empty".
                    var errorMessage = new System.Text.StringBuilder();
                    if (welcomeSubscription == null)
                    {
                        errorMessage.Append("welcome offer, ");
                    }

                    if (yearlySubscription == null)
                    {
                        errorMessage.Append("yearly offer, ");
                    }

                    if (monthlySubscription == null)
                    {
                        errorMessage.Append("monthly offer, ");
                    }
                    HandleError(ResxHelper.Localize("SubscriptionPageEmptyProductInfosErrorMessage"), $"{errorMessage} are empty" , async () => await HandleNewProductInfosAsync(), true);
                    return;
                }

                var additionalOffers = new List<SubscriptionProductModel>();

                // The fifth and sixth arguments pair the monthly price with 1 here and with 12 for
                // the yearly-length offers.
                var monthlyProduct = new SubscriptionProductModel(monthlySubscription.Id, monthlySubscription.PlatformId, monthlySubscription.MicrosPrice, monthlySubscription.CurrencyCode, monthlySubscription.MicrosPrice, 1);

                var activeOffer = await _specialOfferFetcher.GetActiveOfferSubscriptionProductModelAsync(this);
                // The special offer is shown only when the fetcher returns an offer with an end
                // date; otherwise the yearly plan becomes the first and preselected offer.
                if (activeOffer?.EndOfferDate != null)
                {
                    // Percent saved against twelve monthly payments, rounded down. For example, a
                    // price of 50,000,000 micros against a monthly price of 10,000,000: 50,000,000
                    // / 12 ≈ 4,166,667, divided by 10,000,000 gives 0.4167, so (1 − 0.4167) × 100
                    // = 58.33, which floors to 58. The label then reads "-58% " followed by the
                    // offer title.
                    var primaryProductDiscount = Math.Floor((1d - (welcomeSubscription.MicrosPrice / 12d) / (monthlySubscription.MicrosPrice)) * 100);
                    var specialOfferProduct = new SubscriptionProductModel(welcomeSubscription.Id, welcomeSubscription.PlatformId, welcomeSubscription.MicrosPrice, welcomeSubscription.CurrencyCode, monthlyProduct.MicrosPrice, 12, activeOffer.EndOfferDate.Value, primaryProductDiscount, $"-{primaryProductDiscount}% {activeOffer.Title}");
                    additionalOffers.Add(specialOfferProduct);
                }

                // Same formula as the special offer. For example, 60,000,000 against a monthly
                // price of 10,000,000 gives 1 − 0.5 = 0.5, which is 50 percent.
                var yearlyProductDiscount = Math.Floor((1d - (yearlySubscription.MicrosPrice / 12d) / (monthlySubscription.MicrosPrice)) * 100);

                var yearlyProduct = new SubscriptionProductModel(yearlySubscription.Id, yearlySubscription.PlatformId, yearlySubscription.MicrosPrice, yearlySubscription.CurrencyCode, monthlyProduct.MicrosPrice, 12, yearlyProductDiscount);
                additionalOffers.Add(yearlyProduct);

                // The order is special offer (if any), then yearly, then monthly, and the view
                // shows them in this order.
                additionalOffers.Add(monthlyProduct);

                SubscriptionOffers = additionalOffers;
                _selectedProduct = additionalOffers.First();
                _selectedProduct.IsSelected = true;

                // The countdown is tied to the first offer, so this has an effect only when that
                // offer carries an end date.
                StartSpecialOfferTimer();
            }
            catch (Exception ex)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something went wrong handling new productinfos", ex);
            }
        }

        private async Task PurchaseSubscriptionAsync(SubscriptionProductModel purchasableProduct)
        {
            try
            {
                try
                {
                    // Single throws when no fetched product, or more than one, has this Id, and
                    // the outer catch then reports it.
                    var purchasableNativeProduct = _purchasableProducts.Single(x => x.Id == purchasableProduct.Id);
                    // The purchase manager registers a completed purchase with the backend; a
                    // purchase that does not complete throws and shows no success popup.
                    await _purchaseManager.PurchaseAsync(purchasableNativeProduct, false, RequestsCancellationToken);

                    await NavigateAsync(nameof(Views.Subscription.SubscriptionSuccessPopUpPage));
                }
                catch (PurchaseException e)
                {
                    // A purchase the user cancels is only logged, and no error is shown; any other
                    // PurchaseException is rethrown to the outer handler.
                    if (e.ExceptionType == PurchaseExceptionType.UserCancelled)
                    {
                        BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED",
                            new Dictionary<string, object>
                            {
                                ["method"] = "Purchase",
                            });

                        return;
                    }

                    throw;
                }
            }
            catch (Exception ex)
            {
                // The null-conditional keeps the log message from throwing when no offer was
                // passed.
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"Something went wrong creating subscription. PurchasedProduct ({purchasableProduct?.Id})", ex);
            }
        }

        private void StartSpecialOfferTimer()
        {
            // Only the first offer is counted down, which is the special offer whenever one was
            // built.
            var primaryProduct = _subscriptionOffers?.FirstOrDefault();

            if (primaryProduct?.EndOfferDate == null)
            {
                return;
            }

            // The remaining time is assigned before the range check, so the view can show it even
            // when no countdown runs.
            primaryProduct.RemainingTimeSpan = primaryProduct.EndOfferDate.Value - _nowProvider.Now();
            // The countdown runs only when 0 < remaining ≤ 48 hours. For example, an end date 30
            // hours away starts the timer, while one 72 hours away or already past leaves it off.
            if (primaryProduct.RemainingTimeSpan.Value.TotalSeconds <= 0 ||
                primaryProduct.RemainingTimeSpan.Value.TotalHours > 48) {
                return;
            }

            StopSpecialOfferTimer();
            // Each tick subtracts one second instead of reading the clock; the drift this causes
            // is reset by the recomputation on the next activation. The timer stops itself once
            // the remaining time reaches zero.
            _specialOfferTimer = new StoppableTimer(TimeSpan.FromSeconds(1), () =>
            {
                primaryProduct.RemainingTimeSpan -= TimeSpan.FromSeconds(1);
                if (primaryProduct.RemainingTimeSpan.Value.TotalSeconds <= 0)
                {
                    StopSpecialOfferTimer();
                    return;
                }
            }, DeviceService);
            _specialOfferTimer.Start();
        }

        private void StopSpecialOfferTimer()
        {
            // Safe to call before any timer exists, and repeated calls are harmless.
            _specialOfferTimer?.Stop();
        }
    }
}
