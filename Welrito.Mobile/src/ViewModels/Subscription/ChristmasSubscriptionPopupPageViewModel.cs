/*
 * Shows a special-offer popup whose command records the popup as the subscription referrer and
 * then navigates to the offer's page. Initialize must run first, because the command reads the
 * offer that Initialize takes from the navigation parameters. When no offer is passed, it logs an
 * error and calls DefaultGoBackAsync.
 */
using Mopups.Interfaces;
using NLog;
using Prism.Navigation;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using System.Windows.Input;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class ChristmasSubscriptionPopupPageViewModel : PrismPopupViewModelBase, IInitialize
    {
        /// <summary>
        /// Key under which callers pass the SpecialOfferProductModel to Initialize.
        /// </summary>
        public const string SpecialOfferProductNavigationParam = "SpecialOfferProductNavigationParam";
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
        private SpecialOfferProductModel? _specialOffer;
        private ICommand? _openCommand;
        /// <summary>
        /// Built on first access and cached, so later reads return the same command instance.
        /// </summary>
        public ICommand OpenCommand => _openCommand ?? (_openCommand = new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            // The referrer is added before navigating, so it is already recorded when the offer
            // page opens.
            _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.OfferPopup);
            await NavigateAsync(_specialOffer.GetOfferPage());
        }));

        public ChristmasSubscriptionPopupPageViewModel(BaseServicesProvider baseServicesProvider, ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager, IPopupNavigation popupNavigation) : base(baseServicesProvider, LogManager.GetCurrentClassLogger(), popupNavigation)
        {
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }

        public void Initialize(INavigationParameters parameters)
        {
            if (!parameters.TryGetValue(SpecialOfferProductNavigationParam, out _specialOffer))
            {
                Logger.Error("this is showing popup without special offer. Invalid state");
                // Not awaited, so Initialize returns without waiting for the navigation back.
                DefaultGoBackAsync().ConfigureAwait(false);
            }
        }
    }
}
