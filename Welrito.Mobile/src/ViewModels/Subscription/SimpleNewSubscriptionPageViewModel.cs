/*
 * Backs a subscription offer page that loads store products, lets the user pick one, and runs
 * purchase, restore, terms and see-all actions. Products load once during initialization and again
 * on app resume if no offers are present; both paths go through one mutex. Selecting an offer
 * flips IsSelected flags on the models and refreshes the free-trial flag. Purchase and restore
 * outcomes lead to popup pages or error handling. A navigation parameter lets a returning popup
 * make this page go back as well.
 */
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.Pricing;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Subscription;

/// <summary>
/// Lifecycle interfaces give the page navigation callbacks for popup return and an app resume hook
/// for reloading missing products.
/// </summary>
public class SimpleNewSubscriptionPageViewModel : PrismInstrumentRequiredBaseViewModel, INavigatedAware, IApplicationLifecycleAware
{
    private readonly IPricingManager _pricingManager;
    private readonly IPurchaseManager _purchaseManager;

    public SimpleNewSubscriptionPageViewModel(
        BaseServicesProvider baseServicesProvider,
        ICurrentInstrumentHelper currentInstrumentHelper,
        IPricingManager pricingManager,
        IPurchaseManager purchaseManager)
        : base(baseServicesProvider, currentInstrumentHelper, LogManager.GetCurrentClassLogger())
    {
        _pricingManager = pricingManager;
        _purchaseManager = purchaseManager;

        // Built from the cached instrument's group name in lower case, so a group "Guitar" gives
        // "new_subscription_guitar.png"; the instrument must already be cached when the view model
        // is constructed.
        ImageSource = $"new_subscription_{currentInstrumentHelper.GetCurrentCachedInstrument().InstrumentGroupInternalName.ToLowerInvariant()}.png";
        Descriptions = new[]
        {
            ResxHelper.Localize("SimpleSubscriptionPageDescription1"),
            ResxHelper.Localize("SimpleSubscriptionPageDescription2"),
            ResxHelper.Localize("SimpleSubscriptionPageDescription3")
        };
    }

    /// <summary>
    /// Key read in OnNavigatedTo; a true value makes this page go back as soon as it is navigated
    /// to again.
    /// </summary>
    public const string GoBackAfterPopupClosedNavigationParam = "GoBackAfterPopupClosedNavigationParam";

    public string ImageSource { get; }

    public IReadOnlyList<string> Descriptions { get; }

    IReadOnlyList<SimpleSubscriptionProductModel>? _subscriptionOffers;
    public IReadOnlyList<SimpleSubscriptionProductModel>? SubscriptionOffers { get => _subscriptionOffers; private set => SetProperty(ref _subscriptionOffers, value); }

    /// <summary>
    /// Android gets its own subscribe text; every other platform shares the second string.
    /// </summary>
    public string FooterText =>
        DeviceInfo.Platform == DevicePlatform.Android
        ? ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescriptionAndroid")
        : ResxHelper.Localize("SimpleSubscriptionPageSubscribeDescription");

    /// <summary>
    /// False while nothing is selected.
    /// </summary>
    public bool IsFreeTrialOfferSelected => SelectedSubscription?.HasFreeTrial ?? false;

    SimpleSubscriptionProductModel? _selectedSubscription;

    public SimpleSubscriptionProductModel? SelectedSubscription
    {
        get => _selectedSubscription;
        // Selection is shown through each model's IsSelected flag, so the previous model is
        // cleared before the new one is set; only IsFreeTrialOfferSelected is announced to
        // bindings here.
        private set
        {
            // Re-selecting the current model returns early, so flags and notifications are left
            // untouched.
            if (value == _selectedSubscription)
            {
                return;
            }

            if (_selectedSubscription is not null)
            {
                _selectedSubscription.IsSelected = false;
            }

            value!.IsSelected = true;
            _selectedSubscription = value;
            RaisePropertyChanged(nameof(IsFreeTrialOfferSelected));
        }
    }

