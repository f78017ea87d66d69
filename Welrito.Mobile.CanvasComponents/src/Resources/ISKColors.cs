/*
 * Names every SkiaSharp color the canvas components draw with, so drawing code asks for a named
 * color instead of building SKColor values itself.
 */
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Resources {
    public interface ISKColors {
        public SKColor White { get; }
        public SKColor Black { get; }
        public SKColor Red { get; }
        public SKColor DarkerGreen { get; }
        /// <summary>
        /// Several colors come as opacity variants of a base color, for example DarkerGreen and
        /// DarkerGreenLowOpacity, or Orange and OrangeLowOpacity.
        /// </summary>
        public SKColor DarkerGreenLowOpacity { get; }
        public SKColor RedLowOpacity { get; }
        public SKColor YellowMediumOpacity { get; }
        public SKColor Gray { get; }
        public SKColor Orange { get; }
        public SKColor OrangeLowOpacity { get; }
        /// <summary>
        /// These three gradient colors form a green, orange and red set.
        /// </summary>
        public SKColor LightGreenGradient { get; }
        public SKColor LightOrangeGradient { get; }
        public SKColor LightRedGradient { get; }
        public SKColor ColorElectricViolet { get; }
        public SKColor ColorViolet { get; }
        public SKColor ColorVioletWithOpacity { get; }
        public SKColor ColorLightGray { get; }
        public SKColor ColorPigeonPostGray { get; }
        public SKColor ColorMartinique { get; }
        /// <summary>
        /// Campaign path colors are split by part: locked and unlocked edges, circle fill, normal
        /// and exam circle strokes, shadow, and dark or bright text.
        /// </summary>
        public SKColor CampaignPathLockedEdgeColor { get; }
        public SKColor CampaignPathEdgeColor { get; }
        public SKColor CampaignPathCircleBaseColor { get; }
        public SKColor CampaignPathCircleStrokeColor { get; }
        public SKColor CampaignPathExamCircleStrokeColor { get; }
        public SKColor CampaignPathShadowColor { get; }
        public SKColor CampaignPathTextDark { get; }
        public SKColor CampaignPathTextBright { get; }
    }
}
