/*
 * Extension methods converting between device-independent units and physical pixels using the main
 * display's current density.
 */
using Xamarin.Essentials;

namespace Welrito.Mobile.CustomControls
{
    public static class PixelConverter {
        public static double ToPixel(this double input) {
            double pixelScale = DeviceDisplay.MainDisplayInfo.Density;
            // At density 2.0, an input of 10 becomes 20 pixels.
            return input * pixelScale;
        }
        
        public static double ToDeviceIndependentPixel(this double input) {
            double pixelScale = DeviceDisplay.MainDisplayInfo.Density;
            // Inverse of ToPixel: at density 2.0, 20 pixels becomes 10.
            return input / pixelScale;
        }
    }
}
