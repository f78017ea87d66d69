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
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.StoppableTimers;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Helper.Subscriptions;

/// <summary>
/// Title-area offer badge with a countdown. It leaves the region when the offer ends or an active,
/// non-cancelled subscription is reported.
/// </summary>
public class ChristmasBadgeViewModel : PrismRegionViewModelBase, ILazyViewLifecycleAware
{
    // =================================================================================================================
    // region: CONSTANTS

    public const string SpecialOfferParam = nameof(SpecialOfferParam);
    /// <summary>
    /// Tick length in seconds; UpdateSpecialOfferTimer always subtracts exactly one second per
    /// tick, so the two must match.
    /// </summary>
    private const double SPECIAL_OFFER_TIMER_INTERVAL_VALUE = 1; // Second

    // endregion: CONSTANTS
    // =================================================================================================================

    // =================================================================================================================
    // region: READONLY AND STATIC MEMBERS

    private readonly INowProvider _nowProvider;
    private readonly IPubSubEventManager _pubSubEventManager;
    private readonly ISubscriptionsStateManager _subscriptionsStateManager;
    private readonly IPurchaseManager _purchaseManager;
    private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
    /// <summary>
    /// Stopped on disappearing and destroy, so it only ticks while the view is visible.
    /// </summary>
    private readonly StoppableTimer _specialOfferTimer;

    // Keep the variable static so we can keep the state accross app resume
    private static bool _needToShowBadge = true; 

    // endregion: READONLY AND STATIC MEMBERS
    // =================================================================================================================

    // =================================================================================================================
    // region: PRIVATE MEMBERS 

    private TimeSpan _specialOfferTimespan;
    private SpecialOfferProductModel _activeOffer;
    private IRegionNavigationService _regionNavigationService;

    // endregion: PRIVATE MEMBERS 

    // =================================================================================================================
    // region: PUBLIC PROPERTIES

    private string _description;

    // Only for xaml
    public string Description
    {
        get => _description;
        private set => SetProperty(ref _description, value);
    }

    /// <summary>
    /// Per instance and set from the static _needToShowBadge on each countdown refresh, so a tap
    /// elsewhere hides it here on the next appearance.
    /// </summary>
    private bool _isShowingBadge = true;

    // Only for xaml
    public bool IsShowingBadge
    {
        get => _isShowingBadge;
        private set => SetProperty(ref _isShowingBadge, value);
    }

    private ICommand _navigateToSubscriptionPageCommand;

    public ICommand NavigateToSubscriptionPageCommand =>
        _navigateToSubscriptionPageCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () =>
        {
            // Only the static flag changes; this instance's IsShowingBadge keeps its value until
            // the next countdown refresh.
            _needToShowBadge = false;
            _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.OfferBadge);

