/*
 * Maps the app's named colours to SkiaSharp SKColor values for canvas drawing. Most of them read a
 * ColorLoader entry's SKColor property, and white and black are converted from Xamarin.Forms
 * colours with ToSKColor. Every property is evaluated on each read. The campaign path colours
 * reuse existing ones instead of having their own: locked edges and circle bases share
 * ColorPigeonPostGray, edges and circle strokes share ColorPurple, and shadows and dark and bright
 * text reuse black and white.
 */
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.Resources;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    public class SKColors : ISKColors
    {
        public SKColor Red => ColorLoader.Red.SKColor;
        public SKColor DarkerGreen => ColorLoader.DarkerGreen.SKColor;
        public SKColor DarkerGreenLowOpacity => ColorLoader.DarkerGreenLowOpacity.SKColor;
        public SKColor RedLowOpacity => ColorLoader.RedLowOpacity.SKColor;
        public SKColor YellowMediumOpacity => ColorLoader.YellowMediumOpacity.SKColor;
        public SKColor Gray => ColorLoader.Gray.SKColor;
        public SKColor Orange => ColorLoader.Orange.SKColor;
        public SKColor OrangeLowOpacity => ColorLoader.OrangeLowOpacity.SKColor;
        public SKColor LightGreenGradient => ColorLoader.LightGreenGradient.SKColor;
        public SKColor LightOrangeGradient => ColorLoader.LightOrangeGradient.SKColor;
        public SKColor LightRedGradient => ColorLoader.LightRedGradient.SKColor;
        public SKColor ColorViolet => ColorLoader.ColorViolet.SKColor;
        public SKColor ColorPurple => ColorLoader.ColorPurple.SKColor;
        public SKColor ColorVioletWithOpacity => ColorLoader.ColorVioletWithOpacity.SKColor;
        public SKColor ColorLightGray => ColorLoader.ColorLightGray.SKColor;
        public SKColor ColorPigeonPostGray => ColorLoader.ColorPigeonPostGray.SKColor;
        public SKColor ColorMartinique => ColorLoader.ColorMartinique.SKColor;
        public SKColor ColorElectricViolet => ColorLoader.ColorElectricViolet.SKColor;
        public SKColor White => Color.White.ToSKColor();
        public SKColor Black => Color.Black.ToSKColor();
        /// <summary>
        /// Changing ColorPigeonPostGray in ColorLoader also changes the locked edge and circle base
        /// colours here, and the same goes for ColorPurple with edges and strokes.
        /// </summary>
        public SKColor CampaignPathLockedEdgeColor => ColorLoader.ColorPigeonPostGray.SKColor;
        public SKColor CampaignPathEdgeColor => ColorLoader.ColorPurple.SKColor;
        public SKColor CampaignPathCircleBaseColor => ColorLoader.ColorPigeonPostGray.SKColor;
        public SKColor CampaignPathCircleStrokeColor => ColorLoader.ColorPurple.SKColor;
        /// <summary>
        /// ColorCorn appears only here, with no plain property of its own in this class.
        /// </summary>
        public SKColor CampaignPathExamCircleStrokeColor => ColorLoader.ColorCorn.SKColor;
        public SKColor CampaignPathShadowColor => Color.Black.ToSKColor();
        public SKColor CampaignPathTextDark => Color.Black.ToSKColor();
        public SKColor CampaignPathTextBright => Color.White.ToSKColor();
    }
}
