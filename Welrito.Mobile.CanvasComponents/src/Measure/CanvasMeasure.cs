/*
 * Base for drawable measures that draw through a horizontal shrink factor. The factor starts at
 * 1.0 and each HorizontallyShrink call lowers it by 0.05. Callers can check
 * HorizontalShrinkAllowed, which stays true while the factor is above 0.5. InternalDraw passes the
 * factor to the subclass's InternalMeasureDraw as an adaptive horizontal scale.
 * ResetHorizontalShrink and Reset undo the shrink and the line assignment separately.
 */
using Welrito.Mobile.CanvasComponents.FontMapping;
using Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.Measure;

public abstract class CanvasMeasure : DrawableBase
{
    protected ISKFontReader SKFontReader => Container.SKResources.SKFontReader;
    protected readonly ICharMapper CharMapper = new BravuraCharMapper();

    private CanvasScoreLine _line;
    protected abstract Dimension InternalMeasureDraw(DrawInfo drawInfo);
    private float _horizontalShrink = 1.0f;

    protected CanvasMeasure(CanvasScoreSheet container) : base(container)
    {
    }
    
    public void HorizontallyShrink()
    {
        // After four calls the factor is about 0.8.
        _horizontalShrink -= 0.05f;
    }

    public bool HorizontalShrinkAllowed()
    {
        return _horizontalShrink > 0.5f;
    }

    public void ResetHorizontalShrink()
    {
        _horizontalShrink = 1.0f;
    }

    protected override Dimension InternalDraw(DrawInfo drawInfo)
    {
        var drawInfoAdaptive = drawInfo.GetWithNewAdaptiveHorizontalScale(_horizontalShrink);        
        return InternalMeasureDraw(drawInfoAdaptive);
    }

    public CanvasScoreLine Line
    {
        get => _line;
        set => _line = value;
    }

    public virtual void Reset()
    {
        Line = null;
    }
}
