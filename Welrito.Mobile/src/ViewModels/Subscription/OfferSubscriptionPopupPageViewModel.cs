/*
 * Shows a popup for one special offer and opens the offer subscription page when the user accepts.
 * Initialize reads the offer from the navigation parameters and shows its small image. If the
 * offer is missing, Initialize logs an error and closes the popup. OpenCommand first records the
 * popup as the subscription referrer, then navigates and passes the same offer on. OpenCommand
 * therefore depends on Initialize having found an offer.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class OfferSubscriptionPopupPageViewModel : PrismPopupViewModelBase,
        IInitialize
    {
        /// <summary>
        /// Whoever opens this popup must pass the SpecialOfferProductModel under this exact key,
        /// because Initialize looks it up with this constant.
        /// </summary>
        public const string SpecialOfferProductNavigationParam = "SpecialOfferProductNavigationParam";

        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

        /// <summary>
        /// Set in Initialize and forwarded unchanged by OpenCommand. It stays null if the parameter
        /// was missing.
        /// </summary>
        private SpecialOfferProductModel _specialOffer;
        private string _imageUrl;
        private ICommand _openCommand;

        public OfferSubscriptionPopupPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                mainThreadService,
                NLog.LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }

        public string ImageUrl
        {
            get => _imageUrl;
            private set => SetProperty(ref _imageUrl, value);
        }

        /// <summary>
        /// The command is created once on first access and cached in _openCommand. The referrer is
        /// added before navigating, so it is recorded whether or not the navigation later succeeds.
        /// </summary>
        public ICommand OpenCommand => _openCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(OpenCommand)), () =>
        {
            _subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.OfferPopup);
            // Passes the offer on under "SpecialOfferNavParamKey", which is a different key from
            // the one this popup itself reads.
            return NavigateAsync("OfferSubscriptionPage",
                new NavigationParameters
                {
                    { "SpecialOfferNavParamKey", _specialOffer }
                });
        });

        public void Initialize(INavigationParameters parameters)
        {
            // TryGetValue returns false when the key is absent, which leaves _specialOffer unset.
            if (!parameters.TryGetValue(SpecialOfferProductNavigationParam, out _specialOffer))
            {
                Logger.Error("this is showing popup without special offer. Invalid state");
                // The go-back is started without being awaited, so Initialize returns at once and
                // ImageUrl is never set.
                DefaultGoBackAsync().ConfigureAwait(false);
                return;
            }

            // Only the offer's small image is exposed; the popup shows no other offer data.
            ImageUrl = _specialOffer.SmallImage;
        }
    }
}
