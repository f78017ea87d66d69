/*
 * InitializeAsync records TeacherAssist as the subscription referrer, reads the onboarding flag
 * and loads the quarterly product under a mutex. OnResume retries the load while no offer is set.
 * Setting the offer refreshes three price strings derived from its micros price and currency code.
 * ContinueCommand buys the offer and opens the success popup, mapping purchase failures to an
 * alert, tracking or error handling. Going back leads to the final onboarding step instead when
 * the page was opened from onboarding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using Prism.Services;
using NLog;
using Prism.AppModel;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using Welrito.Common;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.Views.Subscription;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class TeacherAssistSubscriptionPageViewModel : PrismViewModelBase, IInitializeAsync, INavigatedAware, IApplicationLifecycleAware
    {
        /// <summary>
        /// The navigation parameter is read as a bool in InitializeAsync.
        /// </summary>
        public const string IsFromOnboardingNavParamKey = "IsFromOnboardingNavParamKey";

        /// <summary>
        /// Prices arrive in micros, 1,000,000 per currency unit.
        /// </summary>
        private const double MicroMultiplier = 1000000;
        private readonly IPricingManager _pricingManager;
        private readonly IPurchaseManager _purchaseManager;
        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

        /// <summary>
        /// The mutex serializes LoadProductAsync, so a load started by OnResume cannot overlap the
        /// one from InitializeAsync.
        /// </summary>
        private readonly AsyncMutex _productsMutex = new AsyncMutex();

        /// <summary>
        /// The flag is set only in InitializeAsync. It is passed to the purchase and chooses the
        /// back-navigation target.
        /// </summary>
        private bool _isFromOnboarding;
        
        private IPurchasableProduct _offer;
        private IPurchasableProduct Offer
        {
            get => _offer;
            set
            {
                // SetProperty returns false when the value is unchanged, which skips the dependent
                // notifications.
                if (!SetProperty(ref _offer, value)) return;

                // The description properties are computed from _offer and raise no events of their
                // own, so they are notified here.
                RaisePropertyChanged(nameof(PriceDescription));
                RaisePropertyChanged(nameof(ZeroPriceDescription));
                RaisePropertyChanged(nameof(NonDiscountedPriceDescription));
            }
        }

        private string CurrencySymbol => CurrencySymbolMapper.GetCurrencySymbol(_offer?.CurrencyCode);

        /// <summary>
        /// For example, MicrosPrice 4,990,000 gives 4.99. With no offer, ?. yields null and ??
        /// turns the result into 0.
        /// </summary>
        private double Price => (_offer?.MicrosPrice / MicroMultiplier) ?? 0;
        /// <summary>
        /// At 10000 or above, prices are formatted without decimals, and the non-discounted price
        /// is rounded via steps of 1000.
        /// </summary>
        private bool IsPriceTooLong => Price >= 10000;

        /// <summary>
        /// The result is the price text, a space and the currency symbol. The decimal separator
        /// follows the current culture.
        /// </summary>
        public string PriceDescription => PriceToString(Price) + " " + CurrencySymbol;
        /// <summary>
        /// This also uses IsPriceTooLong, so it reads "0" for an expensive offer and "0.00"
        /// otherwise.
        /// </summary>
        public string ZeroPriceDescription => PriceToString(0) + " " + CurrencySymbol;
        /// <summary>
        /// Below the threshold the price is raised to a whole number, so 4.99 becomes 5 and shows
        /// as "5.00". At or above it, the price goes to MathHelper.RoundUpToNearest with 1000.
        /// </summary>
        public string NonDiscountedPriceDescription => PriceToString(IsPriceTooLong ? MathHelper.RoundUpToNearest(Price, 1000) : Math.Ceiling(Price)) + " " + CurrencySymbol;
        
        public IReadOnlyList<string> Descriptions { get; }


        private ICommand _continueCommand;
        public ICommand ContinueCommand => _continueCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            try
            {
                await _purchaseManager.PurchaseAsync(Offer, _isFromOnboarding).ConfigureAwait(false);
                // The success popup opens only if PurchaseAsync completes without throwing.
                await NavigateAsync(nameof(SubscriptionSuccessPopUpPage)).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { }
            catch (PurchaseException purchaseException)
            {
                // OperationCanceledException has already been swallowed above. Here UserCancelled
                // is only tracked, a pending payment shows a hint, missing Play services shows the
                // exception's own message, and any other type gets the generic message with the
                // product id.
                switch (purchaseException.ExceptionType)
                {
                    case PurchaseExceptionType.PaymentPendingError:
                        // The hint text is chosen by runtime platform: Google wording on Android,
                        // Apple wording elsewhere.
                        await DisplayAlertAsync("PaymentPendingHintTitle".Localize(),
                            Device.RuntimePlatform == Device.Android ? "PaymentPendingHintMessageGoogle".Localize() : "PaymentPendingHintMessageApple".Localize(),
                            "PaymentPendingHintOkButton".Localize());
                        break;
                    case PurchaseExceptionType.UserCancelled:
                        BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED", new Dictionary<string, object> { { "method", "Purchase" } });
                        break;
                    case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                        HandleError(purchaseException.Message, purchaseException.Message, purchaseException);
                        break;
                    default:
                        HandleError("ApplicationAnUnexpectedErrorOccuredMessage".Localize(), $"Something went wrong creating subscription. PurchasedProduct ({Offer?.Id})", purchaseException);
                        break;
                }
            }
            catch (Exception e)
            {
                // Exceptions that are not purchase exceptions get the same generic message and log
                // text as the default case.
                HandleError("ApplicationAnUnexpectedErrorOccuredMessage".Localize(), $"Something went wrong creating subscription. PurchasedProduct ({Offer?.Id})", e);
            }
        });

        private ICommand _skipCommand;
        /// <summary>
        /// Skip runs the overridden DefaultGoBackAsync, so skipping during onboarding moves on to
        /// the final onboarding step.
        /// </summary>
        public ICommand SkipCommand => _skipCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), DefaultGoBackAsync);

        public TeacherAssistSubscriptionPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IPricingManager pricingManager,
            IPurchaseManager purchaseManager,
            IOnboardingNavigator onboardingNavigator,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _pricingManager = pricingManager;
            _purchaseManager = purchaseManager;
            _onboardingNavigator = onboardingNavigator;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
            // The three description texts are localized once, at construction.
            Descriptions = new[]
            {
                "TeacherAssistDescription1".Localize(),
                "TeacherAssistDescription2".Localize(),
                "TeacherAssistDescription3".Localize(),
            };
        }

        public Task InitializeAsync(INavigationParameters parameters)
        {
            // The referrer is registered on every initialization, before the product load starts.
            _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.TeacherAssist);

            // The flag is overwritten only when the key is present and holds a bool. Otherwise it
            // stays false.
            if (parameters.TryGetValue(IsFromOnboardingNavParamKey, out bool isFromOnboarding))
                _isFromOnboarding = isFromOnboarding;

            // The load task is returned so that initialization completes only when the product
            // load ends.
            return LoadProductAsync();
        }

        public void OnResume()
        {
            // This retries after the app resumes if no offer is set yet. The task is not awaited.
            if(Offer == null)
                LoadProductAsync().ConfigureAwait(true);
        }

        public void OnSleep()
        {
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Arriving with this parameter set to true leaves the page as well, through the same
            // overridden back logic.
            if (parameters.TryGetValue("GoBackAfterPopupClosedNavigationParam", out bool goBackAfterPopupClosed) && goBackAfterPopupClosed)
                DefaultGoBackAsync();
        }

        protected override Task DefaultGoBackAsync()
        {
            // Outside onboarding, the normal back navigation is used.
            if (!_isFromOnboarding)
                return base.DefaultGoBackAsync();
            
            return _onboardingNavigator.NavigateToFinalOnboardingAsync(this);
        }

        private Task LoadProductAsync()
        {
            return _productsMutex.LockAsync(async () =>
            {
                try
                {
                    var products = await _purchaseManager.GetProductsAsync(RequestsCancellationToken).ConfigureAwait(false);
                    // Single throws when zero or several products match the quarterly id. The
                    // generic catch then shows an error and navigates back.
                    Offer = products.Single(x => x.Id == _pricingManager.GetQuarterlyIdentifier());
                }
                catch (AndroidStoreException androidStoreException)
                {
                    // The store exception supplies the user-facing text. Its callback either opens
                    // the Play Store or navigates back, depending on IsRedirectToPlayStore, which
                    // is also passed as the last argument.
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
                    HandleError("ApplicationAnUnexpectedErrorOccuredMessage".Localize(), "Something went wrong handling product infos", e, () => DefaultGoBackAsync());
                }
            });
        }

        private string PriceToString(double price)
        {
            // The format is chosen by the offer's price, not by the argument. So 4.99 gives
            // "4.99", while with an expensive offer every value, 0 included, gets no decimals.
            return price.ToString(IsPriceTooLong ? "F0" : "F2");
        }
    }
}
