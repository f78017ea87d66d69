/*
 * Exposes commands that each open one page from a reference screen, so the view can bind one
 * button per target page. Each command is created lazily in its property getter as a
 * BusinessAwareDelegateCommand that gets this view model and a name from GetCommandName, and is
 * then cached in its own backing field. Every command runs through the inherited NavigateAsync.
 * The five commands that open subscription or free-trial pages first record DevReferencePage with
 * the shared referrer manager, and two commands open their popups modally.
 */
using System;
using System.Windows.Input;
using Welrito.Common;
using Prism.Services;
using Prism.Navigation;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Auth;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.CanvasComponents;
using NLog;

namespace Welrito.Mobile.ViewModels.Reference
{
    /// <summary>
    /// NavigateAsync and GetCommandName are not declared here, so every command relies on the base
    /// class for them.
    /// </summary>
    public class ReferencePageViewModel : PrismNextPageAwareViewModelBase, INavigationAware
    {
        /// <summary>
        /// Used only by the five subscription and free-trial commands, to register DevReferencePage
        /// before they navigate.
        /// </summary>
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

        /// <summary>
        /// All services except the referrer manager are forwarded to the base class, together with
        /// an NLog logger named after this class.
        /// </summary>
        public ReferencePageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }

        #region Commands

        #region NavigateToButtonReferencePage

        /// <summary>
        /// Stays null until the getter below first runs.
        /// </summary>
        private ICommand _navigateToButtonReferencePage;
        public ICommand NavigateToButtonReferencePage
        {
            get
            {
                // The ?? with assignment builds the command on the first read and returns the same
                // instance on every later read. Unlike the other commands, this one is a
                // BusinessAwareDelegateCommand<String> whose async lambda discards its argument.
                return _navigateToButtonReferencePage
                    ?? (_navigateToButtonReferencePage = new BusinessAwareDelegateCommand<String>(this, GetCommandName(nameof(NavigateToButtonReferencePage)),
                    async (_) =>
                    {
                        // Times only the navigation call and writes the result to the console.
                        var sw = new System.Diagnostics.Stopwatch();
                        sw.Start();
                        // Navigates by the literal key ReferenceButtonPage instead of a nameof
                        // expression, so the compiler does not check the key against a view class.
                        // Because of ConfigureAwait(false), Stop and the console write may run on
                        // a thread-pool thread instead of the captured context.
                        await NavigateAsync("ReferenceButtonPage").ConfigureAwait(false);
                        sw.Stop();
                        // For example, a navigation that completes after 120 ms prints Navigation
                        // took 120ms.
                        Console.WriteLine($"Navigation took {sw.ElapsedMilliseconds}ms");
                    }));
            }
        }

        #endregion

        #region NavigateToTouchEffectScrollView

