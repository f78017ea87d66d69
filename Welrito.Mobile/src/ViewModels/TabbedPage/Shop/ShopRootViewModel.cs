/*
 * Adds no state or commands of its own. The constructor only passes the navigation, dialog, device
 * and behavior tracking services to PrismTabViewModelBase, so all behavior comes from that base.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.ViewModels.Base;

namespace Welrito.Mobile.ViewModels.TabbedPage.Shop
{
    public class ShopRootViewModel : PrismTabViewModelBase
    {
        public ShopRootViewModel(
            INavigationService navigationService, 
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker)
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker)
        {
        }
    }
}