            // Dereferences _activeOffer, which stays null if SafeInitialize returned early for a
            // missing offer.
            return NavigateAsync(_activeOffer.GetOfferPage());
        });

    // endregion: PUBLIC PROPERTIES
    // =================================================================================================================

    // =================================================================================================================
    // region: CONSTRUCTION AND DESTRUCTION

    public ChristmasBadgeViewModel(
        BaseServicesProvider baseServicesProvider,
        INowProvider nowProvider,
        IPubSubEventManager pubSubEventManager,
        ISubscriptionsStateManager subscriptionsStateManager,
        IPurchaseManager purchaseManager,
        ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager)
        : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
    {
        _nowProvider = nowProvider;
        _pubSubEventManager = pubSubEventManager;
        _subscriptionsStateManager = subscriptionsStateManager;
        _purchaseManager = purchaseManager;
        _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;

        _specialOfferTimer = new StoppableTimer(baseServicesProvider.Dispatcher, TimeSpan.FromSeconds(SPECIAL_OFFER_TIMER_INTERVAL_VALUE), UpdateSpecialOfferTimer, disablePageIsBusyMessage: false);
    }

    public void OnAppearing()
    {
        // Recomputes from the clock each time, so time spent in the background never leaves the
        // countdown stale.
        SpecialOfferCountdownAsync();
    }

    public void OnDisappearing()
    {
        _specialOfferTimer.Stop();
    }

    // We need to use this stack to solve the subscription duplication for this page
    private readonly Stack<SubscriptionToken> _subscriptionTokens = new();
    protected override void SafeInitialize(NavigationContext navigationContext)
    {
        // On this early return _activeOffer stays null, and SpecialOfferCountdownAsync will then
        // dereference it.
        if (!navigationContext.Parameters.TryGetValue(SpecialOfferParam, out SpecialOfferProductModel specialOffer))
        {
            Logger.Fatal("Not passing special offer. Should never happening");
            return;
        }

        _regionNavigationService = navigationContext.NavigationService;

        if (navigationContext.Parameters.TryGetValue("Title", out string title))
            Title = title;

        _activeOffer = specialOffer;

        _subscriptionTokens.Push(_pubSubEventManager.SubscribeTo<SubscriptionStateChangedEvent, bool>(async isPremium =>
        {
            // A cancelled free trial keeps the badge even when the event reports premium.
            if (isPremium && await _subscriptionsStateManager.HasActiveSubscriptionAsync(this).ConfigureAwait(true) &&
                !await _purchaseManager.DidCancelFreeTrialAsync().ConfigureAwait(true))
            {
                NavigateToNextRegion();
            }
        }));
    }

    /// <summary>
    /// Restarts the countdown from the current clock so the badge and the timer match on each
    /// navigation.
    /// </summary>
    protected override void SafeOnNavigatedTo(NavigationContext navigationContext)
    {
        // This will redraw the UI for the mutated part of the state, mainly IsShowingBadge
        // Checking if we have to update the count down badge countdown
        SpecialOfferCountdownAsync();
    }

    /// <summary>
    /// The timer is stopped first so no tick updates Description while tokens are disposed.
    /// </summary>
    protected override Task SafeDestroyAsync()
    {
        _specialOfferTimer.Stop();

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

    private void SpecialOfferCountdownAsync()
    {
        // Stopping first prevents a second timer run when appearing and navigating both call this.
        _specialOfferTimer.Stop();

        // Calculate the remaining time
        var endOffer = _activeOffer.EndOfferDate ?? DateTime.MinValue;
        // A null end date becomes DateTime.MinValue, so the span is negative and the badge leaves
        // at once.
        _specialOfferTimespan = endOffer - _nowProvider.Now();

        // If there's not remaining time, we need to inform the parent region TitleView to navigate this to FriendReferralBadgeView
        if (_specialOfferTimespan.TotalSeconds <= 0)
        {
            // Navigation is dispatched, so the return still happens before any region change.
            NavigateToNextRegion();
            return;
        }

        // The static flag is copied here so a tap in any instance hides the badge on the next
        // refresh.
        IsShowingBadge = _needToShowBadge;

        // Show the countdown on the badge
        if (_specialOfferTimespan.TotalHours > 48)
            Description = ResxHelper.Localize("ChristmasBadge");
        else
        {
            // Shows the current value right away, since the first tick only comes one interval
            // later.
            Description = GetCountdownTimerText(_specialOfferTimespan);
            // Ticking starts only within 48 hours; above that the text is static and there is no
            // timer.
            _specialOfferTimer.Start();
        }
    }

    private void NavigateToNextRegion()
    {
        // A missing stored value counts as false, which selects the plain title.
        bool isAlreadySeeFriendReferralPopup = MobileStorageFactory.LocalStorage.GetBool("FriendReferralPopupPageAlreadyShownKey").GetValueOrDefault();
        Dispatcher.Dispatch(() =>
            _regionNavigationService.RequestNavigate(isAlreadySeeFriendReferralPopup ? "FriendReferralBadge" : "TitleView", new NavigationParameters { { nameof(Title), Title } }));
    }

    /// <summary>
    /// Below 10 hours the "hh" format pads to two digits, e.g. 5h 3m 9s gives "05 : 03 : 09"; from
    /// 10 hours the whole-hour count is used, e.g. 30h gives "30 : …" instead of the day-wrapped
    /// "06".
    /// </summary>
    private static string GetCountdownTimerText(TimeSpan remainingTimeSpan)
    {
        // Truncates toward zero, so 9.99 hours counts as 9 and takes the padded branch.
        int totalHours= ((int)remainingTimeSpan.TotalHours);
        string hours = totalHours < 10 ? remainingTimeSpan.ToString("hh") : totalHours.ToString();
        return $"{hours} : {remainingTimeSpan:mm\' : \'ss}";
    }

    // endregion: PRIVATE METHODS
    // =================================================================================================================

    // =================================================================================================================
    // region: TIMER CALL BACK METHODS

    private void UpdateSpecialOfferTimer()
    {
        // The span is decremented before the text is written, so each tick shows the current
        // remaining time.
        // Counts down locally rather than rereading the clock; a refresh on appearing or
        // navigation corrects any drift.
        _specialOfferTimespan -= TimeSpan.FromSeconds(1);
        Description = GetCountdownTimerText(_specialOfferTimespan);

        // At zero the timer only stops; the region switch waits until the next countdown refresh.
        if (_specialOfferTimespan.TotalSeconds <= 0)
        {
            _specialOfferTimer?.Stop();
        }
    }

    // endregion: TIMER CALL BACK METHODS
    // =================================================================================================================
}
