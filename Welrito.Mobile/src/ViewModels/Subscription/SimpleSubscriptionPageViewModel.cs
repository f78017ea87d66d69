/*
 * Runs the subscription page, which offers an annual plan and a monthly plan. LoadProductsAsync
 * fetches the store products under an async mutex, builds the two offers and selects the annual
 * one. It runs on initialization and again on resume while no offers are loaded. SubscribeCommand
 * buys the selected product and opens a success popup. RestorePurchasesCommand opens a success or
 * a failure popup depending on the restore result. When the page is navigated back to with
 * GoBackAfterPopupClosedNavigationParam set to true, as the restore-success popup does, it goes
 * back as well. The selection is kept in two places, _selectedSubscription and each offer's
 * IsSelected flag, and the SelectedSubscription setter keeps them in step.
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
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class SimpleSubscriptionPageViewModel : PrismInstrumentRequiredBaseViewModel,
        INavigatedAware,
        IApplicationLifecycleAware
    {
        /// <summary>
        /// A returning popup sets this key to true to make this page close itself; OnNavigatedTo
        /// checks it.
        /// </summary>
        public const string GoBackAfterPopupClosedNavigationParam = "GoBackAfterPopupClosedNavigationParam";

        private readonly IPricingManager _pricingManager;
        private readonly IPurchaseManager _purchaseManager;
        /// <summary>
        /// Guards LoadProductsAsync, which both InternalInitializeAsync and OnResume can start.
        /// </summary>
        private readonly AsyncMutex _productsMutex = new AsyncMutex();

        private IReadOnlyList<SimpleSubscriptionProductModel> _subscriptionOffers;
        private SimpleSubscriptionProductModel _selectedSubscription;
        private ICommand _selectSubscriptionCommand;
        private ICommand _subscribeCommand;
        private ICommand _restorePurchasesCommand;
        private ICommand _termsAndConditionsCommand;

        public SimpleSubscriptionPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IPricingManager pricingManager,
            IPurchaseManager purchaseManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                currentInstrumentHelper,
                mobileStorageFactory,
                mainThreadService,
                NLog.LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
            _pricingManager = pricingManager;
            _purchaseManager = purchaseManager;

            var cachedInstrument = currentInstrumentHelper.GetCurrentCachedInstrument();
            // The image name comes from the cached instrument's group name in lower case; for
            // example, group "Guitar" gives "new_subscription_guitar.png".
            ImageSource = $"new_subscription_{cachedInstrument.InstrumentGroupInternalName.ToLowerInvariant()}.png";
            Descriptions = new[]
            {
                ResxHelper.Localize("SimpleSubscriptionPageDescription1"),
                ResxHelper.Localize("SimpleSubscriptionPageDescription2"),
                ResxHelper.Localize("SimpleSubscriptionPageDescription3"),
                ResxHelper.Localize("SimpleSubscriptionPageDescription4")
            };
        }

        public string ImageSource { get; }
        public IReadOnlyList<string> Descriptions { get; }
        /// <summary>
        /// Returns false while nothing is selected, because the null-conditional yields null and
        /// null == true is false.
        /// </summary>
        public bool IsFreeTrialOfferSelected => SelectedSubscription?.HasFreeTrial == true;

        public IReadOnlyList<SimpleSubscriptionProductModel> SubscriptionOffers
        {
            get => _subscriptionOffers;
            private set => SetProperty(ref _subscriptionOffers, value);
        }

        /// <summary>
        /// Android gets its own localized footer text; every other platform shares the other text.
        /// </summary>
        public string FooterText => Device.RuntimePlatform == Device.Android
            ? ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescriptionAndroid")
            : ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescription");

        public SimpleSubscriptionProductModel SelectedSubscription
        {
            get => _selectedSubscription;
            private set
            {
                // Selecting the offer that is already selected does nothing, so no flags change
                // and no notification is raised.
                if (value == _selectedSubscription)
                {
                    return;
                }

                // Clears the previous offer's flag first, so that selections made through this
                // setter leave exactly one offer marked.
                if (_selectedSubscription != null)
                {
                    _selectedSubscription.IsSelected = false;
                }

                value.IsSelected = true;
                _selectedSubscription = value;
                // Only IsFreeTrialOfferSelected is announced here; no change notification is
                // raised for SelectedSubscription itself.
                RaisePropertyChanged(nameof(IsFreeTrialOfferSelected));
            }
        }

        /// <summary>
        /// The view passes the tapped offer as the parameter. LoadProductsAsync also runs this
        /// command to make the first selection.
        /// </summary>
        public ICommand SelectSubscriptionCommand =>
            _selectSubscriptionCommand ??= new BusinessAwareDelegateCommand<SimpleSubscriptionProductModel>(this, GetCommandName(nameof(SelectSubscriptionCommand)), selectedSubscription => { SelectedSubscription = selectedSubscription; });

        public ICommand SubscribeCommand =>
            _subscribeCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SubscribeCommand)), async () =>
            {
                // Does nothing until an offer is selected, which LoadProductsAsync does once the
                // products have loaded.
                if (SelectedSubscription == null)
                {
                    return;
                }

                // A cancelled operation is swallowed without any message. PurchaseException is
                // caught before the general Exception handler, so store errors get handling by
                // type.
                try
                {
                    // Uses CancellationToken.None, so the purchase is not tied to the page's
                    // RequestsCancellationToken. The success popup opens only if the purchase
                    // returns without throwing.
                    await _purchaseManager.PurchaseAsync(SelectedSubscription.PurchasableProduct, false, CancellationToken.None).ConfigureAwait(false);
                    await NavigateAsync("SubscriptionSuccessPopUpPage").ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
                catch (PurchaseException purchaseException)
                {
                    // A pending payment shows a platform-specific hint. A user cancel is only
                    // tracked. Missing Google Play services shows the exception's own message. Any
                    // other type shows the generic error and logs the product id.
                    switch (purchaseException.ExceptionType)
                    {
                        case PurchaseExceptionType.PaymentPendingError:
                            await DisplayAlertAsync(ResxHelper.Localize("PaymentPendingHintTitle"),
                                Device.RuntimePlatform == Device.Android
                                    ? ResxHelper.Localize("PaymentPendingHintMessageGoogle")
                                    : ResxHelper.Localize("PaymentPendingHintMessageApple"), ResxHelper.Localize("PaymentPendingHintOkButton"));
                            break;
                        case PurchaseExceptionType.UserCancelled:
                            // Nothing is shown to the user on cancel; only a tracking event is
                            // sent.
                            BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED",
                                new Dictionary<string, object>
                                {
                                    {"method", "Purchase"}
                                });
                            break;
                        case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                            HandleError(purchaseException.Message, purchaseException.Message, purchaseException);
                            break;
                        default:
                            HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                                $"Something went wrong creating subscription. PurchasedProduct ({SelectedSubscription?.PurchasableProduct.Id})",
                                purchaseException);
                            break;
                    }
                }
                catch (Exception exception)
                {
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        $"Something went wrong creating subscription. PurchasedProduct ({SelectedSubscription?.PurchasableProduct.Id})",
                        exception);
                }
            });

        public ICommand RestorePurchasesCommand =>
            _restorePurchasesCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(RestorePurchasesCommand)), async () =>
            {
                try
                {
                    // The boolean picks the popup. The success popup's confirm returns here with
                    // the go-back flag, and the failed popup's confirm returns without it.
                    var successfullyRestored = await _purchaseManager.RestoreSubscriptionsAsync().ConfigureAwait(false);
                    if (successfullyRestored)
                    {
                        await NavigateAsync("SubscriptionRestoreSuccessPopUpPage").ConfigureAwait(false);
                    }
                    else
                    {
                        await NavigateAsync("SubscriptionRestoreFailedPopUpPage").ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    // Here the exception's raw message is shown to the user, unlike the purchase
                    // path, which shows a localized generic message.
                    HandleError(e.Message, "error when handling restore purchases", e);
                }
            });

        /// <summary>
        /// The address comes from a localized resource, so the terms link can differ by language.
        /// </summary>
        public ICommand TermsAndConditionsCommand => _termsAndConditionsCommand ??=
            new BusinessAwareDelegateCommand(this, GetCommandName(nameof(TermsAndConditionsCommand)),
                () => { DeviceService.OpenUri(new Uri(ResxHelper.Localize("TermsOfServiceUri"))); });

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Runs when the restore-success popup closes with the flag set to true. If the flag is
            // missing or false, the page stays open.
            if (parameters.TryGetValue(GoBackAfterPopupClosedNavigationParam, out bool goBack) && goBack)
            {
                DefaultGoBackAsync();
            }
        }

        /// <summary>
        /// Loading the products is all the initialization this page does.
        /// </summary>
        protected override Task InternalInitializeAsync(INavigationParameters parameters)
        {
            return LoadProductsAsync();
        }

        public void OnResume()
        {
            // Reloads only when no offers are shown, for example after the first load failed;
            // offers that are already loaded are kept.
            if (SubscriptionOffers == null || SubscriptionOffers.Count == 0)
            {
                // Not awaited. Any errors are handled inside LoadProductsAsync itself.
                LoadProductsAsync().ConfigureAwait(true);
            }
        }

        public void OnSleep()
        {
        }

        private Task LoadProductsAsync()
        {
            return _productsMutex.LockAsync(async () =>
            {
                try
                {
                    // The request is tied to RequestsCancellationToken.
                    var products = await _purchaseManager.GetProductsAsync(RequestsCancellationToken).ConfigureAwait(false);
                    // Single throws if the store returns zero products, or more than one, with the
                    // identifier. That exception falls to the general catch, which shows the
                    // generic error and leaves the page.
                    var oneYearProduct = products.Single(x => x.Id == _pricingManager.GetOneYearIdentifier());
                    var monthlyProduct = products.Single(x => x.Id == _pricingManager.GetMonthlyIdentifier());

                    // Both offers receive the monthly product's MicrosPrice as their third
                    // argument, so each one is built against the same monthly reference price. The
                    // annual offer is listed first.
                    var offers = new List<SimpleSubscriptionProductModel>
                    {
                        new SimpleSubscriptionProductModel(oneYearProduct, SubscriptionPricingType.Annually, monthlyProduct.MicrosPrice),
                        new SimpleSubscriptionProductModel(monthlyProduct, SubscriptionPricingType.Monthly, monthlyProduct.MicrosPrice),
                    };
                    SubscriptionOffers = offers;
                    // Selects the annual offer, because First returns the first item in the list.
                    // It goes through the command rather than the private setter.
                    SelectSubscriptionCommand.Execute(offers.First());
                }
                catch (AndroidStoreException androidStoreException)
                {
                    // Shows the exception's localized text. The callback opens the Play Store or
                    // leaves the page, depending on IsRedirectToPlayStore, which is also passed as
                    // HandleError's last argument.
                    HandleError(androidStoreException.LocalizedMessage, androidStoreException.Message, androidStoreException,
                        async () =>
                        {
                            if (androidStoreException.IsRedirectToPlayStore)
                            {
                                await androidStoreException.OpenPlayStoreAsync().ConfigureAwait(true);
                            }
                            else
                            {
                                await DefaultGoBackAsync().ConfigureAwait(true);
                            }
                        },
                        androidStoreException.IsRedirectToPlayStore);
                }
                catch (Exception ex)
                {
                    // Any other failure shows the generic message and passes a callback that
                    // leaves the page.
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        "Something went wrong handling product infos",
                        ex,
                        () => { DefaultGoBackAsync(); });
                }
            });
        }
    }
}
