/*
 * Lays out a contact info page around the device's safe-area insets and keeps its header container
 * as tall as the header image plus the description beneath it. The constructor subscribes to size
 * changes of both header parts, and SafeDestroy unsubscribes them. Each size change recomputes the
 * header height once both heights are positive. Inset handling branches on the current
 * orientation.
 */
using System;
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Contacts;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Contacts
{
    public partial class OnlineTutorInfoPage
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        /// <summary>
        /// The name the page is registered and navigated under.
        /// </summary>
        public static string CreateTypeName() => nameof(OnlineTutorInfoPage);

        public OnlineTutorInfoPage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;

            InitializeComponent();

            // Subscribed after InitializeComponent, because the named elements exist only once it
            // has run.
            HeaderDescriptionContainer.SizeChanged += OnHeaderDescriptionContainerSizeChanged;
            HeaderImage.SizeChanged += OnHeaderImageSizeChanged;
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            base.OnSafeAreaInsetsSet(safeAreaInsets);

            // In landscape only top and bottom padding are applied, and the header bounds are left
            // untouched.
            if (_deviceOrientationService.CurrentOrientation == DisplayOrientation.Landscape)
            {
                Padding = new Thickness(0, safeAreaInsets.Top, 0, safeAreaInsets.Bottom);
            }
            else
            {
                var imageHeight = 200 + safeAreaInsets.Top;
                var badgeHeight = 100;

                // Portrait has no top padding, so the image extends under the top inset and its
                // height grows by that inset instead.
                Padding = new Thickness(safeAreaInsets.Left, 0, safeAreaInsets.Right, safeAreaInsets.Bottom);
                AbsoluteLayout.SetLayoutBounds(HeaderImage, new Rectangle(0, 0, 1, imageHeight));
                AbsoluteLayout.SetLayoutBounds(HeaderDescriptionContainer, new Rectangle(0, imageHeight, 1, AbsoluteLayout.AutoSize));
                // The badge top is imageHeight minus half the badge height, which centres the
                // badge on the image's bottom edge; a top inset of 44 gives imageHeight 244 and a
                // badge top of 194.
                AbsoluteLayout.SetLayoutBounds(BadgeContainer, new Rectangle(1, imageHeight - (badgeHeight / 2), 120, badgeHeight));

                CloseButton.Margin = new Thickness(20, 15 + safeAreaInsets.Top, 20, 15);
            }

            // Fix BottomLayout to not overlap nav bar in iPhone Xs/XsMaxd
            if (safeAreaInsets.Bottom > 0)
            {
                // This runs in both orientations; with a zero bottom inset the BottomLayout
                // padding is left unchanged.
                BottomLayout.Padding = new Thickness(30, 15, 30, 0);
            }
        }

        protected override void SafeDestroy()
        {
            // Detaches exactly the two handlers attached in the constructor.
            HeaderDescriptionContainer.SizeChanged -= OnHeaderDescriptionContainerSizeChanged;
            HeaderImage.SizeChanged -= OnHeaderImageSizeChanged;

            base.SafeDestroy();
        }

        private void OnHeaderImageSizeChanged(object sender, EventArgs e)
        {
            RecalculateHeaderContainerHeight();
        }

        private void OnHeaderDescriptionContainerSizeChanged(object sender, EventArgs e)
        {
            RecalculateHeaderContainerHeight();
        }

        private void RecalculateHeaderContainerHeight()
        {
            if (HeaderDescriptionContainer.Height <= 0 || HeaderImage.Height <= 0)
            {
                // One of the elements are not yet initialized (or the height is invalid). Wait until every height is ok.
                return;
            }

            // For example, a description of 120 and an image of 244 give 364.
            HeaderContainer.HeightRequest = HeaderDescriptionContainer.Height + HeaderImage.Height;
        }
    }
}
