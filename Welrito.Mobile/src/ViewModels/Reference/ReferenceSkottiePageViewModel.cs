/*
 * Gives the Skottie reference page a view model with no state or commands of its own. It only
 * forwards the standard services to the shared base class.
 */
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Prism.Navigation;
using Prism.Services;
using NLog;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Reference
{
    public class ReferenceSkottiePageViewModel : PrismViewModelBase
    {
        /// <summary>
        /// Everything, including a logger named after this class, goes to the base constructor.
        /// </summary>
        public ReferenceSkottiePageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {

        }
    }
}
