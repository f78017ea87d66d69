/*
 * Fits the popup's gift image to the height the page is given, shrinking it to half size when the
 * page is shorter than the frame plus its margins.
 */
using System;
using Welrito.Mobile.ViewModels.Subscription;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferSubscriptionPopupPage
    {
        private const double FrameHeight = 370;
        private const double MaxImageHeight = 150;
        private readonly double _frameHeightWithMargin;

        private double _previousHeight;
        private double _previousWidth;

        public OfferSubscriptionPopupPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            // Worked out after InitializeComponent, because the frame's margins come from the
            // XAML.
            _frameHeightWithMargin = FrameHeight + ContainerFrame.Margin.Top + ContainerFrame.Margin.Bottom;
            Animation = new OfferSubscriptionPopupPageAnimation();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Ignores zero-size layout passes and repeats that moved by under one unit, so the
            // image is only resized on a real change.
            if (width < 1 || height < 1 || (Math.Abs(width - _previousWidth) < 1 && Math.Abs(height - _previousHeight) < 1))
                return;

            _previousHeight = height;
            _previousWidth = width;

            var imageHeight = MaxImageHeight;

            // For example, with top and bottom margins of 20 each, the threshold is 410, so a
            // 400-high page gets a 75-unit image.
            if (height < _frameHeightWithMargin)
                imageHeight = 75;

            GiftImage.HeightRequest = imageHeight;
            GiftImage.WidthRequest = imageHeight;
        }
    }
}
