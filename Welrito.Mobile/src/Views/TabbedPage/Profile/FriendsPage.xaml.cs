/*
 * Loads the friends page layout, gives the Prism page base a logger for this class, then asks the
 * orientation service to lock portrait.
 */
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    public partial class FriendsPage : PrismPageBase
    {
        public FriendsPage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            deviceOrientationService.LockOrientation(DisplayOrientation.Portrait); 
        }
    }
}
