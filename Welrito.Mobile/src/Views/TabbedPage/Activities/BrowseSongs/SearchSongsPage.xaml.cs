/*
 * Sizes and pads the song search page for the device's safe area and screen size.
 * OnScreenSizeAllocated stores the screen size and pads the header, and OnSafeAreaInsetsSet reads
 * that stored size, so the large-screen widening only applies to insets set after the size is
 * known. The insets are split up: the page takes the top, the listed containers take left, right
 * and bottom, and RequestSongContainer cancels them with negative margins. The text box keeps a
 * pill shape by tracking its own height.
 */
using System;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using NLog;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    public partial class SearchSongsPage : PrismPageWithNavigationHeaderBase
    {
        private const int AdditionalPaddingForLargeScreen = 20;
        private double _previousTextBoxHeight;
        private readonly System.Collections.Generic.IReadOnlyList<Xamarin.Forms.Layout> _layoutNeedSafeArea;
        private DeviceScreenSize _deviceScreenSize;

        public SearchSongsPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            TextBoxContainer.SizeChanged += TextBoxContainerOnSizeChanged;

            _layoutNeedSafeArea = new System.Collections.Generic.List<Xamarin.Forms.Layout>() { SongContainer, EmptySearchContainer };
        }

        public override void OnSafeAreaInsetsSet(Xamarin.Forms.Thickness safeAreaInsets)
        {
            // With a large screen and a left inset of 44, the widened value is 64.
            if (_deviceScreenSize == DeviceScreenSize.Large)
            {
                safeAreaInsets = new Thickness(
                    safeAreaInsets.Left + AdditionalPaddingForLargeScreen,
                    safeAreaInsets.Top,
                    safeAreaInsets.Right + AdditionalPaddingForLargeScreen,
                    safeAreaInsets.Bottom
                );
            }

            // The page takes only the top inset, so the header spans the full width while the
            // containers below get their own side padding.
            this.Padding = new Xamarin.Forms.Thickness(0, safeAreaInsets.Top, 0, 0);

            foreach (var layout in _layoutNeedSafeArea)
            {
                layout.Padding = new Xamarin.Forms.Thickness(safeAreaInsets.Left, 0, safeAreaInsets.Right, safeAreaInsets.Bottom);
            }

            // Negative margins cancel the padding applied to the containers above, so with a left
            // value of 64 this container gets a margin of -64 and reaches the edge.
            RequestSongContainer.Margin = new Xamarin.Forms.Thickness(0 - safeAreaInsets.Left, 0, 0 - safeAreaInsets.Right, 0 - safeAreaInsets.Bottom);
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            base.OnScreenSizeAllocated(screenSize);

            // Add padding for large screen because we need to deal with maximum width
            var horiztonalPadding = screenSize == DeviceScreenSize.Large ? AdditionalPaddingForLargeScreen : 0;
            this.Header.Padding = new Thickness(horiztonalPadding, 0);

            _deviceScreenSize = screenSize;
        }

        protected override void SafeDestroy()
        {
            // Detaches the handler before base teardown so the page is no longer referenced by the
            // container's event.
            TextBoxContainer.SizeChanged -= TextBoxContainerOnSizeChanged;

            base.SafeDestroy();
        }

        private void TextBoxContainerOnSizeChanged(object sender, EventArgs e)
        {
            // Skips unmeasured heights and changes under one unit, which avoids resetting the
            // radius on every layout pass.
            if (TextBoxContainer.Height <= 0 || Math.Abs(_previousTextBoxHeight - TextBoxContainer.Height) < 1)
            {
                return;
            }

            // Half the height rounds the ends fully, so a height of 40 gives a radius of 20.
            TextBoxContainer.CornerRadius = (float) (TextBoxContainer.Height / 2);
            _previousTextBoxHeight = TextBoxContainer.Height;
        }
    }
}
