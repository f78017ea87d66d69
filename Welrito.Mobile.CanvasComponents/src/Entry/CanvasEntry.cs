/*
 * Serves as the base for one note or rest drawn on a measure canvas. It keeps the entry's score
 * data and owning measure, plus an intonation feedback colour that the Annotate methods set and
 * ClearAnnotation resets. DrawFeedbackLegendCircles reads that state through its colour arguments
 * and the line's legend heights. It draws a pitch circle with a tinted icon and, outside wait
 * mode, a matching rhythm circle, both centred on half of AbsoluteEntryWidth.
 * GetNotePickerFormsWidth sizes a picker by the entry's share of the measure's divisions.
 */
using System.Linq;
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.FontMapping;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.CanvasComponents.SKUtil;
using Welrito.Mobile.CanvasComponents.Util;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Entry
{
    public abstract class CanvasEntry : DrawableBase
    {
        protected const float FormsQuaterWidthForNotePicker = 1.12e-43f;
        protected const string LegendCheckFilename = @"FeedbackCheck.svg";
        protected const string LegendTimesFilename = @"FeedbackTimes.svg";
        protected const float FormsDistanceBetweenEntryAndDots = 3e-45f;
        protected const float BallYOffset = 1.1e-44f;
        /// <summary>
        /// Built once per entry in the constructor from the container's stream resource loader, and
        /// used only to draw the legend icons.
        /// </summary>
        private readonly ISKSvgDrawer svgDrawer;

        public static readonly int FormsEntryFontSize = 55;
        public static readonly float FormsEntryYOffset = 39.65f;
        private readonly CanvasEntryLength length;
        private readonly int numberOfDots;
        private readonly float musicXmlXPosition;
        private readonly Notations notations;
        private readonly TimeModifications timeModifications;
        private readonly int musicXmlDuration;
        private float relativeY;
        private float relativeBallYAnchor;

        /// <summary>
        /// This is a writable public field, and the legend circles sit at half of it, so it has to
        /// be set before the legend is drawn.
        /// </summary>
        public float AbsoluteEntryWidth;
        protected readonly RegularCanvasMeasure Measure;
        protected readonly ICharMapper CharMapper = new BravuraCharMapper();
        /// <summary>
        /// Null means the entry is not annotated, which is exactly what IsAnnotated tests.
        /// </summary>
        protected SKColor? AnnotationColor;
        /// <summary>
        /// Only AnnotateIntonationFailed sets this flag. The other annotate methods leave it
        /// unchanged, so it stays true until ClearAnnotation runs.
        /// </summary>
        protected bool IntonationTotallyFailed;

        protected CanvasEntry(float musicXmlXPosition, CanvasEntryLength length, int numberOfDots, Notations notations, 
            TimeModifications timeModifications, int musicXmlDuration, RegularCanvasMeasure measure)
            : base(measure.Container)
        {
            this.Measure = measure;
            this.musicXmlXPosition = musicXmlXPosition;
            this.length = length;
            this.numberOfDots = numberOfDots;
            this.notations = notations;
            this.timeModifications = timeModifications;
            this.musicXmlDuration = musicXmlDuration;

            // Container is already set here, because the base constructor receives
            // measure.Container.
            svgDrawer = new SKSvgDrawer(Container.SKResources.StreamResourceLoader);
        }

        protected CanvasEntryLength Length => length;
        protected int NumberOfDots => numberOfDots;
        public float MusicXmlXPosition => musicXmlXPosition;
        public Notations Notations => notations;
        public TimeModifications TimeModifications => timeModifications;
        public int MusicXmlDuration => musicXmlDuration;

        /// <summary>
        /// The score note a note entry plays; null for rests, which carry no note to play.
        /// </summary>
        public Note Note { get; internal set; }

        /// <summary>
        /// The tie this entry starts, else the one it ends; null when it has no tie.
        /// </summary>
        public Tie Tie => notations?.Ties.FirstOrDefault(tie => tie.Type == StartStop.Start) ?? notations?.Ties.FirstOrDefault();

        public float RelativeY
        {
            get => relativeY;
            protected set => relativeY = value;
        }

        public float RelativeBallYAnchor
        {
            get => relativeBallYAnchor;
            protected set => relativeBallYAnchor = value;
        }

        public bool IsAnnotated => AnnotationColor != null;

        /// <summary>
        /// This is virtual, so subclasses can clear their own extra feedback state as well.
        /// </summary>
        public virtual void ClearAnnotation()
        {
            IntonationTotallyFailed = false;
            AnnotationColor = null;
        }

        public void AnnotateIntonationCorrect()
        {
            AnnotationColor = Container.SKResources.SKColors.DarkerGreen;
        }

        public void AnnotateIntonationFailed()
        {
            IntonationTotallyFailed = true;
            AnnotationColor = Container.SKResources.SKColors.Red;
        }

        public void AnnotateIntonationSlightlyFailed()
        {
            AnnotationColor = Container.SKResources.SKColors.Orange;
        }

        protected void DrawFeedbackLegendCircles(DrawInfo drawInfo, string pitchFeedbackFile, string rhythmFeedbackFile, SKColor pitchAnnotationColor, SKColor? rhythmAnnotationColor = null)
        {
            // A pass that only measures sizes draws nothing.
            if (drawInfo.MeasureSizeOnly) return;

            // The icon box is 1.2 times the scaled value, and it is shifted back by half of itself
            // so it is centred on the circle. For example, a scaled value of 10 gives a box of 12
            // drawn from an offset of -6.
            var diameter = drawInfo.ScalingInfo.ScaleWithoutAdaption(10f);
            var svgDimension = diameter * 1.2f;
            var svgTranslation = svgDimension / -2f;

            { // pitch
                // The x position is half the entry width, and y is the line's pitch legend height.
                // If Measure.Line is null, a null y is passed on to GetWithNewCoordinates.
                var drawInfoTemp = drawInfo.GetWithNewCoordinates(null, Measure.Line?.FeedbackLegendPitchY).WithTranslation(AbsoluteEntryWidth / 2f, 0);
                var pos = drawInfoTemp.Translate(0, 0);

                // The colour string is part of the cache key, so each colour gets its own cached
                // stroke paint.
                var paintPitchCircle = StyleCache.GetStyle(StyleCacheKey.FeedbackLegendPitchCircle, pitchAnnotationColor.ToString(), drawInfoTemp, () => new SKPaint
                {
                    Style = SKPaintStyle.Stroke,
                    StrokeWidth = drawInfoTemp.ScalingInfo.ScaleWithoutAdaption(1),
                    Color = pitchAnnotationColor,
                });
                drawInfoTemp.Canvas.DrawCircle(pos, diameter, paintPitchCircle);

                // The SrcIn blend keeps the icon's shape but replaces its pixels with the
                // annotation colour.
                var colorFilter = StyleCache.GetStyle(StyleCacheKey.PitchAnnotationStyle, pitchAnnotationColor.ToString(), drawInfo, () => new SKPaint
                {
                    IsAntialias = SKConstants.UseAntialiasing,
                    ColorFilter = SKColorFilter.CreateBlendMode(pitchAnnotationColor, SKBlendMode.SrcIn),
                });
                svgDrawer.DrawSvg(drawInfoTemp.Canvas, drawInfo, pitchFeedbackFile, drawInfoTemp.TranslateX(svgTranslation), drawInfoTemp.TranslateY(svgTranslation), svgDimension, colorFilter, true, false);
            }

            // In wait mode only the pitch legend is drawn, so a caller's rhythm colour is ignored
            // there.
            if (Container.SessionInfo.PlayType == Welrito.Common.SharedDomain.PlayType.WaitMode) return; // no rhythm

            { // rhythm
                // A null rhythm colour falls back to the pitch colour for the circle, the cache
                // key and the icon tint alike.
                var drawInfoTemp = drawInfo.WithTranslation(AbsoluteEntryWidth / 2f, 0).GetWithNewCoordinates(null, Measure.Line?.FeedbackLegendTimingY);
                var pos = drawInfoTemp.Translate(0, 0);

                drawInfoTemp.Canvas.DrawCircle(pos, diameter, StyleCache.GetStyle(StyleCacheKey.FeedbackLegendTimingCircle, (rhythmAnnotationColor == null ? pitchAnnotationColor : rhythmAnnotationColor.Value).ToString(), drawInfoTemp, () => new SKPaint
                {
                    Style = SKPaintStyle.Stroke,
                    StrokeWidth = drawInfoTemp.ScalingInfo.ScaleWithoutAdaption(1),
                    Color = rhythmAnnotationColor == null ? pitchAnnotationColor : rhythmAnnotationColor.Value,
                }));

                var colorFilter = StyleCache.GetStyle(StyleCacheKey.RhythmAnnotationStyle, (rhythmAnnotationColor == null ? pitchAnnotationColor : rhythmAnnotationColor.Value).ToString(), drawInfo, () => new SKPaint
                {
                    IsAntialias = SKConstants.UseAntialiasing,
                    ColorFilter = SKColorFilter.CreateBlendMode(rhythmAnnotationColor == null ? pitchAnnotationColor : rhythmAnnotationColor.Value, SKBlendMode.SrcIn),
                });
                svgDrawer.DrawSvg(drawInfoTemp.Canvas, drawInfo, rhythmFeedbackFile, drawInfoTemp.TranslateX(svgTranslation), drawInfoTemp.TranslateY(svgTranslation), svgDimension, colorFilter, true, false);
            }
        }

        /// <summary>
        /// The float cast prevents integer division. For example, a duration of 2 with 4 divisions
        /// gives 80 × 0.5 = 40, whereas integer division would give 0.
        /// </summary>
        public float GetNotePickerFormsWidth()
        {
            return 80f * ((float)MusicXmlDuration / Measure.MusicXmlDivisions);
        }
    }
}
