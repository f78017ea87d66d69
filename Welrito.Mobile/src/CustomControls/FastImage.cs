/*
 * An Image subclass with a light-gray background, a bindable boolean flag defaulting to true, and
 * a helper that sizes it to fit a container. Call SetHeightBasedOnWidth after the container has
 * been laid out, or it changes nothing.
 */
using Welrito.Mobile.Resources;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class FastImage : Image
    {
        public static readonly BindableProperty UseLegacyImageProcessingProperty =
            BindableProperty.Create(
                nameof(UseLegacyImageProcessing),
                typeof(bool),
                typeof(FastImage),
                true,
                BindingMode.OneWay);

        public FastImage()
        {
            BackgroundColor = ColorLoader.ColorLightGray.FormsColor;
        }

        /// <summary>
        /// Sizes the image to the width left in the container (less the horizontal margin), keeping
        /// the source's aspect ratio; the height is capped at maxHeight.
        /// </summary>
        public void SetHeightBasedOnWidth(double imageWidth, double imageHeight, VisualElement container,
                                          double horizontalMargin = 0, double maxHeight = double.PositiveInfinity)
        {
            var width = container.Width - horizontalMargin;
            // Skips sizing if the container is too narrow or unmeasured (Xamarin.Forms reports -1
            // before layout), and avoids dividing by zero.
            if (width <= 0 || imageWidth <= 0)
            {
                return;
            }

            WidthRequest = width;
            // For example, a container 320 wide with margin 20 gives width 300, and a 600x400
            // source gives height 200, capped by maxHeight.
            HeightRequest = System.Math.Min(width * imageHeight / imageWidth, maxHeight);
        }

        public bool UseLegacyImageProcessing
        {
            set => SetValue(UseLegacyImageProcessingProperty, value);
            get => (bool)GetValue(UseLegacyImageProcessingProperty);
        }
    }
}