        /// <summary>
        /// Cached the same way as every other command field in this class.
        /// </summary>
        private ICommand _navigateToTouchEffectScrollView;
        public ICommand NavigateToTouchEffectScrollView
        {
            get
            {
                return _navigateToTouchEffectScrollView
                    ?? (_navigateToTouchEffectScrollView = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToTouchEffectScrollView)),
                    () =>
                    {
                        // nameof turns the view class name into the navigation key, so renaming
                        // that class also updates the key at compile time. The Task is returned to
                        // the command, not awaited here.
                        return NavigateAsync(nameof(Views.Reference.ReferenceTouchEffectScrollViewPage));
                    }));
            }
        }

        #endregion

        #region NavigateToTouchEffectCollectionView

        private ICommand _navigateToTouchEffectCollectionView;
        public ICommand NavigateToTouchEffectCollectionView
        {
            get
            {
                return _navigateToTouchEffectCollectionView
                    ?? (_navigateToTouchEffectCollectionView = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToTouchEffectCollectionView)),
                    () =>
                    {
                        // Uses the same nameof key pattern, with no parameters and no referrer.
                        return NavigateAsync(nameof(Views.Reference.ReferenceTouchEffectCollectionViewPage));
                    }));
            }
        }
        #endregion

        #region NavigateToOnlineTutorInfoPage

        private ICommand _navigateToOnlineTutorInfoPage;
        public ICommand NavigateToOnlineTutorInfoPage
        {
            get
            {
                return _navigateToOnlineTutorInfoPage
                    ?? (_navigateToOnlineTutorInfoPage = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToOnlineTutorInfoPage)),
                    () =>
                    {
                        // The target is in the Contacts views namespace, not in Reference like its
                        // neighbours.
                        return NavigateAsync(nameof(Views.Contacts.OnlineTutorInfoPage));
                    }));
            }
        }

        #endregion

        #region NavigateToTouchEffectCarousel

        private ICommand _navigateToTouchEffectCarousel;
        public ICommand NavigateToTouchEffectCarousel
        {
            get
            {
                return _navigateToTouchEffectCarousel
                    ?? (_navigateToTouchEffectCarousel = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToTouchEffectCarousel)),
                    () =>
                    {
                        // Plain push of the carousel reference page, with no parameters.
                        return NavigateAsync(nameof(Views.Reference.ReferenceTouchEffectCarouselViewPage));
                    }));
            }
        }
        #endregion

        #region NavigateToPlaytimeDiagram

        private ICommand _navigateToPlaytimeDiagram;
        public ICommand NavigateToPlaytimeDiagram
        {
            get
            {
                return _navigateToPlaytimeDiagram
                    ?? (_navigateToPlaytimeDiagram = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToPlaytimeDiagram)),
                    () =>
                    {
                        // Opens the playtime diagram page with no navigation parameters.
                        return NavigateAsync(nameof(Views.Reference.ReferencePlaytimeDiagramPage));
                    }));
            }
        }
        #endregion

        #region NavigateToFreeTrialCancellationReason

        private ICommand _navigateToFreeTrialCancellationReason;
        public ICommand NavigateToFreeTrialCancellationReason
        {
            get
            {
                return _navigateToFreeTrialCancellationReason
                    ?? (_navigateToFreeTrialCancellationReason = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToFreeTrialCancellationReason)),
                    () =>
                    {
                        // Opens the cancellation-reason page directly, without recording a
                        // referrer first, unlike the subscription commands below.
                        return NavigateAsync(nameof(Views.Subscription.FreeTrialCancellationReasonPage));
                    }));
            }
        }
        #endregion

        #region NavigateToFeedbackPopupPage

        private ICommand _navigateToFeedbackPopupPage;
        public ICommand NavigateToFeedbackPopupPage
        {
            get
            {
                return _navigateToFeedbackPopupPage
                    ?? (_navigateToFeedbackPopupPage = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToFeedbackPopupPage)),
                    () =>
                    {
                        // Pushed modally with an empty NavigationParameters, so the popup receives
                        // no values from this page.
                        return NavigateAsync(nameof(Views.Feedback.FeedbackPopupPage), new NavigationParameters(), useModalNavigation: true);
                    }));
            }
        }
        #endregion

        #region NavigateToReferenceBottomPopupPage

        /// <summary>
        /// Backing field for NavigateToReferenceBottomPopupPage. Its name differs from the property
        /// name, so search by the property when tracing it.
        /// </summary>
        private ICommand _navigateToReferencePopupPages;
        public ICommand NavigateToReferenceBottomPopupPage
        {
            get
            {
                return _navigateToReferencePopupPages
                    ?? (_navigateToReferencePopupPages = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToReferenceBottomPopupPage)),
                    () =>
                    {
                        // Opened modally and without values, in the same way as the feedback
                        // popup.
                        return NavigateAsync(nameof(Views.Reference.ReferenceBottomPopupPage), new NavigationParameters(), useModalNavigation: true);
                    }));
            }
        }
        #endregion

        #region NavigateToSimpleSubscriptionPage

        private ICommand _navigateToSimpleSubscriptionPage;
        public ICommand NavigateToSimpleSubscriptionPage
        {
            get
            {
                return _navigateToSimpleSubscriptionPage
                    ?? (_navigateToSimpleSubscriptionPage = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToSimpleSubscriptionPage)),
                    () =>
                    {
                        // The referrer is added synchronously before NavigateAsync is called, so
                        // it is already recorded when navigation to the subscription page starts.
                        _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.DevReferencePage);
                        return NavigateAsync(nameof(Views.Subscription.SimpleSubscriptionPage));
                    }));
            }
        }
        #endregion

        #region NavigateToOfferSubscriptionPopupPage

        private ICommand _navigateToOfferSubscriptionPopupPage;
        public ICommand NavigateToOfferSubscriptionPopupPage
        {
            get
            {
                return _navigateToOfferSubscriptionPopupPage
                    ?? (_navigateToOfferSubscriptionPopupPage = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToOfferSubscriptionPopupPage)),
                    () =>
                    {
                        // Same order as above: record the referrer, then navigate.
                        _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.DevReferencePage);
                        return NavigateAsync(nameof(Views.Subscription.OfferSubscriptionPopupPage));
                    }));
            }
        }
        #endregion

        #region NavigateToTeacherAssistSubscriptionPage

        private ICommand _navigateToTeacherAssistSubscriptionPage;
        public ICommand NavigateToTeacherAssistSubscriptionPage
        {
            get
            {
                return _navigateToTeacherAssistSubscriptionPage
                    ?? (_navigateToTeacherAssistSubscriptionPage = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToTeacherAssistSubscriptionPage)),
                    () =>
                    {
                        // Records the referrer before opening the teacher-assist subscription
                        // page.
                        _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.DevReferencePage);
                        return NavigateAsync(nameof(Views.Subscription.TeacherAssistSubscriptionPage));
                    }));
            }
        }
        #endregion

        #region NavigateToReferenceSkottiePage

        private ICommand _navigateToReferenceSkottiePage;
        public ICommand NavigateToReferenceSkottiePage
        {
            get
            {
                return _navigateToReferenceSkottiePage
                    ?? (_navigateToReferenceSkottiePage = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToReferenceSkottiePage)),
                    () =>
                    {
                        // Opens the Skottie reference page, whose view model takes no extra
                        // services.
                        return NavigateAsync(nameof(Views.Reference.ReferenceSkottiePage));
                    }));
            }
        }
        #endregion

        #region NavigateToOptInFreeTrialPage

        private ICommand _navigateToOptInFreeTrialPage;
        public ICommand NavigateToOptInFreeTrialPage
        {
            get
            {
                return _navigateToOptInFreeTrialPage
                    ?? (_navigateToOptInFreeTrialPage = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToOptInFreeTrialPage)),
                    () =>
                    {
                        // The target is in the Onboarding namespace, but it still gets the
                        // DevReferencePage referrer first.
                        _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.DevReferencePage);
                        return NavigateAsync(nameof(Views.Onboarding.OptInFreeTrialSubscriptionPage));
                    }));
            }
        }
        #endregion

        #region NavigateToFreeTrialPage

        private ICommand _navigateToFreeTrialPage;
        public ICommand NavigateToFreeTrialPage
        {
            get
            {
                return _navigateToFreeTrialPage
                    ?? (_navigateToFreeTrialPage = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToFreeTrialPage)),
                    () =>
                    {
                        // Same referrer-then-navigate order as the opt-in free-trial command.
                        _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.DevReferencePage);
                        return NavigateAsync(nameof(Views.Onboarding.FreeTrialSubscriptionPage));
                    }));
            }
        }
        #endregion

        #region NavigateToFriendReferralPage

        private ICommand _navigateToFriendReferralPage;
        public ICommand NavigateToFriendReferralPage
        {
            get
            {
                return _navigateToFriendReferralPage
                    ?? (_navigateToFriendReferralPage = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToFriendReferralPage)),
                    () =>
                    {
                        // Opens the referral popup by normal push, with no referrer and no
                        // parameters.
                        return NavigateAsync(nameof(Views.Referral.FriendReferralPopupPage));
                    }));
            }
        }
        #endregion
        #endregion
    }
}
