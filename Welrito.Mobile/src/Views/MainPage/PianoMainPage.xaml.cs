/*
 * Hosts piano content that is loaded lazily under a page header. Once Initialize has loaded that
 * content, the screen is locked to landscape. When the page is destroyed, the orientation is
 * unlocked again.
 */
using Prism.Navigation;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.LazyViews;
using Welrito.Mobile.Views.Base;
using NLog;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PianoMainPage : PrismPageBase, IInitialize
    {
        /// <summary>
        /// Kept as a field so that Initialize and the safe-area handler both reach the same wrapper
        /// that is set as Content.
        /// </summary>
        private readonly BaseLazyViewWithParentPage _lazyViewWithParentPage;
        private readonly IDeviceOrientationService _deviceOrientationService;

        public PianoMainPage(IDeviceOrientationService deviceOrientationService) :
            base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            _lazyViewWithParentPage =
                new LazyViewWithParentPage<PianoMainContent>(new PianoMainPageHeader());
            // The wrapper is shown straight away, and its inner content is loaded later in
            // Initialize.
            Content = _lazyViewWithParentPage;
            _deviceOrientationService = deviceOrientationService;
        }

        public async void Initialize(INavigationParameters parameters)
        {
            await _lazyViewWithParentPage.LoadViewAsync(this, parameters);
            // Runs only after the load completes, so the landscape lock follows a loaded view.
            _deviceOrientationService.LockOrientation(DisplayOrientation.Landscape);
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            _lazyViewWithParentPage.OnSafeAreaInsetsSet(safeAreaInsets);
        }

        protected override void SafeDestroy()
        {
            // Undoes the landscape lock from Initialize before base teardown runs.
            _deviceOrientationService.UnlockOrientation();
            base.SafeDestroy();
        }
    }
}
