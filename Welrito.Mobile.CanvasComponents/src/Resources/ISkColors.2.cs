/*
 * Declares a read-only palette of SkiaSharp SKColor values, so drawing code asks for colors by
 * name instead of building them itself.
 */
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Resources
{
    public interface ISkColors
    {
        SKColor White { get; }

        SKColor Black { get;}

        SKColor Red { get;}
        
        SKColor DarkerGreen { get;}

        /// <summary>
        /// Low and medium opacity variants are separate properties, so each alpha value is set by
        /// the implementation and not derived from the base color.
        /// </summary>
        SKColor DarkerGreenLowOpacity { get;}

        SKColor RedLowOpacity { get;}

        SKColor YellowMediumOpacity { get;}

        SKColor Gray { get;}

        SKColor Orange { get; }

        SKColor OrangeLowOpacity { get; }

        /// <summary>
        /// The Gradient members are single colors; any gradient must be built by the caller.
        /// </summary>
        SKColor LightGreenGradient { get; }

        SKColor LightOrangeGradient { get; }

        SKColor LightRedGradient { get; }

        SKColor ColorElectricViolet { get; }

        SKColor ColorViolet { get; }

        SKColor ColorVioletWithOpacity { get; }

        SKColor ColorLightGray { get; }

        SKColor ColorPigeonPostGray { get; }

        /// <summary>
        /// The CampaignPath members are grouped by their use in campaign path drawing.
        /// </summary>
        SKColor CampaignPathLockedEdgeColor { get; }

        SKColor CampaignPathEdgeColor { get; }

        SKColor CampaignPathCircleBaseColor { get; }

        SKColor CampaignPathCircleStrokeColor { get; }

        SKColor CampaignPathExamCircleStrokeColor { get; }

        SKColor CampaignPathShadowColor { get; }

        SKColor CampaignPathTextDark { get; }

        SKColor CampaignPathTextBright { get; }
    }
}
