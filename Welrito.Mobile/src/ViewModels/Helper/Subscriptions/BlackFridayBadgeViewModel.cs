/*
 * Shows a special-offer badge in a region and, when tapped, hides it, records the offer badge as
 * the subscription referrer and opens the Black Friday subscription page with the active offer.
 * SafeInitialize reads the offer, title and region navigation service from the navigation context,
 * then subscribes to subscription state changes. When that event reports premium, the subscription
 * is active and the free trial was not cancelled, the region switches to the next view. Badge
 * visibility is held in a static field shared by every instance, so OnAppearing and
 * SafeOnNavigatedTo re-raise its change notification. SafeDestroyAsync disposes the event
 * subscriptions.
 */
using System.Windows.Input;
using NLog;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Prism.Navigation.Regions;
using Welrito.Common.NowProvider;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.StoppableTimers;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Helper.Subscriptions;

public class BlackFridayBadgeViewModel : PrismRegionViewModelBase, ILazyViewLifecycleAware
{
    // =================================================================================================================
    // region: CONSTANTS

    public const string SpecialOfferParam = nameof(SpecialOfferParam);

    // endregion: CONSTANTS
    // =================================================================================================================

    // =================================================================================================================
    // region: READONLY AND STATIC MEMBERS

    private readonly IPubSubEventManager _pubSubEventManager;
    private readonly ISubscriptionsStateManager _subscriptionsStateManager;
    private readonly IPurchaseManager _purchaseManager;
    private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

    // Keep the variable static so we can keep the state accross app resume
    private static bool _isShowingBadge = true;

    // endregion: READONLY AND STATIC MEMBERS
    // =================================================================================================================

    // =================================================================================================================
    // region: PRIVATE MEMBERS 

    private SpecialOfferProductModel _activeOffer;
    /// <summary>
    /// Assigned only in SafeInitialize, before the state-change subscription is made, so the
    /// handler that reaches NavigateToNextRegion always finds it set.
    /// </summary>
    private IRegionNavigationService _regionNavigationService;

    // endregion: PRIVATE MEMBERS 

    // =================================================================================================================
    // region: PUBLIC PROPERTIES

    private ICommand _navigateToSubscriptionPageCommand;
    public ICommand NavigateToSubscriptionPageCommand =>
        _navigateToSubscriptionPageCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () =>
        {
            // This writes the static field, so the badge stays hidden for every later instance in
            // the same process, not just this one.
            IsShowingBadge = false;
            _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.OfferBadge);

            // The offer is handed over under its own key. If SafeInitialize returned early,
            // _activeOffer was never assigned.
            NavigationParameters parameters = new NavigationParameters
            {
                { "SpecialOfferNavParamKey", _activeOffer },
            };

            // The command returns this navigation task rather than awaiting it inside the lambda.
            return NavigateAsync("BlackFridaySubscriptionPage", parameters);
        });

    // Only for xaml
    public bool IsShowingBadge
    {
        get => _isShowingBadge;
        // SetProperty works on the static field by reference, but it raises PropertyChanged only
        // on this instance. Other live instances see the new value only when their OnAppearing or
        // SafeOnNavigatedTo raises the notification again.
        private set => SetProperty(ref _isShowingBadge, value);
    }

    // endregion: PUBLIC PROPERTIES
    // =================================================================================================================

    // =================================================================================================================
    // region: CONSTRUCTION AND DESTRUCTION

    public BlackFridayBadgeViewModel(
        BaseServicesProvider baseServicesProvider,
        INowProvider nowProvider,
        IPubSubEventManager pubSubEventManager,
        ISubscriptionsStateManager subscriptionsStateManager,
        IPurchaseManager purchaseManager,
        ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager)
        : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
    {
        _pubSubEventManager = pubSubEventManager;
        _subscriptionsStateManager = subscriptionsStateManager;
        _purchaseManager = purchaseManager;
        _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
    }

    // We need to use this stack to solve the subscription duplication for this page
    private readonly Stack<SubscriptionToken> _subscriptionTokens = new Stack<SubscriptionToken>();

    protected override void SafeInitialize(NavigationContext navigationContext)
    {
        // With no offer, the method returns before the navigation service, title, offer and event
        // subscription are set up. The view model then never reacts to subscription changes.
        if (!navigationContext.Parameters.TryGetValue(SpecialOfferParam, out SpecialOfferProductModel specialOffer))
        {
            Logger.Fatal("Not passing special offer. Should never happening");
            return;
        }

        _regionNavigationService = navigationContext.NavigationService;

        // The title is optional. When it is absent, Title keeps its current value, which
        // NavigateToNextRegion later forwards.
        if (navigationContext.Parameters.TryGetValue("Title", out string title))
            Title = title;

        _activeOffer = specialOffer;

        // The token is pushed onto the stack so SafeDestroyAsync can pop and dispose every
        // subscription made.
        _subscriptionTokens.Push(_pubSubEventManager.SubscribeTo<SubscriptionStateChangedEvent, bool>(async isPremium =>
        {
            // The && operators short-circuit. The two awaited checks run only when the event
            // payload is true, and DidCancelFreeTrialAsync runs only after an active subscription
            // is confirmed. ConfigureAwait(true) resumes on the captured context.
            if (isPremium && await _subscriptionsStateManager.HasActiveSubscriptionAsync(this).ConfigureAwait(true) &&
                !await _purchaseManager.DidCancelFreeTrialAsync().ConfigureAwait(true))
            {
                NavigateToNextRegion();
            }
        }));
    }

    protected override void SafeOnNavigatedTo(NavigationContext navigationContext)
    {
        // This will redraw the UI for the mutated part of the state, mainly IsShowingBadge
        RaisePropertyChanged(nameof(IsShowingBadge));
    }

    // This will redraw the UI for the mutated part of the state, mainly IsShowingBadge
    public void OnAppearing()
    {
        // The badge state can change while this view is hidden, because another instance writes
        // the shared static field, so the value is re-announced each time the view appears.
        RaisePropertyChanged(nameof(IsShowingBadge));
    }

    public void OnDisappearing()
    {
    }

    /// <summary>
    /// Tokens are popped until the stack is empty, so each subscription pushed in SafeInitialize is
    /// disposed exactly once.
    /// </summary>
    protected override Task SafeDestroyAsync()
    {
        // The emptyness of the subscription token is gurranteced because we're inside of PrismRegionViewModel.
        // We inherit it mainly for the logcal separation
        while (_subscriptionTokens.TryPop(out var subscriptionToken))
            subscriptionToken.QuietDispose();

        return base.SafeDestroyAsync();
    }

    // endregion: CONSTRUCTION AND DESTRUCTION
    // =================================================================================================================

    // =================================================================================================================
    // region: PRIVATE METHODS

    private void NavigateToNextRegion()
    {
        // A missing stored value becomes false. For example, a user who has never seen the friend
        // referral popup is sent to "TitleView", and one whose flag is true is sent to
        // "FriendReferralBadge".
        bool isAlreadySeeFriendReferralPopup = MobileStorageFactory.LocalStorage.GetBool("FriendReferralPopupPageAlreadyShownKey").GetValueOrDefault();
        // The region request is queued through the dispatcher rather than called inline. The
        // current Title is passed along under the "Title" key.
        Dispatcher.Dispatch(() =>
            _regionNavigationService.RequestNavigate(isAlreadySeeFriendReferralPopup ? "FriendReferralBadge" : "TitleView", new NavigationParameters { { nameof(Title), Title } }));
    }

    // endregion: PRIVATE METHODS
    // =================================================================================================================
}
