/*
 * Drives a small badge that shows either a special-offer countdown or, when no offer applies, an
 * invite-friend badge. InitializeAsync fetches the active offer, the subscription state and the
 * premium state in parallel. It then either falls back to the friend badge check or subscribes to
 * subscription-changed and trial-cancelled events that can clear or refresh the offer.
 * OnAppearing, OnResume and the trial-cancelled event run SpecialOfferCountdownAsync, which is
 * serialized by an async mutex and decides what to show. Under 48 remaining hours it starts a
 * one-second timer that rewrites Description. OnDisappearing and OnSleep stop the timer, and
 * SafeDestroyAsync disposes every event subscription.
 */
using Prism.Events;
using Prism.Services;
using Welrito.Common.NowProvider;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Essentials;
using NLog;
using Welrito.Common;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels._Helper;

namespace Welrito.Mobile.ViewModels.Helper.Subscriptions
{
    public class SpecialOfferCountdownViewModel : PrismViewModelBase, IInitializeAsync, ILazyViewLifecycleAware
    {
        private readonly INowProvider _nowProvider;
        private readonly ISpecialOfferFetcher _specialOfferFetcher;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly IPurchaseManager _purchaseManager;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
        /// <summary>
        /// Holds the event subscription tokens created in InitializeAsync until SafeDestroyAsync
        /// pops and disposes them.
        /// </summary>
        private readonly Stack<SubscriptionToken> _subscriptionTokens = new Stack<SubscriptionToken>();
        /// <summary>
        /// Lets only one countdown run at a time, so the stop-then-start of _specialOfferTimer in
        /// one run never interleaves with another.
        /// </summary>
        private readonly AsyncMutex _countdownLock = new AsyncMutex();
        /// <summary>
        /// Static, so every instance shares it; opening the offer page sets it false, OnSleep sets
        /// it back to true, and each countdown run copies it into IsShowingBadge.
        /// </summary>
        private static bool NeedToShowBadge = true;
        private StoppableTimer? _specialOfferTimer;
        private TimeSpan _specialOfferTimespan;
        private SpecialOfferProductModel? _activeOffer;
        private bool _hasActiveSubscription;
        private bool _isPremium;
        private string? _description;
        private bool _isShown;
        /// <summary>
        /// Starts true, so IsShowingTitle stays false until a countdown run or the friend badge
        /// check changes the state.
        /// </summary>
        private bool _isShowingBadge = true;
        private string? _imageUrl;
        private bool _isShowingInviteFriendBadge;
        private ICommand? _navigateToSubscriptionPageCommand;
        private ICommand? _navigateToFriendPassRedemptionPageCommand;

        public string? Description
        {
            get => _description;
            private set => SetProperty(ref _description, value);
        }

        public bool IsShown
        {
            get => _isShown;
            private set
            {
                if (SetProperty(ref _isShown, value))
                {
                    RaisePropertyChanged(nameof(IsShowingTitle));
                }
            }
        }
        /// <summary>
        /// Derived from two properties, so both of their setters raise its change notification.
        /// </summary>
        public bool IsShowingTitle => !IsShown && !IsShowingBadge;

        public bool IsShowingBadge
        {
            get => _isShowingBadge;
            private set
            {
                if (SetProperty(ref _isShowingBadge, value))
                {
                    RaisePropertyChanged(nameof(IsShowingTitle));
                }
            }
        }

        public string? ImageUrl
        {
            get => _imageUrl;
            private set => SetProperty(ref _imageUrl, value);
        }

        public bool IsShowingInviteFriendBadge
        {
            get => _isShowingInviteFriendBadge;
            private set => SetProperty(ref _isShowingInviteFriendBadge, value);
        }

