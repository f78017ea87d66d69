/*
 * Shows the title region and swaps it for the special-offer countdown badge when a
 * trial-cancellation event reports a cancellation. SafeInitialize copies the "Title" navigation
 * parameter, subscribes to TrialWasCanceledEvent and keeps the token. SafeDestroyAsync disposes
 * the kept tokens before the base cleanup. On cancellation the handler fetches the active offer
 * and navigates to the badge, passing the offer under
 * SpecialOfferCountdownBadgeViewModel.SpecialOfferParam along with the title.
 */
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.ViewModels._Helper;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using NLog;
using Prism.Events;
using Prism.Navigation;
using Prism.Navigation.Regions;

namespace Welrito.Mobile.ViewModels.Helper.Subscriptions;

public class TitleViewViewModel : PrismRegionViewModelBase
{
    private readonly IPubSubEventManager _pubSubEventManager;
    private readonly ISpecialOfferFetcher _specialOfferFetcher;
    private readonly Stack<SubscriptionToken> _subscriptionTokens = new Stack<SubscriptionToken>();

    public TitleViewViewModel(BaseServicesProvider baseServicesProvider,
        IPubSubEventManager pubSubEventManager, 
        ISpecialOfferFetcher specialOfferFetcher
        )
        : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
    {
        _pubSubEventManager = pubSubEventManager;
        _specialOfferFetcher = specialOfferFetcher;
    }

    protected override void SafeInitialize(NavigationContext navigationContext)
    {
        // If the parameter is missing, Title keeps its current value.
        if (navigationContext.Parameters.TryGetValue("Title", out string title))
        {
            Title = title;
        }
    
        // The handler captures navigationContext, so it navigates through the navigation service
        // from initialization time.
        var eventToken = _pubSubEventManager.SubscribeTo<TrialWasCanceledEvent, bool>(async isCanceled =>
        {
            if (!isCanceled) // user is premium
            {
                return;
            }

            // We don't want to rerequest active offer from API here because if there are no other active offers - the badge
            // will be hidden immediately on trial cancellation - which we don't want.

            var activeOffer = await _specialOfferFetcher.GetActiveOfferSubscriptionProductModelAsync(this).ConfigureAwait(true);

            navigationContext.NavigationService.RequestNavigate(
                        "SpecialOfferCountdownBadge",
                        result =>
                        {
                            // A failed navigation is only logged; nothing is rethrown and the
                            // title view stays in place.
                            if (result.Exception != null)
                            {
                                this.Logger.Error(result.Exception);
                            }
                        },
                        new NavigationParameters { { SpecialOfferCountdownBadgeViewModel.SpecialOfferParam, activeOffer }, { "Title", this.Title } });
        });

        _subscriptionTokens.Push(eventToken);
    }

    protected override Task SafeDestroyAsync()
    {
        // TryPop drains the stack, so a second destroy call finds nothing left to dispose.
        while (_subscriptionTokens.TryPop(out var token))
        {
            token.QuietDispose();
        }

        return base.SafeDestroyAsync();
    }
}
