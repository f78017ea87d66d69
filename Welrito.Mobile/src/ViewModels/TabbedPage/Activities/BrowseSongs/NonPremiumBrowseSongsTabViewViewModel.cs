/*
 * Keeps the ShowNotificationBadge flag of a songs tab in step with whether new songs exist.
 * InternalInitializeAsync reads the current state from _newSongsNotificationFetcher once, then
 * subscribes to BrowseSongsNotificationChangedEvent so later changes update the badge, and
 * SafeDestroyAsync disposes that subscription.
 */
using NLog;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Common;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Common;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels._Helper.TabNotificationManager;
using System.Threading.Tasks;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs
{
    public class NonPremiumBrowseSongsTabViewViewModel : PrismInstrumentRequiredBaseViewModel
    {
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly INewSongsNotificationFetcher _newSongsNotificationFetcher;

        public NonPremiumBrowseSongsTabViewViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
            IBehaviorTracker behaviorTracker, IAuthManager authManager, ICurrentInstrumentHelper currentInstrumentHelper, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            IPubSubEventManager pubSubEventManager, INewSongsNotificationFetcher newSongsNotificationFetcher, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService,
                behaviorTracker, authManager, currentInstrumentHelper, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _pubSubEventManager = pubSubEventManager;
            _newSongsNotificationFetcher = newSongsNotificationFetcher;
        }

        protected override async Task InternalInitializeAsync(INavigationParameters parameters)
        {
            await base.InternalInitializeAsync(parameters).ConfigureAwait(false);
            ShowNotificationBadge = _newSongsNotificationFetcher.IsNewSongsExist();

            // The token is kept so SafeDestroyAsync can end the subscription; each published bool
            // replaces the badge value directly, so the latest event overrides the initial
            // IsNewSongsExist reading.
            _subscriptionToken = _pubSubEventManager.SubscribeTo<BrowseSongsNotificationChangedEvent, bool>(showNotificationBadge =>
            {
                ShowNotificationBadge = showNotificationBadge;
            });
        }

        protected override Task SafeDestroyAsync()
        {
            // Disposed before the base teardown runs, so published events stop reaching this view
            // model as it is destroyed.
            _subscriptionToken.QuietDispose();
            return base.SafeDestroyAsync();
        }

        private bool _showNotificationBadge;

        private SubscriptionToken _subscriptionToken;

        public bool ShowNotificationBadge
        {
            get => _showNotificationBadge;
            // Private setter: only initialization and the event handler change the badge, and
            // SetProperty raises a change only when the value differs.
            private set => SetProperty(ref _showNotificationBadge, value);
        }
    }
}
