/*
 * Shows a special-offer popup: Initialize takes the offer from the navigation parameters, and
 * OpenCommand records the offer popup as the subscription referrer and then navigates to that
 * offer's page. Initialize must run first, because the command reads the stored offer.
 */
using System;
using System.Windows.Input;
using Mopups.Interfaces;
using NLog;
using Prism.Common;
using Prism.Navigation;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Subscription;

public class BlackFridaySubscriptionPopupPageViewModel : PrismPopupViewModelBase, IInitialize
{
    /// <summary>
    /// Key under which the navigating caller must pass the SpecialOfferProductModel.
    /// </summary>
    public const string SpecialOfferProductNavigationParam = "SpecialOfferProductNavigationParam";

    private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

    private SpecialOfferProductModel _specialOffer;
        
    private ICommand _openCommand;
    public ICommand OpenCommand
    {
        get
        {
            // Built on first access and then cached, so bindings always get the same command
            // instance.
            return _openCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(),
                async () =>
                {
                    _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.OfferPopup);
                    // Uses the offer stored by Initialize.
                    await NavigateAsync(_specialOffer.GetOfferPage());
                });
        }
    }

    public BlackFridaySubscriptionPopupPageViewModel(BaseServicesProvider baseServicesProvider, 
        ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
        IPopupNavigation popupNavigation) : 
        base(baseServicesProvider, 
            LogManager.GetCurrentClassLogger(),
            popupNavigation)
    {
        _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
    }

    public void Initialize(INavigationParameters parameters)
    {
        // If the key is missing or its value is not a SpecialOfferProductModel, the popup is
        // closed.
        if (!((IParameters)parameters).TryGetValue(SpecialOfferProductNavigationParam, out _specialOffer))
        {
            Logger.Error("this is showing popup without special offer. Invalid state");
            // The go-back is started but not awaited, so Initialize returns at once while the
            // popup closes.
            DefaultGoBackAsync().ConfigureAwait(false);
        }
    }
}
