using Welrito.Mobile.Resources;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class FastImage : Image
    {
        /// <summary>
        /// Defaults to true, so legacy processing applies unless a page sets it false.
        /// </summary>
        public static readonly BindableProperty UseLegacyImageProcessingProperty =
            BindableProperty.Create(
                nameof(UseLegacyImageProcessing),
                typeof(bool),
                typeof(FastImage),
                true,
                BindingMode.OneWay);

        public FastImage()
        {
            // Light grey fills the control while its image loads.
            BackgroundColor = ColorLoader.ColorLightGray.FormsColor;
        }

        public bool UseLegacyImageProcessing
        {
            set => SetValue(UseLegacyImageProcessingProperty, value);
            get => (bool)GetValue(UseLegacyImageProcessingProperty);
        }
    }
}
