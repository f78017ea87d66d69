/*
 * Keeps the free-trial onboarding page in portrait while it is shown and releases that lock when
 * it leaves. It pads the bottom edge by the safe-area inset. Once the screen size is known, it
 * sizes the cover image and the top grid rows, then tightens spacing on small screens.
 */
using Prism.Common;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptInFreeTrialSubscriptionPage : PrismPageBase
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        public OptInFreeTrialSubscriptionPage(
            IDeviceOrientationService deviceOrientationService) : base(NLog.LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;

            InitializeComponent();
        }

        protected override void SafeOnAppearing()
        {
            // The lock taken here is released in SafeOnDisappearing, so the two calls form a pair.
            _deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
        }

        protected override void SafeOnDisappearing()
        {
            _deviceOrientationService.UnlockOrientation();
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Only the bottom inset is applied; the top, left and right padding stay zero.
            Padding = new Thickness(0.0, 0, 0.0, safeAreaInsets.Bottom);
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            // This must run before the rows are rebuilt, since the first row copies
            // CoverImage.HeightRequest.
            CoverImage.SetHeightBasedOnWidth(393, 300, this);
            TopContainer.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = CoverImage.HeightRequest
                },
                new RowDefinition
                {
                    Height = GridLength.Star
                }
            };

            // Any other screen size leaves spacing and the item template unchanged.
            switch (screenSize)
            {
                case DeviceScreenSize.Small:
                    PriceContainer.Spacing = 4;
                    DescriptionLayout.Spacing = 8;
                    TitleContainer.Spacing = 16;
                    // The template comes from the page resources; the `as` cast yields null if
                    // that resource is not a DataTemplate.
                    BindableLayout.SetItemTemplate(
                        DescriptionLayout,
                        Resources["SmallDataTemplate"] as DataTemplate);
                    break;
                case DeviceScreenSize.Large:
                    TopContainer.RowSpacing = 16;
                    break;
            }
        }
    }
}