        public ICommand NavigateToSubscriptionPageCommand => _navigateToSubscriptionPageCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () =>
        {
            // Hides the badge in later countdown runs of every instance until the app sleeps.
            NeedToShowBadge = false;

            // The referrer is recorded before navigating, so the subscription page can attribute a
            // purchase to the offer badge.
            _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.OfferBadge);
            return NavigateAsync("OfferSubscriptionPage", new NavigationParameters
            {
                { "SpecialOfferNavParamKey", _activeOffer }
            });
        });

        public ICommand NavigateToFriendPassPage => _navigateToFriendPassRedemptionPageCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () => NavigateAsync("FriendPassRedemptionPage"));

        public SpecialOfferCountdownViewModel(INavigationService navigationService,
                                              IPageDialogService pageDialogService,
                                              IDeviceService deviceService,
                                              IBehaviorTracker behaviorTracker,
                                              IAuthManager authManager,
                                              IMobileStorageFactory mobileStorageFactory,
                                              IMainThreadService mainThreadService,
                                              INowProvider nowProvider,
                                              ISpecialOfferFetcher specialOfferFetcher,
                                              IPubSubEventManager pubSubEventManager,
                                              ISubscriptionsStateManager subscriptionsStateManager,
                                              IPurchaseManager purchaseManager,
                                              ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
                                              IEnvironmentProvider environmentProvider)
            : base(navigationService ,
                   pageDialogService ,
                   deviceService,
                   behaviorTracker,
                   authManager ,
                   mobileStorageFactory ,
                   mainThreadService ,
                   LogManager.GetCurrentClassLogger(),
                   environmentProvider)
        {
            _nowProvider = nowProvider;
            _specialOfferFetcher = specialOfferFetcher;
            _pubSubEventManager = pubSubEventManager;
            _subscriptionsStateManager = subscriptionsStateManager;
            _purchaseManager = purchaseManager;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            try
            {
                var getActiveOfferTask = _specialOfferFetcher.GetActiveOfferSubscriptionProductModelAsync(this);
                var hasActiveSubscriptionTask = _subscriptionsStateManager.HasActiveSubscriptionAsync(this);
                var isPremiumTask = _subscriptionsStateManager.IsUserPremiumAsync(this);

                // The three fetches run concurrently; awaiting WhenAll before reading Result means
                // the Result reads do not block. A cancellation in any of them is caught below.
                await Task.WhenAll(getActiveOfferTask, hasActiveSubscriptionTask, isPremiumTask).ConfigureAwait(false);
                _activeOffer = getActiveOfferTask.Result;
                _hasActiveSubscription = hasActiveSubscriptionTask.Result;
                _isPremium = isPremiumTask.Result;

                // With no offer to show, no event subscriptions are made, and only the friend
                // badge is evaluated.
                if (_isPremium || _hasActiveSubscription || _activeOffer == null)
                {
                    CheckFriendReferralBadge();
                    return;
                }

                // Clears the offer only when the user now has a subscription that is not a
                // cancelled free trial; otherwise the countdown keeps its state.
                _subscriptionTokens.Push(_pubSubEventManager.SubscribeTo<SubscriptionStateChangedEvent, bool>(async _ =>
                {
                    _hasActiveSubscription = await _subscriptionsStateManager.HasActiveSubscriptionAsync(this);
                    if (!_hasActiveSubscription) { return; }

                    // this event is also used on the cancelled trial. We need to check, if the user still has a trial or pays
                    // if he is still on trial, the timer should continue
                    if (await _purchaseManager.DidCancelFreeTrialAsync())
                    {
                        return;
                    }
                    
                    // With _activeOffer null, later countdown runs take the friend badge branch.
                    _activeOffer = null!;
                    _specialOfferTimer?.Stop();
                    IsShown = false;
                }));
                // A cancelled trial can make an offer available again, so the offer is refetched
                // and the countdown re-evaluated.
                _subscriptionTokens.Push(_pubSubEventManager.SubscribeTo<TrialWasCanceledEvent, bool>(async _ =>
                {
                    var activeOfferTask = _specialOfferFetcher.GetActiveOfferSubscriptionProductModelAsync(this);
                    _activeOffer = await activeOfferTask.ConfigureAwait(false);
                    await SpecialOfferCountdownAsync().ConfigureAwait(false);
                }));
            }
            catch (OperationCanceledException)
            {
                // do nothing
            }


        }

        public void OnAppearing()
        {
            // Not awaited; the task returned by the mutex runs on its own.
            SpecialOfferCountdownAsync();
        }

        public void OnDisappearing()
        {
            // Remaining time is recomputed from EndOfferDate on the next run, so time spent away
            // is accounted for.
            _specialOfferTimer?.Stop();
        }

        public void OnResume()
        {
            SpecialOfferCountdownAsync();
        }
        public void OnSleep()
        {
            // Resetting the shared flag brings the badge back after the app resumes.
            NeedToShowBadge = true;
            _specialOfferTimer?.Stop();
        }

        protected override Task SafeDestroyAsync()
        {
            // Tokens are disposed in reverse order of subscription until the stack is empty.
            while (_subscriptionTokens.TryPop(out var token))
            {
                token.QuietDispose();
            }

            return base.SafeDestroyAsync();
        }

        /// <summary>
        /// Under 10 hours the two-digit hours component is used, so 5h 3m 9s gives "05 : 03 : 09".
        /// From 10 hours the total hours are used and can exceed 24, so 30h 5m 2s gives "30 : 05 :
        /// 02".
        /// </summary>
        private static string GetCountdownTimerText(TimeSpan remainingTimeSpan)
        {
            var hours = (int)remainingTimeSpan.TotalHours;
            var displayedHours = hours < 10
                                         ? remainingTimeSpan.ToString("hh")
                                         : hours.ToString();
            return $"{displayedHours} : {remainingTimeSpan:mm' : 'ss}";
        }

        private Task SpecialOfferCountdownAsync()
        {
            return _countdownLock.LockAsync(async () =>
            {
                // Stopping first ensures an earlier timer never keeps ticking next to a new one,
                // including on the paths that return early.
                _specialOfferTimer?.Stop();

                // a subscription is also active during a cancelled trial. We need to check, if the user still has a trial or pays
                // if he is still on trial, the timer should continue
                var hasPayingSubscription = _hasActiveSubscription && !await _purchaseManager.DidCancelFreeTrialAsync().ConfigureAwait(false);
                // A paying subscription or an offer without an end date falls back to the friend
                // badge.
                if (hasPayingSubscription || _activeOffer?.EndOfferDate == null)
                {
                    CheckFriendReferralBadge();
                    return;
                }


                // For example, an offer ending 72 hours from now gives 72 hours, which takes the
                // static-title branch below.
                _specialOfferTimespan = _activeOffer.EndOfferDate.Value.Subtract(_nowProvider.Now());
                // An offer that has already ended hides the countdown and falls back to the friend
                // badge.
                if (_specialOfferTimespan.TotalSeconds <= 0)
                {
                    CheckFriendReferralBadge();
                    return;
                }
                
                ImageUrl = _activeOffer.SmallImage;
                IsShowingInviteFriendBadge = false;
                IsShown = true;
                IsShowingBadge = NeedToShowBadge;

                // Above 48 hours no timer runs, so the switch to a live countdown happens only on
                // a later OnAppearing, OnResume or trial cancellation.
                if (_specialOfferTimespan.TotalHours > 48)
                {
                    Description = ResxHelper.Localize(nameof(AppResources.OfferSubscriptionBadgeTitle));
                    return;
                }

                Description = GetCountdownTimerText(_specialOfferTimespan);
                // Each tick subtracts one second from the stored span instead of rereading the
                // clock, and the timer stops itself once the span reaches zero.
                _specialOfferTimer = new StoppableTimer(TimeSpan.FromSeconds(1), () =>
                {
                    _specialOfferTimespan = _specialOfferTimespan.Subtract(TimeSpan.FromSeconds(1));
                    Description = GetCountdownTimerText(_specialOfferTimespan);
                    if (_specialOfferTimespan.TotalSeconds <= 0)
                    {
                        _specialOfferTimer?.Stop();
                    }
                }, DeviceService, false);
                _specialOfferTimer.Start();
            });
        }

        private void CheckFriendReferralBadge()
        {
            // The offer is hidden; the invite badge shows only for premium users whose local
            // storage says the friend referral popup was already shown, and a missing key counts
            // as not shown.
            IsShown = false;
            var alreadyShown = MobileStorageFactory.LocalStorage.GetBool("FriendReferralPopupPageAlreadyShownKey") ?? false;

            IsShowingInviteFriendBadge = _isPremium && alreadyShown;
        }
    }
}
