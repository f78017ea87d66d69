/*
 * Drives a special-offer countdown badge. A one-second StoppableTimer, built in the constructor on
 * the given dispatcher, calls UpdateCountdown on each tick. UpdateCountdown writes the remaining
 * time into Description as "hh : mm : ss" and stops the timer once the span runs out. The badge's
 * command clears the shared static flag, records the badge as the subscription referrer and opens
 * the page name chosen by the split-test manager, passing the current offer. The region can also
 * be switched to the friend-referral badge or the title view, forwarding Title.
 */
using Welrito.Common.NowProvider;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.SplitTest.MultiOptSubsSplitTest;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels._Helper;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using NLog;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Navigation.Regions;

namespace Welrito.Mobile.ViewModels.Helper.Subscriptions;

public class SpecialOfferCountdownBadgeViewModel : PrismRegionViewModelBase, ILazyViewLifecycleAware
{
    /// <summary>
    /// Navigation-parameter key for the active offer; TitleViewViewModel uses it when it navigates
    /// to this badge.
    /// </summary>
    public const string SpecialOfferParam = "SpecialOfferParam";
    /// <summary>
    /// Static, so one value is shared by every instance of this view model.
    /// </summary>
    private static bool _needToShowBadge;
    private readonly INowProvider _nowProvider;
    private readonly IPubSubEventManager _pubSubEventManager;
    private readonly ISubscriptionsStateManager _subscriptionsStateManager;
    private readonly IPurchaseManager _purchaseManager;
    private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
    private readonly IMultiOptSubsSplitTestTestManager _subscriptionSplitTestManager;

    private readonly Stack<SubscriptionToken> _subscriptionTokens = new Stack<SubscriptionToken>();
    /// <summary>
    /// Starts true, so the badge counts as shown until IsShowingBadge is set otherwise.
    /// </summary>
    private bool _isShowingBadge = true;
    private readonly StoppableTimer? _specialOfferTimer;
    /// <summary>
    /// Remaining offer time; UpdateCountdown displays it and then takes one second off per tick.
    /// </summary>
    private TimeSpan _specialOfferTimespan;
    private SpecialOfferProductModel? _activeOffer;
    private IRegionNavigationService _regionNavigationService;
    private string? _description;
    private string? _imageUrl;
    private ICommand? _navigateToSubscriptionPageCommand;

    public string? Description
    {
        get => _description;
        private set => SetProperty(ref _description, value);
    }

    public bool IsShowingBadge
    {
        get => _isShowingBadge;
        private set => SetProperty(ref _isShowingBadge, value);
    }

    public string? ImageUrl
    {
        get => _imageUrl;
        private set => SetProperty(ref _imageUrl, value);
    }
    
    /// <summary>
    /// Built on first access and reused, so every binding gets the same command instance.
    /// </summary>
    public ICommand NavigateToSubscriptionPageCommand =>
        _navigateToSubscriptionPageCommand ??= new AsyncDelegateCommand(NavigateToSubscriptionPage);

    public SpecialOfferCountdownBadgeViewModel(BaseServicesProvider baseServicesProvider,
        INowProvider nowProvider,
        IPubSubEventManager pubSubEventManager, 
        ISubscriptionsStateManager subscriptionsStateManager,
        IPurchaseManager purchaseManager,
        ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
        IDispatcher dispatcher,
        IMultiOptSubsSplitTestTestManager subscriptionSplitTestManager
        )
        : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
    {
        _nowProvider = nowProvider;
        _pubSubEventManager = pubSubEventManager;
        _subscriptionsStateManager = subscriptionsStateManager;
        _purchaseManager = purchaseManager;
        _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        _subscriptionSplitTestManager = subscriptionSplitTestManager;

        _specialOfferTimer = new StoppableTimer(dispatcher,
            interval: TimeSpan.FromSeconds(1),
            UpdateCountdown,
            executeOnStart: false
        );
    }

    private void NavigateToNextRegion()
    {
        // A missing key gives false through GetValueOrDefault, so the title view is chosen.
        var friendReferralPopupAlreadyShown = MobileStorageFactory.LocalStorage
            .GetBool("FriendReferralPopupPageAlreadyShownKey")
            .GetValueOrDefault();

        // Title is passed under "Title", the key TitleViewViewModel reads in SafeInitialize.
        _regionNavigationService.RequestNavigate(
            friendReferralPopupAlreadyShown ? "FriendReferralBadge" : "TitleView",
            new NavigationParameters { { "Title", Title } }
        );
    }

    /// <summary>
    /// Example: 2h 5m 9s gives "02 : 05 : 09", while 27h 3m 0s gives "27 : 03 : 00"; TotalHours
    /// keeps the full hours past a day, which the hh format alone would show as 03.
    /// </summary>
    private static string GetCountdownTimerText(TimeSpan remainingTimeSpan)
    {
        // Custom format: %h truncates if hours < 10, and vice versa. 
        var hours = (int)remainingTimeSpan.TotalHours;
        var hoursText = hours < 10
            ? remainingTimeSpan.ToString(format: "hh") // 06
            : hours.ToString();                        // 17

        return $"{hoursText} : {remainingTimeSpan:mm' : 'ss}";
    }

    private async Task NavigateToSubscriptionPage()
    {
        // Cleared before navigating; the flag is static, so every other instance sees the change.
        _needToShowBadge = false;

        // Records the offer badge as the referrer before the subscription page opens.
        _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.OfferBadge);

        var offerSubscriptionPageName = _subscriptionSplitTestManager.GetOfferSubscriptionPageName();
        // The current _activeOffer is passed under "SpecialOfferNavParamKey".
        await NavigateAsync(name: offerSubscriptionPageName, parameters: new NavigationParameters { { "SpecialOfferNavParamKey", _activeOffer } });
    }

    private void UpdateCountdown()
    {
        // Text is shown before the decrement, so each tick displays the span as it stood. Example:
        // starting at 3 s, the ticks show 3, 2 and 1, and the timer stops after the third tick, so
        // zero is never displayed.
        Description = GetCountdownTimerText(_specialOfferTimespan);

        _specialOfferTimespan -= TimeSpan.FromSeconds(1);

        // Using <= 0 also stops the timer after a single tick if the span starts at zero or below.
        if (_specialOfferTimespan.TotalSeconds <= 0)
        {
            _specialOfferTimer?.Stop();
        }
    }
}
