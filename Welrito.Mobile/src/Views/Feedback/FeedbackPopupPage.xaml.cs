/*
 * Locks the feedback popup to portrait through the injected orientation service when the page is
 * built, and unlocks it when the back button is pressed.
 */
namespace Welrito.Mobile.Views.Feedback
{
    public partial class FeedbackPopupPage
    {
        private readonly Welrito.Mobile.Api.DeviceOrientationService.IDeviceOrientationService
            _deviceOrientationService;

        public FeedbackPopupPage(
            Welrito.Mobile.Api.DeviceOrientationService.IDeviceOrientationService deviceOrientationService
        ) : base(
            NLog.LogManager.GetCurrentClassLogger()
        )
        {
            InitializeComponent();

            _deviceOrientationService = deviceOrientationService;
            // The lock is applied at construction, so it takes effect as soon as the page object
            // is created, before it appears.
            deviceOrientationService.LockOrientation(
                Xamarin.Essentials.DisplayOrientation.Portrait
            );
        }

        protected override bool OnBackButtonPressed()
        {
            // Unlocks before the base handler decides the return value.
            _deviceOrientationService.UnlockOrientation();
            return base.OnBackButtonPressed();
        }
    }
}
