/*
 * Carries the state a draw or measure pass needs: an origin offset, scale factors, an optional
 * Skia canvas and a flag saying whether only sizes are wanted. Instances are immutable. Each With
 * or GetWith method builds a new value that keeps the other fields and shares the same canvas
 * reference. Nested components can therefore shift the origin or switch between measuring and
 * drawing without changing the caller's copy.
 */
namespace Welrito.Mobile.CanvasComponents.Util;

#region Usings

using System;
using SkiaSharp;

#endregion

public readonly struct DrawInfo
{
    public static readonly DrawInfo Identity;

    private readonly float m_X;
    private readonly float y;
    private readonly ScalingInfo m_ScalingInfo;
    private readonly SKCanvas? m_Canvas;
    private readonly bool m_MeasureSizeOnly;

    public readonly float X => m_X;

    public readonly float Y => y;

    public readonly ScalingInfo ScalingInfo => m_ScalingInfo;

    public readonly SKCanvas? Canvas => m_Canvas;

    public readonly bool MeasureSizeOnly => m_MeasureSizeOnly;

    /// <summary>
    /// False both when there is no canvas and when the canvas reports a zero native handle.
    /// </summary>
    public readonly bool CanvasHandleValid => (Canvas?.Handle ?? IntPtr.Zero) != IntPtr.Zero;

    public DrawInfo(float x, float y, float displayScaleFactor, float customScaleFactor, SKCanvas? canvas,
        bool measureSizeOnly)
        : this(x, y, new ScalingInfo(displayScaleFactor, customScaleFactor), canvas, measureSizeOnly)
    {
    }

    private DrawInfo(float x, float y, ScalingInfo scalingInfo, SKCanvas? canvas, bool measureSizeOnly)
    {
        m_X = x;
        this.y = y;
        m_ScalingInfo = scalingInfo;
        m_Canvas = canvas;
        m_MeasureSizeOnly = measureSizeOnly;
    }

    /// <summary>
    /// A null argument keeps the current coordinate, so GetWithNewCoordinates(newY: 20) moves only
    /// Y.
    /// </summary>
    public readonly DrawInfo GetWithNewCoordinates(float? newX = null, float? newY = null)
    {
        return new DrawInfo(newX ?? X, newY ?? Y, ScalingInfo, Canvas, MeasureSizeOnly);
    }

    public readonly DrawInfo GetWithNewAdaptiveHorizontalScale(float adaptiveHorizontalScale)
    {
        return new DrawInfo(X, Y,
            ScalingInfo.GetWithNewAdaptiveHorizontalScale(adaptiveHorizontalScale),
            Canvas, MeasureSizeOnly);
    }

    public readonly float TranslateX(float relativeX)
    {
        return relativeX + X;
    }

    public readonly float TranslateY(float relativeY)
    {
        return relativeY + Y;
    }

    public readonly SKPoint Translate(float relativeX, float relativeY)
    {
        return new SKPoint(TranslateX(relativeX), TranslateY(relativeY));
    }

    public readonly SKPoint Translate(SKPoint relativePoint)
    {
        return new SKPoint(TranslateX(relativePoint.X), TranslateY(relativePoint.Y));
    }

    /// <summary>
    /// Offsets are added to the current origin rather than replacing it: from (10, 5),
    /// WithTranslation(3, 4) yields origin (13, 9).
    /// </summary>
    public readonly DrawInfo WithTranslation(float relativeX, float relativeY)
    {
        return GetWithNewCoordinates(TranslateX(relativeX), TranslateY(relativeY));
    }

    public readonly DrawInfo WithSizeMeasurementOnly()
    {
        return this.WithMeasureSizeOnly(true);
    }

    public readonly DrawInfo WithDrawing()
    {
        return this.WithMeasureSizeOnly(false);
    }

    private readonly DrawInfo WithMeasureSizeOnly(bool measureSizeOnly)
    {
        return new DrawInfo(X, Y, ScalingInfo, Canvas, measureSizeOnly);
    }

    /// <summary>
    /// Identity has origin (0, 0), both scale factors 1, adaptive scale 1 and drawing enabled, and
    /// is backed by a canvas over an empty bitmap.
    /// </summary>
    static DrawInfo()
    {
        Identity = new DrawInfo(0, 0, 1, 1, new SKCanvas(new SKBitmap()), false);
    }
}
