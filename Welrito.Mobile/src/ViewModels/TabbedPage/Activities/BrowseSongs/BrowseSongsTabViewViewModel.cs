/*
 * Keeps the browse-songs tab's notification badge in step with whether new songs exist.
 * Initialization runs the base setup first. It then reads the current state once from the
 * notification fetcher and subscribes to a pub/sub event that carries a bool, so later changes
 * replace the badge value. The subscription token is stored in a field and disposed when the view
 * model is destroyed, which stops the handler from updating it after teardown.
 */
namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs
{
    using Prism.Events;
    using Prism.Navigation;
    using Prism.Services;
    using Prism.Services.Dialogs;
    using Welrito.Common;
    using Welrito.Mobile.Auth;
    using Welrito.Mobile.CanvasComponents;
    using Welrito.Mobile.Helper.CurrentInstrumentHelper;
    using Welrito.Mobile.MobileStorage;
    using Welrito.Mobile.PubSubEventManagement;
    using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
    using Welrito.Mobile.ViewModels.Base;
    using Welrito.Mobile.ViewModels._Helper.TabNotificationManager;
    using System.Threading.Tasks;

    public class BrowseSongsTabViewViewModel : PrismInstrumentRequiredBaseViewModel
    {
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly INewSongsNotificationFetcher _newSongsNotificationFetcher;

        /// <summary>
        /// Assigned only in InternalInitializeAsync and released in SafeDestroyAsync, so it ties
        /// the event subscription to this view model's lifetime.
        /// </summary>
        private SubscriptionToken _subscriptionToken;
        private bool _showNotificationBadge;

        public bool ShowNotificationBadge
        {
            get => this._showNotificationBadge;
            // The setter is private, so only the initial read and the event handler below change
            // the badge.
            private set => this.SetProperty(ref this._showNotificationBadge, value);
        }

        public BrowseSongsTabViewViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            INewSongsNotificationFetcher newSongsNotificationFetcher,
            IPubSubEventManager pubSubEventManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, currentInstrumentHelper, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            this._newSongsNotificationFetcher = newSongsNotificationFetcher;
            this._pubSubEventManager = pubSubEventManager;
        }

        protected override async Task InternalInitializeAsync(INavigationParameters parameters)
        {
            await base.InternalInitializeAsync(parameters)
                .ConfigureAwait(false);

            // The badge reads the stored state before subscribing, so it is correct even if no
            // event is published after the page opens.
            this.ShowNotificationBadge = this._newSongsNotificationFetcher.IsNewSongsExist();
            // Each payload replaces the badge value as it is; a false payload hides the badge.
            this._subscriptionToken = this._pubSubEventManager.SubscribeTo<BrowseSongsNotificationChangedEvent, bool>(showNotificationBadge =>
                this.ShowNotificationBadge = showNotificationBadge);
        }

        protected override Task SafeDestroyAsync()
        {
            // The subscription ends before base teardown runs.
            this._subscriptionToken.QuietDispose();
            return base.SafeDestroyAsync();
        }
    }
}
