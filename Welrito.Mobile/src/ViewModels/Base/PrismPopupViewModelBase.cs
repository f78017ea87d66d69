using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.Base
{
    /// <summary>
    /// Base of the popup view models: a page view model whose popup closes by going back
    /// (GoBackAsync), handing its parameters to the page below.
    /// </summary>
    public abstract class PrismPopupViewModelBase : PrismViewModelBase
    {
        protected PrismPopupViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
                                          IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
                                          IMainThreadService mainThreadService, Logger logger, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
        }
    }
}
