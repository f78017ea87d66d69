/*
 * Immutable drawing context passed down the draw tree. It holds an origin, the display and custom
 * scale factors, an adaptive horizontal scale, the target canvas and a width-only flag. Drawables
 * position themselves relative to X and Y through the Translate methods and convert forms units to
 * pixels through the Scale methods. The GetWith methods and HorizontallyShrink return new copies
 * instead of changing this one.
 */
using SkiaSharp;
using Welrito.Mobile.Api;

namespace Welrito.Mobile.CanvasComponents.Util
{
    public struct DrawInfo : IDrawInfo
    {
        /// <summary>
        /// Forms units between two staff lines, used for the MusicXML conversion.
        /// </summary>
        private const float FormsStaffLineDifference = 8;

        public float X { get; }
        public float Y { get; }

        public float DisplayScaleFactor { get; }
        public float CustomScaleFactor { get; }

        public float AdaptiveHorizontalScale { get; }

        public SKCanvas Canvas { get; }

        public bool CalculateWidthOnly { get; }

        /// <summary>
        /// Public construction always starts with an adaptive horizontal scale of 1.
        /// </summary>
        public DrawInfo(float x, float y, float displayScaleFactor, float customScaleFactor, SKCanvas canvas, bool calculateWidthOnly)
            : this(x, y, displayScaleFactor, customScaleFactor, 1, canvas, calculateWidthOnly)
        {
        }

        private DrawInfo(float x, float y, float displayScaleFactor, float customScaleFactor, float adaptiveHorizontalScale, SKCanvas canvas, bool calculateWidthOnly)
        {
            X = x;
            Y = y;
            DisplayScaleFactor = displayScaleFactor;
            CustomScaleFactor = customScaleFactor;
            AdaptiveHorizontalScale = adaptiveHorizontalScale;
            Canvas = canvas;
            CalculateWidthOnly = calculateWidthOnly;
        }

        /// <summary>
        /// Omitting newY keeps the current Y.
        /// </summary>
        public IDrawInfo GetWithNewCoordinates(float newX, float? newY = null)
        {
            return new DrawInfo(newX, newY ?? Y, DisplayScaleFactor, CustomScaleFactor, AdaptiveHorizontalScale,
                Canvas, CalculateWidthOnly);
        }

        public IDrawInfo GetWithNewAdaptiveHorizontalScale(float adaptiveHorizontalScale)
        {
            return new DrawInfo(X, Y, DisplayScaleFactor, CustomScaleFactor, adaptiveHorizontalScale, Canvas,
                CalculateWidthOnly);
        }

        public float TranslateX(float relativeX) => relativeX + X;
        public float TranslateY(float relativeY) => relativeY + Y;
        public SKPoint Translate(SKPoint relativePoint) =>
            new SKPoint(TranslateX(relativePoint.X), TranslateY(relativePoint.Y));

        /// <summary>
        /// Example: 10 forms units with display 3, custom 1.5 and adaptive 0.8 give 45 px unadapted
        /// and 36 px adapted.
        /// </summary>
        public float ScaleWithHorizontalAdaption(float formsValue) => AdaptHorizontalScale(ScaleWithoutAdaption(formsValue));

        public float ScaleWithoutAdaption(float formsValue) => formsValue * DisplayScaleFactor * CustomScaleFactor;

        public float AdaptHorizontalScale(float unadaptedValue) => unadaptedValue * AdaptiveHorizontalScale;

        public float ScaleMusicXmlValueWithHorizontalAdaption(float musicXmlValue) =>
            ScaleWithHorizontalAdaption(GetFormsValueByMusicXmlValue(musicXmlValue));

        public float ScaleMusicXmlValueWithoutHorizontalAdaption(float musicXmlValue) =>
            ScaleWithoutAdaption(GetFormsValueByMusicXmlValue(musicXmlValue));

        /// <summary>
        /// Returns a copy 0.05 narrower with no lower bound; this instance is unchanged.
        /// </summary>
        public IDrawInfo HorizontallyShrink()
        {
            return new DrawInfo(X, Y, DisplayScaleFactor, CustomScaleFactor, AdaptiveHorizontalScale - 0.05f, Canvas, CalculateWidthOnly);
        }

        /// <summary>
        /// Five MusicXML units map to one staff line gap of 8 forms units, so a value of 10 becomes
        /// 16.
        /// </summary>
        private static float GetFormsValueByMusicXmlValue(float musicXmlValue) => (musicXmlValue / 5) * FormsStaffLineDifference;
    }
}
