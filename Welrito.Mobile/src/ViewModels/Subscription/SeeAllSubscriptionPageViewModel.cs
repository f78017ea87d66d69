/*
 * Shows a subscription page where the user picks one option on each of three cards (instrument
 * access, billing period, account type) and buys the store product that matches the combination.
 * InitializeAsync registers the referrer and loads products under a mutex. It then applies a
 * preselection by running SelectItemCommand once per id fragment. Each selection is stored per
 * card in _selectedValues, and ProcessChoice rebuilds a product id from the three stored ids,
 * looks it up in _allProducts and refreshes the price texts. SubscribeCommand buys
 * _selectedProduct, OnResume retries a failed product load, and OnNavigatedTo leaves the page once
 * a popup reports it should go back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Subscription;

public class SeeAllSubscriptionPageViewModel :
    PrismViewModelBase,
    IInitializeAsync,
    IApplicationLifecycleAware,
    INavigatedAware
{
    public enum InstrumentSelection
    {
        MultiInstrument,
        SingleInstrument
    }

    public enum SubscriptionPeriod
    {
        Monthly,
        Annually,
    }


    public enum AccountType
    {
        Individual,
        Family,
    }


    /// <summary>
    /// Navigation payload naming one option per card; ToString encodes it as three fragments joined
    /// by Limiter, e.g. MultiInstrument, Annually, Individual gives "mi-1y-1u".
    /// </summary>
    public struct PreselectedProductParameter
    {
        private const char Limiter = '-';

        public PreselectedProductParameter(
            InstrumentSelection instrumentSelection,
            SubscriptionPeriod subscriptionPeriod,
            AccountType accountType)
        {
            InstrumentSelection = instrumentSelection;
            SubscriptionPeriod = subscriptionPeriod;
            AccountType = accountType;
        }

        public InstrumentSelection InstrumentSelection { get; }

        public SubscriptionPeriod SubscriptionPeriod { get; }

        public AccountType AccountType { get; }

        /// <summary>
        /// Splits on the same '-' that Limiter holds, so the result is always three fragments in
        /// card order, e.g. ["mi", "1y", "1u"]; InitializeAsync matches each against sub-item ids.
        /// </summary>
        public string[] GetIds() => ToString().Split('-');

        public override string ToString()
        {
            var sb = new StringBuilder();

            // The fragments written here must occur inside the sub-item ids built in the
            // constructor, or the preselection lookup in InitializeAsync finds no item.
            switch (InstrumentSelection)
            {
                case InstrumentSelection.MultiInstrument:
                    sb.Append("mi");
                    break;
                case InstrumentSelection.SingleInstrument:
                    sb.Append("1i");
                    break;
                default:
                    // Reached only for an enum value outside the declared members, e.g. one
                    // produced by a cast.
                    throw new ArgumentOutOfRangeException();
            }

            sb.Append(Limiter);

            switch (SubscriptionPeriod)
            {
                case SubscriptionPeriod.Monthly:
                    sb.Append("1m");
                    break;
                case SubscriptionPeriod.Annually:
                    sb.Append("1y");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            sb.Append(Limiter);

            switch (AccountType)
            {
                case AccountType.Individual:
                    sb.Append("1u");
                    break;
                case AccountType.Family:
                    sb.Append("mu");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return sb.ToString();
        }
    }


    /// <summary>
    /// Logged by ProcessChoice, not thrown, when the id built from the three selections has no
    /// matching store product.
    /// </summary>
    private class ProductNotFoundException : Exception
    {
        public ProductNotFoundException(string productId) :
            base($"product {productId} not found. should never happen")
        {
        }
    }

    private const string PreviousPageParam = "PreviousPage";
    private const string PreselectedProductParam = "PreselectedProduct";
    private bool _isFromOnboarding;

    /// <summary>
    /// Builds the parameters that InitializeAsync reads; a null preselection becomes
    /// multi-instrument, annual, individual, the same combination InitializeAsync falls back to
    /// when the parameter is absent.
    /// </summary>
    public static INavigationParameters CreateNavigationParameters(
        string previousPage,
        PreselectedProductParameter? preselectedProductParameter)
    {
        preselectedProductParameter ??= new PreselectedProductParameter(
            InstrumentSelection.MultiInstrument,
            SubscriptionPeriod.Annually,
            AccountType.Individual);

        var sb = new NavigationParameters
        {
            { PreviousPageParam, previousPage },
            { PreselectedProductParam, preselectedProductParameter }
        };

        return sb;
    }

    private const string InstrumentAccessId = "InstrumentAccess";
    private const string SubscriptionPeriodId = "SubscriptionPeriodId";
    private const string AccountTypeId = "AccountType";
    /// <summary>
    /// Holds the currently selected sub-item per card, keyed by the card id in each sub-item's
    /// ParentId; a new pick on a card replaces the earlier one.
    /// </summary>
    private readonly Dictionary<string, SubscriptionCardSubItemModel> _selectedValues = new();
    /// <summary>
    /// Serializes product loads so the retry from OnResume cannot run at the same time as the load
    /// started by InitializeAsync.
    /// </summary>
    private readonly AsyncMutex _productsMutex = new();
    private readonly IPurchaseManager _purchaseManager;
    private readonly IOnboardingNavigator _onboardingNavigator;
    private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
    /// <summary>
    /// Stays null until a load succeeds; while it is null or empty, ProcessChoice does nothing and
    /// no product can be bought.
    /// </summary>
    private IReadOnlyList<IPurchasableProduct>? _allProducts;
    private IPurchasableProduct? _selectedProduct;
    private string _freeTrialDescription;
    private string _discountPriceDescription;
    private string _monthlyPriceDescription;

    public string FreeTrialDescription
    {
        get => _freeTrialDescription;
        private set => SetProperty(ref _freeTrialDescription, value);
    }

    public string DiscountPriceDescription
    {
        get => _discountPriceDescription;
        private set => SetProperty(ref _discountPriceDescription, value);
    }

    public string MonthlyPriceDescription
    {
        get => _monthlyPriceDescription;
        private set => SetProperty(ref _monthlyPriceDescription, value);
    }

    private ICommand _subscribeCommand;

    /// <summary>
    /// Buys the product last resolved by ProcessChoice, passing whether the page was opened from
    /// onboarding, and shows the success popup only after the purchase returns.
    /// </summary>
    public ICommand SubscribeCommand =>
        _subscribeCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(),
            async () =>
            {
                // Null while products are missing or the chosen combination matched no product, so
                // the tap is ignored.
                if (_selectedProduct == null)
                    return;


                try
                {
                    await _purchaseManager.PurchaseAsync(
                        _selectedProduct,
                        _isFromOnboarding,
                        CancellationToken.None).ConfigureAwait(false);

                    await NavigateAsync("SubscriptionSuccessPopUpPage").ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
                catch (PurchaseException ex)
                {
                    // Each purchase failure type gets its own handling: pending payment shows a
                    // platform-specific hint, a user cancel is only tracked, missing Play Services
                    // shows the exception text, and any other type gets the generic error.
                    switch (ex.ExceptionType)
                    {
                        case PurchaseExceptionType.PaymentPendingError:

                            await DisplayAlertAsync(
                                ResxHelper.Localize("PaymentPendingHintTitle"),
                                DeviceInfo.Platform == DevicePlatform.Android
                                    ? ResxHelper.Localize("PaymentPendingHintMessageGoogle")
                                    : ResxHelper.Localize("PaymentPendingHintMessageApple"),
                            ResxHelper.Localize("PaymentPendingHintOkButton"));

                            break;
                        case PurchaseExceptionType.UserCancelled:
                            BehaviorTracker.LogEvent(
                                "PurchaseHelper",
                                "PURCHASE_CANCELLED",
                                new Dictionary<string, object>
                                {
                                    { "method", "Purchase" }
                                });
                            break;
                        case PurchaseExceptionType.GooglePlayServicesNotAvailable:
                            HandleError(ex.Message, ex.Message, ex);
                            break;
                        default:
                            HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                            $"Something went wrong creating subscription. PurchasedProduct ({_selectedProduct.Id})",
                            ex);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        $"Something went wrong creating subscription. PurchasedProduct ({_selectedProduct.Id})", ex);
                }
            });

    private ICommand _selectItemCommand;

    /// <summary>
    /// Marks the tapped option as selected, records it for its card and recalculates the product
    /// and prices.
    /// </summary>
    public ICommand SelectItemCommand =>
        _selectItemCommand ??= new BusinessAwareDelegateCommand<SubscriptionCardSubItemModel>(this,
            GetCommandName(),
            model =>
            {
                // A tap on an already selected option returns here, so _selectedValues and the
                // price texts stay as they are.
                if (model.IsSelected)
                    return;

                model.IsSelected = true;
                _selectedValues[model.ParentId] = model;

                ProcessChoice();
            });

    /// <summary>
    /// Fetches the purchasable products into _allProducts while holding _productsMutex; failures go
    /// to HandleError together with a follow-up action.
    /// </summary>
    private async Task LoadProductsAsync()
    {
        await _productsMutex.LockAsync(async () =>
        {
            try
            {
                _allProducts = await _purchaseManager.GetProductsAsync(RequestsCancellationToken).ConfigureAwait(false);
            }
            catch (AndroidStoreException androidStoreException)
            {
                // Store errors carry their own localized text, and the follow-up either opens the
                // Play Store or goes back, depending on IsRedirectToPlayStore.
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
            catch (Exception ex)
            {
                // Any other load failure shows the generic error and then goes back from this
                // page.
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    $"Something went wrong handling product infos", ex, () =>
                    {
                        DefaultGoBackAsync();
                    });
            }
        }).ConfigureAwait(false);
    }

    public List<SubscriptionCardModel> Items { get; }

    /// <summary>
    /// Builds the three cards; each sub-item id is a fragment of the store product id that
    /// ProcessChoice assembles, and the third argument is the card id under which a selection is
    /// stored.
    /// </summary>
    public SeeAllSubscriptionPageViewModel(BaseServicesProvider baseServicesProvider,
        IPurchaseManager purchaseManager,
        IOnboardingNavigator onboardingNavigator,
        ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager) : base(
        baseServicesProvider,
        LogManager.GetCurrentClassLogger())
    {
        _purchaseManager = purchaseManager;
        _onboardingNavigator = onboardingNavigator;
        _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;

        List<SubscriptionCardSubItemModel> instrumentAccess = new()
        {
            new SubscriptionCardSubItemModel(
                "mi",
                0,
                InstrumentAccessId,
                ResxHelper.Localize("SeeAllSubscriptionFullInstrumentAccessTitle"),
                ResxHelper.Localize("SeeAllSubscriptionFullInstrumentAccessSubtitle")),
            new SubscriptionCardSubItemModel(
                "1i",
                30,
                InstrumentAccessId,
                ResxHelper.Localize("SeeAllSubscriptionSingleInstrumentAccessTitle"),
                ResxHelper.Localize("SeeAllSubscriptionSingleInstrumentAccessSubtitle")),
        };


        // The period ids hold the first part of the product id; the "1y" and "1m" endings are what
        // the preselection fragments match, and "ft7" marks the free-trial variant for
        // IsFreeTrial.
        List<SubscriptionCardSubItemModel> subscriptonPeriod = new()
        {
            new SubscriptionCardSubItemModel(
                "ft7_p11_1y",
                60,
                SubscriptionPeriodId,
                ResxHelper.Localize("SeeAllSubscriptionYearlyTitle"),
                ResxHelper.Localize("SeeAllSubscriptionYearlyDescription", arguments: 60)),
            new SubscriptionCardSubItemModel(
                "ft0_p11_1m",
                0,
                SubscriptionPeriodId,
                ResxHelper.Localize("SeeAllSubscriptionMonthlyTitle"),
                ResxHelper.Localize("SeeAllSubscriptionMonthlyDescription")),
        };

        List<SubscriptionCardSubItemModel> accountType = new()
        {
            new SubscriptionCardSubItemModel(
                "mu",
                0,
                AccountTypeId,
                ResxHelper.Localize("SeeAllSubscriptionFamilyAccountTitle"),
                ResxHelper.Localize("SeeAllSubscriptionFamilyAccountDescription")),
            new SubscriptionCardSubItemModel(
                "1u",
                0,
                AccountTypeId,
                ResxHelper.Localize("SeeAllSubscriptionIndividualAccountTitle"),
                ResxHelper.Localize("SeeAllSubscriptionIndividualAccountDescription")),
        };

        Items = new List<SubscriptionCardModel>()
        {
            new SubscriptionCardModel(
                InstrumentAccessId,
                ResxHelper.Localize("SeeAllSubscriptionInstrumentAccessTitle"),
                instrumentAccess),
            new SubscriptionCardModel(
                SubscriptionPeriodId,
                ResxHelper.Localize("SeeAllSubscriptionPeriodTitle"),
                subscriptonPeriod),
            new SubscriptionCardModel(
                AccountTypeId,
                ResxHelper.Localize("SeeAllSubscriptionAccountTypeTitle"),
                accountType),
        };
    }

    /// <summary>
    /// Products are loaded before any option is selected, because ProcessChoice returns early
    /// without _allProducts and the preselection would then resolve no product or prices.
    /// </summary>
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.SeeAll);
        await LoadProductsAsync().ConfigureAwait(true);

        var allItems = Items.SelectMany(x=>x.Items).ToList();
        // Only the onboarding opt-in page as previous page sets _isFromOnboarding; a missing
        // parameter is logged and the flag stays false.
        if (parameters.TryGetValue<string>(PreviousPageParam, out var prePageName))
        {
            _isFromOnboarding = prePageName == "OptInFreeTrialNewSubscriptionPage";
        }
        else
        {
            Logger.Error(new NavigationParameterRequiredException("not passing previous page param. should not happen"), "not passing previous page param. should not happen");
        }

        // Runs the select command once per fragment; only after the third has a selection been
        // stored for every card on a fresh page, so only that call resolves a product. First
        // throws when no sub-item id contains the fragment.
        if (parameters.TryGetValue<PreselectedProductParameter>(PreselectedProductParam, out var preselectedProduct))
        {
            var preselectedProductParameters = preselectedProduct.GetIds();
            
            foreach (var preselectedProductParameter in preselectedProductParameters)
            {
                // Matching uses Contains, so "1y" selects "ft7_p11_1y" and "1m" selects
                // "ft0_p11_1m".
                SelectItemCommand.Execute(allItems.First(x => x.Id.Contains(preselectedProductParameter)));
            }
        }
        else
        {
            Logger.Error(new NavigationParameterRequiredException("not passing previous page param. should not happen"), "not passing previous page param. should not happen");

            // Fallback selection, equal to the default of CreateNavigationParameters.
            SelectItemCommand.Execute(allItems.First(x => x.Id.Contains("mi")));
            SelectItemCommand.Execute(allItems.First(x => x.Id.Contains("1y")));
            SelectItemCommand.Execute(allItems.First(x => x.Id.Contains("1u")));
        }
    }


    /// <summary>
    /// Reloads products after the app returns to the foreground if earlier attempts left none; the
    /// load is started without being awaited and waits on the mutex itself.
    /// </summary>
    public void OnResume()
    {
        if (_allProducts == null || _allProducts.Count == 0)
        {
            // no products fetched before. maybe initial fetch didn't work. try again...
            LoadProductsAsync();
        }
    }

    public void OnSleep()
    {
    }

    /// <summary>
    /// Assembles the store product id from the three selections, resolves the product and sets the
    /// price texts and the free-trial flag.
    /// </summary>
    private void ProcessChoice()
    {
        if (_allProducts == null || _allProducts.Count == 0)
            return;

        // try to find correct product id in cached list of all products
        if (_selectedValues.TryGetValue(InstrumentAccessId, out var instrumentAccess) &&
            _selectedValues.TryGetValue(SubscriptionPeriodId, out var subscriptionPeriod) &&
            _selectedValues.TryGetValue(AccountTypeId, out var accountType))
        {
            // synthetic id creation
            string pricingIdentifier = $"{subscriptionPeriod.Id}_{accountType.Id}_{instrumentAccess.Id}";

            // Product ids must match the pattern period_account_instrument exactly, e.g.
            // "ft7_p11_1y", "1u" and "mi" give "ft7_p11_1y_1u_mi".
            _selectedProduct = _allProducts.FirstOrDefault(x => x.Id == pricingIdentifier);
            if (_selectedProduct == null)
            {
                //this should never happen... this is just for safety
                var noProductFoundException = new ProductNotFoundException(pricingIdentifier);
                Logger.Error(noProductFoundException);
                // _selectedProduct stays null here, so SubscribeCommand ignores taps until a
                // combination that exists is chosen.
                return;
            }

            // Store prices come in millionths of the currency unit, e.g. 59990000 gives 59.99.
            double price = (double)_selectedProduct.MicrosPrice / 1000000;
            string currencySymbol = CurrencySymbolMapper.GetCurrencySymbol(_selectedProduct.CurrencyCode);

            // Yearly plans show the yearly price and, in brackets, a per-month share cut to two
            // decimals, e.g. 59.99 / 12 is about 4.999, so the per-month text stays at most the
            // exact share.
            if (subscriptionPeriod.Id.Contains("1y"))
            {
                FreeTrialDescription = ResxHelper.Localize("SeeAllSubscriptionFreeTrialDescription");
                DiscountPriceDescription = ResxHelper.Localize("SeeAllSubscriptionPerYearPricing", arguments: currencySymbol + price.ToString("F2"));
                MonthlyPriceDescription = "(" + ResxHelper.Localize("SeeAllSubscriptionPerMonthPricing", arguments: currencySymbol + MathHelper.TruncateToDecimalPlace(price / 12, 2).ToString("F2")) + ")";
            }
            else
            {
                // Monthly plans show only the per-month price; the free-trial and extra monthly
                // texts are cleared.
                FreeTrialDescription = string.Empty;
                DiscountPriceDescription = ResxHelper.Localize("SeeAllSubscriptionPerMonthPricing", arguments: currencySymbol + price.ToString("F2"));
                MonthlyPriceDescription = string.Empty;
            }

            // Only the yearly sub-item id contains "ft7", so the flag follows the chosen period.
            IsFreeTrial = subscriptionPeriod.Id.Contains("ft7");
        }
    }

    private bool _isFreeTrial;
    public bool IsFreeTrial
    {
        get => _isFreeTrial;
        private set => SetProperty(ref _isFreeTrial, value);
    }

    private ICommand _restorePurchasesCommand;
    /// <summary>
    /// Asks the purchase manager to restore earlier subscriptions and shows a success or failure
    /// popup depending on the result; exceptions surface their own message to the user.
    /// </summary>
    public ICommand RestorePurchasesCommand => _restorePurchasesCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
    {
        try
        {
            if (await _purchaseManager.RestoreSubscriptionsAsync().ConfigureAwait(false))
            {
                await NavigateAsync("SubscriptionRestoreSuccessPopUpPage").ConfigureAwait(false);
            } 
            else
            {
                await NavigateAsync("SubscriptionRestoreFailedPopUpPage").ConfigureAwait(false);
            }
            
        }
        catch (Exception ex)
        {
            HandleError(ex.Message, $"error when handling restore purchases", ex);
        }
    });

    private ICommand _termsAndConditionsCommand;

    /// <summary>
    /// Opens the terms page in the browser; the address comes from localized resources, so it can
    /// differ per language.
    /// </summary>
    public ICommand TermsAndConditionsCommand => _termsAndConditionsCommand ??=
        new BusinessAwareDelegateCommand(this,
            GetCommandName(),
            () => Browser.OpenAsync(new Uri(ResxHelper.Localize("TermsOfServiceUri"))));


    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    /// <summary>
    /// Reacts only when a returning popup passes GoBackAfterPopupClosedNavigationParam as true:
    /// onboarding users continue to the final onboarding step, everyone else goes back two pages.
    /// Neither navigation is awaited.
    /// </summary>
    public void OnNavigatedTo(INavigationParameters parameters)
    {
        if (parameters.TryGetValue<bool>("GoBackAfterPopupClosedNavigationParam", out var goback) && goback)
        {
            if (_isFromOnboarding)
            {
                _onboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(true);
            }
            else
            {
                NavigateAsync("../../").ConfigureAwait(true);
            }
        }
    }
}