    ICommand? _selectSubscriptionCommand;
    /// <summary>
    /// The tapped model arrives as the command parameter and goes straight into the private setter.
    /// </summary>
    public ICommand SelectSubscriptionCommand => _selectSubscriptionCommand ??= new BusinessAwareDelegateCommand<SimpleSubscriptionProductModel>(this, GetCommandName(nameof(SelectSubscriptionCommand)), selectedSubscription => SelectedSubscription = selectedSubscription);

    ICommand? _subscribeCommand;
    public ICommand SubscribeCommand => _subscribeCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SubscribeCommand)), async () =>
    {
        // Without a selection there is nothing to buy, so the command does nothing.
        if (SelectedSubscription is null)
        {
            return;
        }

        // Cancellation exceptions are swallowed silently, PurchaseException is routed by its type,
        // and anything else gets the generic error message.
        try
        {
            await _purchaseManager.PurchaseAsync(SelectedSubscription!.PurchasableProduct, false).ConfigureAwait(false);
            // Reached only when PurchaseAsync completes without throwing.
            await NavigateAsync("SubscriptionSuccessPopUpPage").ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Nothing to do here
        }
        catch (PurchaseException purchaseException)
        {
            switch (purchaseException.ExceptionType)
            {
                case PurchaseExceptionType.PaymentPendingError:
                    // Pending payments are not treated as errors; the user gets a store-specific
                    // hint instead.
                    await DisplayAlertAsync(
                        ResxHelper.Localize("PaymentPendingHintTitle"),
                        DeviceInfo.Platform == DevicePlatform.Android
                            ? ResxHelper.Localize("PaymentPendingHintMessageGoogle")
                            : ResxHelper.Localize("PaymentPendingHintMessageApple"),
                        ResxHelper.Localize("PaymentPendingHintOkButton")
                    );
                    break;
                case PurchaseExceptionType.UserCancelled:
                    // A user cancellation only records a behavior event and shows nothing.
                    BehaviorTracker.LogEvent("PurchaseHelper", "PURCHASE_CANCELLED", new Dictionary<string, object> { { "method", "Purchase" } });
                    break;
                case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                    // The exception's own message is both shown and logged.
                    HandleError(purchaseException.Message, purchaseException.Message, exception: purchaseException);
                    break;
                default:
                    HandleError(
                        ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        $"Something went wrong creating subscription. PurchasedProduct ({SelectedSubscription?.PurchasableProduct.Id})",
                        exception: purchaseException);
                    break;
            }
        }
        catch (Exception exception)
        {
            HandleError(
                ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                $"Something went wrong creating subscription. PurchasedProduct ({SelectedSubscription?.PurchasableProduct.Id})",
                exception: exception);
        }
    });

    ICommand? _restorePurchasesCommand;
    public ICommand RestorePurchasesCommand => _restorePurchasesCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(RestorePurchasesCommand)), async () =>
    {
        try
        {
            // The boolean result alone decides which popup follows; exceptions show their raw
            // message.
            var succeeded = await _purchaseManager.RestoreSubscriptionsAsync().ConfigureAwait(false);
            if (succeeded)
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
            HandleError(exception.Message, "error when handling restore purchases", exception: exception);
        }
    });

    ICommand? _termsAndConditionsCommand;
    public ICommand TermsAndConditionsCommand => _termsAndConditionsCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(TermsAndConditionsCommand)), () => Launcher.OpenAsync(new Uri(ResxHelper.Localize("TermsOfServiceUri"))));

    ICommand? _seeAllSubscriptionCommand;
    /// <summary>
    /// Tells the target page it came from here and preselects multi-instrument, individual, and a
    /// period of Monthly only when the current selection is monthly; with no selection or any other
    /// type it falls back to Annually.
    /// </summary>
    public ICommand SeeAllSubscriptionCommand => _seeAllSubscriptionCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SeeAllSubscriptionCommand)), () => NavigateAsync("SeeAllSubscriptionPage", SeeAllSubscriptionPageViewModel.CreateNavigationParameters("SimpleNewSubscriptionPage", new(
        SeeAllSubscriptionPageViewModel.InstrumentSelection.MultiInstrument,
        SelectedSubscription?.SubscriptionPricingType == SubscriptionPricingType.Monthly ? SeeAllSubscriptionPageViewModel.SubscriptionPeriod.Monthly : SeeAllSubscriptionPageViewModel.SubscriptionPeriod.Annually,
        SeeAllSubscriptionPageViewModel.AccountType.Individual
    ))));

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    public void OnNavigatedTo(INavigationParameters parameters)
    {
        // A missing key or a false value leaves the page in place.
        if (parameters.TryGetValue(GoBackAfterPopupClosedNavigationParam, out bool goBackAfterPopupClosed) && goBackAfterPopupClosed)
        {
            DefaultGoBackAsync();
        }
    }

    /// <summary>
    /// Shared by initialization and resume so two product loads run under one lock rather than side
    /// by side.
    /// </summary>
    readonly AsyncMutex _productsMutex = new();

    /// <summary>
    /// The initial product load runs as part of the base class initialization.
    /// </summary>
    protected override Task InternalInitializeAsync(INavigationParameters parameters)
        => LoadProductsAsync();

    public void OnResume()
    {
        // Reloads only when offers are absent or empty, for example after the first load failed.
        if ((SubscriptionOffers is null || SubscriptionOffers.Count == 0))
        {
            LoadProductsAsync().ConfigureAwait(true);
        }
    }

    public void OnSleep()
    {
    }

    Task LoadProductsAsync()
        => _productsMutex.LockAsync(async () =>
        {
            try
            {
                // Uses the base request token so the fetch can be cancelled with the page's
                // requests.
                var productSet = await _purchaseManager.GetProductsAsync(RequestsCancellationToken).ConfigureAwait(false);
                // Single throws when the set holds zero or several products with the identifier;
                // that falls to the general catch below, which sends the user back.
                var monthlyProduct = productSet.Single(x => x.Id == _pricingManager.GetOneYearIdentifier());
                var annualProduct = productSet.Single(x => x.Id == _pricingManager.GetMonthlyIdentifier());

                var subscriptions = new List<SimpleSubscriptionProductModel>
                {
                    new(monthlyProduct, SubscriptionPricingType.Annually, annualProduct.MicrosPrice),
                    new(annualProduct, SubscriptionPricingType.Monthly, annualProduct.MicrosPrice)
                };

                // Offers are published before a selection is made so the list is bound when an
                // item gets marked.
                SubscriptionOffers = subscriptions;

                // Goes through the same command a tap uses; the first list entry becomes the
                // default selection.
                SelectSubscriptionCommand.Execute(subscriptions.First());
            }
            catch (AndroidStoreException androidStoreException)
            {
                // Shows the localized message and logs the raw one; once handled, the callback
                // opens the Play Store when the exception asks for a redirect and otherwise goes
                // back.
                HandleError(androidStoreException.LocalizedMessage, androidStoreException.Message, androidStoreException, async () =>
                {
                    if (androidStoreException.IsRedirectToPlayStore)
                    {
                        await AndroidStoreException.OpenPlayStoreAsync(Logger).ConfigureAwait(true);
                    }
                    else
                    {
                        await DefaultGoBackAsync().ConfigureAwait(true);
                    }
                }, androidStoreException.IsRedirectToPlayStore);
            }
            catch (Exception exception)
            {
                // Any other load failure shows the generic message and leaves the page once the
                // error is handled, because the page has no offers to show.
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something went wrong handling product infos", exception: exception, errorHandledCallback: () => DefaultGoBackAsync());
            }
        });
}
