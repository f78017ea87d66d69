/*
 * A feedback popup page that hands its class logger to the shared popup base, builds its XAML
 * layout, and asks the orientation service to unlock orientation when navigation leaves it.
 */
using NLog;
using Prism.Navigation;
using Welrito.Mobile.Api.DeviceOrientationService;

namespace Welrito.Mobile.Views.Feedback
{
    public partial class FeedbackReviewPopupPage : FeedbackPopupPageBase, INavigatedAware
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        public FeedbackReviewPopupPage(
            IDeviceOrientationService deviceOrientationService)
            : base(LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;
            InitializeComponent();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Unlocking here lets the device rotate freely again once this popup is left.
            _deviceOrientationService.UnlockOrientation();
        }

        /// <summary>
        /// Arrival needs no work; this is empty only because INavigatedAware requires it.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
    }
}
