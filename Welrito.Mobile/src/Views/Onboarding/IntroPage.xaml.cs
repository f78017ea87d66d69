/*
 * Shows a portrait-locked onboarding carousel that fades between a page indicator and a continue
 * button depending on whether the last card is showing. The portrait lock is applied at
 * construction and again each time the page appears.
 */
using System;
using PanCardView.Extensions;
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding
{
    public partial class IntroPage : PrismPageBase
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        public IntroPage(IDeviceOrientationService deviceOrientationService) : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            _deviceOrientationService = deviceOrientationService;
            _deviceOrientationService.LockOrientation(Xamarin.Essentials.DisplayOrientation.Portrait);
            
            RegisterSkiaComponent(BackgroundContentView);
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Safe-area insets become the wrapper's margin, so its content stays inside the safe
            // area.
            ContentWrapper.Margin = safeAreaInsets;
        }

        protected override void SafeOnAppearing()
        {
            _deviceOrientationService.LockOrientation(Xamarin.Essentials.DisplayOrientation.Portrait);
        }

        private void Carousel_OnItemAppearing(PanCardView.CardsView view, PanCardView.EventArgs.ItemAppearingEventArgs args)
        {
            var index = args.Index;
            // Index is zero-based, so with three cards the last has index 2, and 2 + 1 == 3 marks
            // it.
            bool isLastItem = index + 1 == view.ItemsSource.Count();

            if (isLastItem)
            {
                // The fades aren't awaited; reaching the last card hides the indicator and reveals
                // the button.
                CarouselIndicatorWrapper.FadeTo(0);
                ContinueButton.FadeTo(1);
            }
        }

        private void Carousel_OnItemDisappearing(PanCardView.CardsView view,
            PanCardView.EventArgs.ItemDisappearingEventArgs args)
        {
            var index = args.Index;
            bool isLastItem = index + 1 == view.ItemsSource.Count();

            if (isLastItem)
            {
                // Leaving the last card reverses the fades, so swiping back brings the indicator
                // back and hides the button.
                CarouselIndicatorWrapper.FadeTo(1);
                ContinueButton.FadeTo(0);
            }
        }
    }
}
