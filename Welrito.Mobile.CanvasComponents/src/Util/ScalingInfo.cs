/*
 * Converts layout values into canvas units by multiplying by the display and custom scale factors.
 * The adaptive-named methods also multiply by an adaptive horizontal scale. MusicXML values are
 * first mapped to forms values by dividing by 5 and multiplying by
 * CanvasScoreLine.FormsHalflineHeight. Instances are immutable: the adaptive scale starts at 1 and
 * changes only in a newly built copy.
 */
namespace Welrito.Mobile.CanvasComponents.Util;

public readonly struct ScalingInfo
{
    private readonly float m_DisplayScaleFactor;
    private readonly float m_CustomScaleFactor;
    private readonly float m_AdaptiveHorizontalScale;

    public ScalingInfo(float displayScaleFactor, float customScaleFactor)
        : this(displayScaleFactor, customScaleFactor, 1)
    {
    }

    public float DisplayScaleFactor => this.m_DisplayScaleFactor;

    public float CustomScaleFactor => this.m_CustomScaleFactor;

    public float AdaptiveHorizontalScale => this.m_AdaptiveHorizontalScale;

    private ScalingInfo(float displayScaleFactor, float customScaleFactor, float adaptiveHorizontalScale)
    {
        this.m_DisplayScaleFactor = displayScaleFactor;
        this.m_CustomScaleFactor = customScaleFactor;
        this.m_AdaptiveHorizontalScale = adaptiveHorizontalScale;
    }

    public float ScaleWithoutAdaption(float formsValue)
    {
        return formsValue * this.DisplayScaleFactor * this.CustomScaleFactor;
    }

    public float ReverseScaleWithoutAdaption(float scaledValue)
    {
        // With display 2 and custom 1.5 the factor is 3, so 12 reverses to 4; a zero factor
        // returns NaN.
        var factor = this.DisplayScaleFactor * this.CustomScaleFactor;
        if (factor == 0)
        {
            return float.NaN;
        }

        return scaledValue / factor;
    }

    public ScalingInfo GetWithNewAdaptiveHorizontalScale(float adaptiveHorizontalScale)
    {
        return new ScalingInfo(this.DisplayScaleFactor, this.CustomScaleFactor, adaptiveHorizontalScale);
    }

    public float AdaptHorizontalScale(float unadaptedValue)
    {
        return unadaptedValue * this.AdaptiveHorizontalScale;
    }

    /// <summary>
    /// The order is MusicXML to forms value, then display and custom scaling, then the adaptive
    /// scale; for example, 10 becomes 2 half-line heights before scaling.
    /// </summary>
    public float ScaleMusicXmlValueWithHorizontalAdaption(in float musicXmlValue)
    {
        return this.AdaptHorizontalScale(this.ScaleMusicXmlValueWithoutHorizontalAdaption(musicXmlValue));
    }

    public float ScaleMusicXmlValueWithoutHorizontalAdaption(in float musicXmlValue)
    {
        return this.ScaleWithoutAdaption(MusicXmlToFormsValue(musicXmlValue));
    }

    public float ScaleWithHorizontalAdaption(float unadaptedValue)
    {
        return this.AdaptHorizontalScale(this.ScaleWithoutAdaption(unadaptedValue));
    }

    private static float MusicXmlToFormsValue(float musicXmlFloat)
    {
        return (musicXmlFloat / 5) * CanvasScoreLine.FormsHalflineHeight;
    }
}
