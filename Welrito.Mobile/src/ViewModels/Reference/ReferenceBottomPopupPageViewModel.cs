/*
 * A bottom popup view model with no behaviour of its own: it only hands the shared services and a
 * logger named for this class to BottomPopupViewModelBase.
 */
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Reference
{
    public class ReferenceBottomPopupPageViewModel : BottomPopupViewModelBase
    {
        /// <summary>
        /// GetCurrentClassLogger is called from this constructor, so the logger carries this
        /// class's name. Entries the base class writes through it are therefore attributed to this
        /// popup.
        /// </summary>
        public ReferenceBottomPopupPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
        }
    }
}
