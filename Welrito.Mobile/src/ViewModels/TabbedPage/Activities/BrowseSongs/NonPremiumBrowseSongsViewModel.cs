/*
 * Backs a songs tab that loads no data: it hides new-song notifications whenever the tab appears
 * and offers one command leading to the subscription page. ReadMoreCommand records SongsTab as the
 * referrer with _subscriptionStartedReferrerManager before it navigates, so the referrer is
 * already stored when SimpleSubscriptionPage opens.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Common;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Common;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.TabNotificationManager;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs
{
    public class NonPremiumBrowseSongsViewModel : TabViewModel
    {
        private readonly INewSongsNotificationFetcher _newSongsNotificationFetcher;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

        public NonPremiumBrowseSongsViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
            IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMainThreadService mainThreadService,
            INewSongsNotificationFetcher newSongsNotificationFetcher, ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService,
                behaviorTracker, authManager, mobileStorageFactory, currentInstrumentHelper, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _newSongsNotificationFetcher = newSongsNotificationFetcher;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }

        protected override Task TabInternalInitializeAsync(INavigationParameters parameters)
        {
            // Nothing to fetch, so initialization completes immediately.
            return Task.CompletedTask;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Runs after base.OnAppearing on every appearance, as in BrowseSongsViewModel, so
            // notifications are hidden whichever of the two tab view models is shown.
            _newSongsNotificationFetcher.HideNotifications();
        }

        private ICommand _readMoreCommand;

        public ICommand ReadMoreCommand => _readMoreCommand ?? (_readMoreCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ReadMoreCommand)), () =>
        {
            // Called before NavigateAsync so the referrer is in place when the subscription page
            // starts; it runs on every execution of the command, whether or not navigation then
            // succeeds.
            _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.SongsTab);
            return NavigateAsync("SimpleSubscriptionPage");
        }));
    }
}
