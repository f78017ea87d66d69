/*
 * Draws one note of a score onto a SkiaSharp canvas and carries the practice feedback shown on it.
 * InternalDraw finds the note's vertical place from its halftone distance to A and draws, in
 * order, the optional note-picker bar, the accidental, the rhythm background, ledger lines, the
 * glyph with its notations, the dots and the note label. Along the way it records public anchor
 * points for beams, slurs, ties and tuplets. The Annotate methods and the async animations only
 * change fields, and the next draw turns those into colors, offsets and overlays. DrawOverlay
 * reuses the DrawInfo and widths kept from the latest InternalDraw, and ClearAnnotation returns
 * all feedback state to its idle values.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MusicXml.Lib.Domain;
using Welrito.Common;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Common;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Entry
{
    public class CanvasNote : CanvasEntry
    {
        /// <summary>
        /// SVG file names passed to DrawFeedbackLegendCircles as the intonation and rhythm legend
        /// icons. The up and down arrows mark intonation direction, and the left and right arrows
        /// mark early or late rhythm.
        /// </summary>
        private const string FeedbackArrowUpFilename = "FeedbackArrowUp.svg";

        private const string FeedbackArrowDownFilename = "FeedbackArrowDown.svg";

        private const string FeedbackArrowLeftFilename = "FeedbackArrowLeft.svg";

        private const string FeedbackArrowRightFilename = "FeedbackArrowRight.svg";

        /// <summary>
        /// Despite its name, this constant is only used as the extra vertical shift for the piano
        /// dynamics (P, Pp, Mp, Ppp), in unscaled units.
        /// </summary>
        private const float MAX_ANIMATION_ACCIDENTAL_RELATIVE_Y = -7.5f;
        /// <summary>
        /// Starting articulation offset, in unscaled units, when there is more than one
        /// articulation and the first is placed below. It is subtracted from formsRelativeY, so a
        /// negative value puts the symbol under the note.
        /// </summary>
        private const float ARTICULATIONS_BELOW_FORMS_Y = -37.5f;
        /// <summary>
        /// Fraction of the note width used as the x offset for articulations that have no DefaultX
        /// and are not staccato. For a 20 px wide glyph this gives 1 px.
        /// </summary>
        private const float ARTICULATION_RELATIVE_X_OFFSET = 0.05f;

        private readonly string _noteLabel;
        private readonly int _halftonesToA;
        /// <summary>
        /// Unscaled y of the staff's top line relative to this note, derived in the constructor
        /// from the halftone distance.
        /// </summary>
        private readonly float _yOffset;
        private readonly Stem _stem;
        private readonly IDictionary<int, BeamValue> _beams;
        private readonly Accidental? _accidental;
        private readonly Dynamics _dynamics;
        /// <summary>
        /// Vertical shake offset, in unscaled units, written by AnimateFailureAsync and added to
        /// posY on every draw. It is 0 when idle.
        /// </summary>
        private float _failureAnimationOffset;

        private CancellationTokenSource _failureAnimationCancellationTokenSource;
        /// <summary>
        /// DrawInfo from the most recent InternalDraw. DrawOverlay has no DrawInfo parameter and
        /// depends on this field.
        /// </summary>
        private DrawInfo _drawInfo;
        /// <summary>
        /// Note-picker bar width after scaling. It is 0 when duration-based note width is off, and
        /// it also becomes AbsoluteEntryWidth when that mode is on.
        /// </summary>
        private float _notePickerFormsWidth;
        private CancellationTokenSource _animateFadoutCancellationTokenSource;
        /// <summary>
        /// Alpha override for the progress bar colors while a fade-out runs. Null means the colors
        /// keep their own alpha.
        /// </summary>
        private byte? _fadeoutAlpha;
        /// <summary>
        /// Pulse factor written by the note-picker animation and multiplied into the spotlight blur
        /// radius. 0 means no blur margin.
        /// </summary>
        private float _notePickerPulse;
        private bool _showNotePicker;
        private CancellationTokenSource _notePickerPulseCancellationTokenSource;
        private CancellationTokenSource _successAnimationCancellationTokenSource;
        private bool _showNotePickerFeedbackTooHigh;
        private bool _showNotePickerFeedbackTooLow;
        private float _notePickerBarFormsHeight;
        /// <summary>
        /// Position of the success shine along the progress bar. Null means no shine is drawn.
        /// </summary>
        private float? _successAnimationProgress;
        /// <summary>
        /// Intonation direction: -1 after a too-high annotation, +1 after a too-low one, and 0 for
        /// none. InternalDraw multiplies it by 7 scaled units to move the colored note head up or
        /// down.
        /// </summary>
        private int _showExpertConsequences;
        /// <summary>
        /// Set by every rhythm annotation, not just the correct one. InternalDraw uses it as the
        /// switch for drawing a rhythm background at all, and the four early and late flags choose
        /// that background's color and edge lines.
        /// </summary>
        private bool _rhythmAnnotationCorrect;
        private bool _rhythmAnnotationEarlySlight;
        private bool _rhythmAnnotationEarlySevere;
        private bool _rhythmAnnotationLateSlight;
        private bool _rhythmAnnotationLateSevere;

        public CanvasNote(float musicXmlXPosition,
                          CanvasEntryLength length,
                          int numberOfDots,
                          int halftonesToA,
                          Stem stem,
                          IDictionary<int, BeamValue> beams,
                          Accidental? accidental,
                          Notations notations,
                          TimeModifications timeModifications,
                          Dynamics dynamics,
                          int musicXmlDuration,
                          string noteLabel,
                          RegularCanvasMeasure measure)
         : base(musicXmlXPosition,
                length,
                numberOfDots,
                notations,
                timeModifications,
                musicXmlDuration,
                measure)
        {
            _noteLabel = noteLabel;
            _halftonesToA = halftonesToA;
            // Counts the top line as 5 half-lines above A, shifted by the halftone distance.
            // HalftonesToA = 0 gives -5 half-lines, and HalftonesToA = 3 gives -2 half-lines.
            _yOffset = (-5f + HalftonesToA) * CanvasScoreLine.FormsHalflineHeight;
            _stem = stem;
            _beams = beams;
            _accidental = accidental;
            _dynamics = dynamics;
            // Any note above A (positive distance) gets an upside-down stem, and this choice is
            // fixed for the object's lifetime. It feeds the glyph choice in
            // CharMapper.MapNoteToChar and the dot offset in FindNoteBallOffsetY.
            StemUpsideDown = HalftonesToA > 0;
        }

        private int HalftonesToA => _halftonesToA;

        private float FormsTopLinePosition => _yOffset;

        public Stem Stem => _stem;

        public IDictionary<int, BeamValue> Beams => _beams;

        private Accidental? Accidental => _accidental;

        private Dynamics Dynamics => _dynamics;

        public bool StemUpsideDown { get; }

        public SKPoint BeamAnchor { get; private set; }

        public SKPoint TopOfNoteAnchor { get; private set; }

        public SKPoint BottomOfNoteAnchor { get; private set; }

        /// <summary>
        /// Eight slots indexed by the MusicXML slur number minus one. A slur number outside 1 to 8
        /// throws on assignment in DrawNoteSymbols, and so does a slur without a number.
        /// </summary>
        public SKPoint[] AboveSlurAnchors { get; } = new SKPoint[8];

        public SKPoint[] BelowSlurAnchors { get; } = new SKPoint[8];

        public SKPoint AboveTieAnchor { get; private set; }

        public SKPoint BelowTieAnchor { get; private set; }

        /// <summary>
        /// Like the slur anchors, these are indexed by tuplet number minus one and hold eight
        /// entries.
        /// </summary>
        public SKPoint[] AboveTupletAnchors { get; } = new SKPoint[8];

        public SKPoint[] BelowTupletAnchors { get; } = new SKPoint[8];

        /// <summary>
        /// Fraction (0 to 1) of the note-picker bar to fill. When both progress values are set, Red
        /// wins, both for the width and for the gradient colors.
        /// </summary>
        public float? RedNotePickerProgress { get; set; }

        public float? GreenNotePickerProgress { get; set; }

        /// <summary>
        /// Orange background applies only in expert mode. Outside it, slight early or late results
        /// fall through to the green background.
        /// </summary>
        private bool DrawOrangeRhythmBackground => Container.ExpertModeActive
                                                   && (_rhythmAnnotationEarlySlight || _rhythmAnnotationLateSlight);

        /// <summary>
        /// Severe timing errors show red whether or not expert mode is active.
        /// </summary>
        private bool DrawRedRhythmBackground => _rhythmAnnotationEarlySevere || _rhythmAnnotationLateSevere;

        private bool DrawEarlySlight => Container.ExpertModeActive && _rhythmAnnotationEarlySlight;

        private bool DrawLateSlight => Container.ExpertModeActive && _rhythmAnnotationLateSlight;

        /// <summary>
        ///     Animates the fade out. Multiple call will override any existing animation.
        /// </summary>
        /// <returns>The fade out.</returns>
        /// <param name="fadeoutDuration">Fadeout duration.</param>
        /// <param name="cancellationToken">Cancels the fade out.</param>
        public async Task AnimateFadeoutAsync(TimeSpan fadeoutDuration, CancellationToken cancellationToken)
        {
            // Cancels any fade-out still running, so only the newest call drives _fadeoutAlpha.
            _animateFadoutCancellationTokenSource.QuietCancelAndDispose();
            var animationCancellationTokenSource = new CancellationTokenSource();
            _animateFadoutCancellationTokenSource = animationCancellationTokenSource;

            // Links the caller's token to the private source. Canceling either one stops the
            // animation, but only the caller's token triggers the reset below.
            var registration = cancellationToken.Register(() => animationCancellationTokenSource.Cancel());

            var animation = new BackgroundAnimationF(
                f =>
                {
                    // Maps progress 0 to 1 linearly onto alpha 255 to 0. For example, f = 0.5
                    // gives 127.5, which the byte cast truncates to 127.
                    _fadeoutAlpha = (byte)(255f - f * 255f);
                },
                0f,
                1f,
                null,
                16,
                (int)fadeoutDuration.TotalMilliseconds,
                null,
                null);

            try
            {
                // Cancellation, whether from the caller or a newer fade-out, ends the await
                // quietly. The registration is disposed in every case, so the caller's token does
                // not keep the lambda alive.
                await animation.AnimateAsync(animationCancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                registration.Dispose();
            }

            // Only external cancellation restores full opacity. If a newer call took over, the
            // alpha is left for that animation to set, and a fade-out that completes keeps alpha
            // at 0.
            if (cancellationToken.IsCancellationRequested)
            {
                ResetFadeout();
            }
        }

        public void ResetFadeout()
        {
            _fadeoutAlpha = null;
        }

        public async Task AnimateSuccessAsync()
        {
            // A new success animation replaces a running one instead of overlapping it.
            _successAnimationCancellationTokenSource.QuietCancelAndDispose();
            _successAnimationCancellationTokenSource = new CancellationTokenSource();

            // The fourth argument maps 0 to 1 onto 0 to 1.1. The last lambda sets the progress
            // back to null, which InternalDraw reads as no shine.
            var animation = new BackgroundAnimationF(
                f =>
                {
                    _successAnimationProgress = f;
                },
                0f,
                1f,
                f => f * 1.1f,
                16,
                1000,
                null,
                () => _successAnimationProgress = null);

            try
            {
                await animation.AnimateAsync(_successAnimationCancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        public async Task AnimateFailureAsync()
        {
            // Restarts the shake from the beginning if a failure animation is already running.
            _failureAnimationCancellationTokenSource.QuietCancelAndDispose();
            _failureAnimationCancellationTokenSource = new CancellationTokenSource();

            // The shaping function is a damped cosine: 1 at f = 0, about -0.78 at f = 0.25, and
            // shrinking by e^-f with two full swings per unit of f. The final lambda puts the
            // offset back to 0 so the note settles on its line.
            var animation = new BackgroundAnimationF(
                f =>
                {
                    _failureAnimationOffset = f;
                },
                0f,
                5f,
                f => 1f * MathF.Pow(MathF.E, -1f * f) * MathF.Cos(4f * MathF.PI * f),
                16,
                1000,
                null,
                () => _failureAnimationOffset = 0f);

            try
            {
                await animation.AnimateAsync(_failureAnimationCancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        public Task ShowNotePickerSpotlightAsync()
        {
            _showNotePicker = true;

            // The returned task runs the pulse animation and finishes when that animation ends or
            // is canceled.
            return UpdateNotePickerAsync();
        }

        public Task HideNotePickerSpotlightAsync()
        {
            _showNotePicker = false;

            // UpdateNotePickerAsync cancels the running pulse before it sees that the spotlight is
            // hidden, so hiding stops the pulse.
            return UpdateNotePickerAsync();
        }

        public void ShowNotePickerFailureLabelTooHigh()
        {
            // Clears both flags first so that only one of the too-high and too-low labels is ever
            // set.
            HideNotePickerFailureLabel();

            _showNotePickerFeedbackTooHigh = true;
        }

        public void ShowNotePickerFailureLabelTooLow()
        {
            HideNotePickerFailureLabel();

            _showNotePickerFeedbackTooLow = true;
        }

        public void HideNotePickerFailureLabel()
        {
            _showNotePickerFeedbackTooHigh = false;
            _showNotePickerFeedbackTooLow = false;
        }

        /// <summary>
        /// Draws the note-picker spotlight and the too-high or too-low label on top of the score.
        /// It uses _drawInfo, _notePickerFormsWidth, _notePickerBarFormsHeight and RelativeY as
        /// left by the last InternalDraw, so it must be called after that draw.
        /// </summary>
        public void DrawOverlay()
        {
            var localizedTexts = Container.SKResources.Texts;

            if (_showNotePicker)
            {
                // Save and the Restore below limit the difference clip to the dark backdrop, so
                // the hint text and message label are not clipped.
                _drawInfo.Canvas.Save();

                var horizontalBackgroundPadding = _drawInfo.ScalingInfo.ScaleWithoutAdaption(7);
                // Vertical padding is 40 scaled units plus the horizontal padding, so the cutout
                // reaches well above and below the bar.
                var verticalBackgroundPadding = _drawInfo.ScalingInfo.ScaleWithoutAdaption(40) + horizontalBackgroundPadding;

                // The blur margin grows with the pulse. With the pulse at 0 the cutout is just the
                // padded bar, and with the pulse at 2 it gains 12 scaled units on each side.
                var backgroundBlurRadius = _drawInfo.ScalingInfo.ScaleWithoutAdaption(6) * _notePickerPulse;

                var backgroundPosition = _drawInfo.Translate(
                    -horizontalBackgroundPadding - backgroundBlurRadius,
                    -verticalBackgroundPadding / 2f - backgroundBlurRadius);
                var backgroundWidth = _notePickerFormsWidth + horizontalBackgroundPadding + backgroundBlurRadius * 2f;
                // Spotlight height is four bar heights plus padding. The text placement below
                // reuses this value.
                var spotlightHeight = _notePickerBarFormsHeight * 4f + verticalBackgroundPadding;
                var backgroundHeight = spotlightHeight + backgroundBlurRadius * 2f;
                var backgroundRoundRect = new SKPath();
                backgroundRoundRect.AddRoundRect(
                    SKRect.Create(backgroundPosition, new SKSize(backgroundWidth, backgroundHeight)),
                    _notePickerBarFormsHeight / 2f,
                    _notePickerBarFormsHeight / 2f,
                    SKPathDirection.Clockwise);

                // A Difference clip excludes the rounded rectangle, so the full-viewport fill
                // below darkens everything except the area around this note.
                _drawInfo.Canvas.ClipPath(backgroundRoundRect, SKClipOperation.Difference, SKConstants.UseAntialiasing);

                // NotePickerSpotlightBackground
                _drawInfo.Canvas.DrawRect(
                    0,
                    0,
                    Container._canvasViewPortWidth,
                    Container._canvasViewPortHeight,
                    StyleCache.GetStyle(
                        StyleCacheKey.NotePickerSpotlightBackground,
                        _drawInfo,
                        () => new SKPaint
                        {
                            IsAntialias = SKConstants.UseAntialiasing,
                            IsStroke = false,
                            Color = SKColors.Black.WithAlpha(153),
                        }));

                _drawInfo.Canvas.Restore();

                // NotePickerSpotlightText
                var notePickerNoteHint = localizedTexts.GetNotePickerNoteHint(_noteLabel);
                var notePickerSpotlightTextPaint = StyleCache.GetStyle(
                    StyleCacheKey.NotePickerSpotlightText,
                    _drawInfo,
                    () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Color = Container.SKResources.SKColors.White,
                        Typeface = Container.SKResources.SKFontReader.GetLatoBlack(),
                        TextSize = _drawInfo.ScalingInfo.ScaleWithoutAdaption(30),
                    });
                var noteHintTextWidth = notePickerSpotlightTextPaint.MeasureText(notePickerNoteHint);
                var noteY = _drawInfo.TranslateY(RelativeY);
                var noteHintTextX = (Container._canvasViewPortWidth / 2f) - (noteHintTextWidth / 2f);
                float noteHintTextY;

                // The hint goes above the note when the note sits in the lower half of the
                // viewport, and below the spotlight otherwise. This keeps the hint on the screen
                // side with more room.
                if (noteY > Container._canvasViewPortHeight / 2f)
                {
                    noteHintTextY = noteY - _drawInfo.ScalingInfo.ScaleWithoutAdaption(147);
                }
                else
                {
                    noteHintTextY = noteY + spotlightHeight - _drawInfo.ScalingInfo.ScaleWithoutAdaption(15);
                }

                _drawInfo.Canvas.DrawText(
                    notePickerNoteHint,
                    new SKPoint(noteHintTextX, noteHintTextY),
                    notePickerSpotlightTextPaint);
            }

            // Message
            string message;
            // Too-high is checked first. The Show methods clear the other flag, so at most one of
            // the two is normally set.
            if (_showNotePickerFeedbackTooHigh)
            {
                message = localizedTexts.NotePickerTooHighLabel;
            }
            else if (_showNotePickerFeedbackTooLow)
            {
                message = localizedTexts.NotePickerTooLowLabel;
            }
            else
            {
                // Without a pending message there is nothing more to draw. The spotlight, if any,
                // has already been drawn.
                return;
            }

            var messageTextPaint = StyleCache.GetStyle(
                StyleCacheKey.NotePickerMessage,
                _drawInfo,
                () => new SKPaint
                {
                    Color = Container.SKResources.SKColors.White,
                    Typeface = Container.SKResources.SKFontReader.GetLatoRegular(),
                    TextSize = _drawInfo.ScalingInfo.ScaleWithoutAdaption(15),
                });
            var messageTextWidth = messageTextPaint.MeasureText(message);
            // Centers the message on the note-picker bar. When the bar width is 0, the message is
            // centered on the note's left edge.
            var messageTextX = _drawInfo.TranslateX(_notePickerFormsWidth / 2f - messageTextWidth / 2f);
            float messageTextY;

            // The too-high message sits above the note (50 scaled units up, less one bar height)
            // and the too-low message sits 50 scaled units below it. The message appears on the
            // side the pitch should move away from.
            if (_showNotePickerFeedbackTooHigh)
            {
                messageTextY = _drawInfo.TranslateY(RelativeY + _notePickerBarFormsHeight
                                                    - _drawInfo.ScalingInfo.ScaleWithoutAdaption(50));
            }
            else
            {
                messageTextY = _drawInfo.TranslateY(RelativeY + _drawInfo.ScalingInfo.ScaleWithoutAdaption(50));
            }

            var labelHeight = _drawInfo.ScalingInfo.ScaleWithoutAdaption(20);
            var labelRadius = _drawInfo.ScalingInfo.ScaleWithoutAdaption(5);
            var labelPadding = _drawInfo.ScalingInfo.ScaleWithoutAdaption(10);
            // The label box is padded 10 units on each side and lifted so the text baseline falls
            // 4 units above the box bottom.
            var labelRect = SKRect.Create(
                messageTextX - labelPadding,
                messageTextY - labelHeight + _drawInfo.ScalingInfo.ScaleWithoutAdaption(4),
                messageTextWidth + labelPadding * 2f,
                labelHeight);

            // A new paint with a vertical gradient is built on each call instead of coming from
            // StyleCache.
            _drawInfo.Canvas.DrawRoundRect(
                labelRect,
                labelRadius,
                labelRadius,
                new SKPaint
                {
                    IsAntialias = SKConstants.UseAntialiasing,
                    Shader = SKShader.CreateLinearGradient(
                        new SKPoint(labelRect.Left, labelRect.Top),
                        new SKPoint(labelRect.Left, labelRect.Bottom),
                        new[] { SKColor.Parse("#ED4652"), SKColor.Parse("#CC0110") },
                        SKShaderTileMode.Repeat),
                    IsStroke = false,
                });

            _drawInfo.Canvas.DrawText(
                message,
                messageTextX,
                messageTextY,
                messageTextPaint);
        }

        /// <summary>
        /// Measures and, unless MeasureSizeOnly is set, draws the note at the current DrawInfo
        /// origin, and returns its width as the entry dimension. The measuring pass still updates
        /// RelativeY, the anchors and the stored widths, because only the canvas calls are skipped.
        /// </summary>
        protected override Dimension InternalDraw(DrawInfo drawInfo)
        {
            // Kept so that DrawOverlay can draw later without receiving a DrawInfo.
            _drawInfo = drawInfo;
            var halflineHeight = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsHalflineHeight);

            // The legend circles are drawn before the note itself, so the note paints over them
            // where they overlap.
            DrawFeedback(drawInfo);

            var topLinePosition = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsTopLinePosition);
            var bravuraFontPaint = StyleCache.GetStyle(StyleCacheKey.Note, drawInfo, () => new SKPaint
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Typeface = Container.SKResources.SKFontReader.GetBravura(),
                Color = Container.SKResources.SKColors.Black,
                TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsEntryFontSize),
            });
            // Moves up one half-line per halftone step above A. For example, HalftonesToA = 2
            // gives FormsEntryYOffset minus 2 half-lines, a smaller y and so higher on the canvas.
            var formsRelativeY = FormsEntryYOffset + -1 * HalftonesToA * CanvasScoreLine.FormsHalflineHeight;
            RelativeY = drawInfo.ScalingInfo.ScaleWithoutAdaption(formsRelativeY);

            var posX = drawInfo.TranslateX(0);
            // The failure shake is added only to the drawing y, not to RelativeY, so anchors and
            // articulations placed from RelativeY do not shake.
            var posY = drawInfo.TranslateY(RelativeY) + drawInfo.ScalingInfo.ScaleWithoutAdaption(_failureAnimationOffset);

            if (Container.DurationBasedNoteWidthEnabled)
            {
                _notePickerFormsWidth = drawInfo.ScalingInfo.ScaleWithHorizontalAdaption(GetNotePickerFormsWidth());
            }
            else
            {
                _notePickerFormsWidth = 0;
            }

            // The bar is two half-lines tall, which is one staff space, and is centered on the
            // note's y.
            _notePickerBarFormsHeight = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsHalflineHeight * 2f);

            if (Container.NotePickerFeedbackEnabled && !drawInfo.MeasureSizeOnly)
            {
                // NotePickerProgressBackground
                drawInfo.Canvas.DrawRoundRect(
                    posX,
                    posY - _notePickerBarFormsHeight / 2f,
                    _notePickerFormsWidth,
                    _notePickerBarFormsHeight,
                    _notePickerBarFormsHeight / 2f,
                    _notePickerBarFormsHeight / 2f,
                    StyleCache.GetStyle(
                        StyleCacheKey.NotePickerBarGrey,
                        drawInfo,
                        () => new SKPaint
                        {
                            IsAntialias = SKConstants.UseAntialiasing,
                            Color = SKColor.Parse("#E6D1D1D1"),
                            IsStroke = false,
                        }));

                // Red progress takes precedence, and Green is used only when Red is null.
                var notePickerProgress = RedNotePickerProgress ?? GreenNotePickerProgress;

                if (notePickerProgress.HasValue)
                {
                    float emphasizeStartLeft = posX;
                    float emphasizeStartTop = posY - _notePickerBarFormsHeight / 2f;
                    // Fills a proportional part of the bar. For example, progress 0.25 on an 80 px
                    // bar gives a 20 px fill.
                    float emphasizeWidth = _notePickerFormsWidth * notePickerProgress.Value;
                    var emphasizeRect = SKRect.Create(
                        emphasizeStartLeft,
                        emphasizeStartTop,
                        emphasizeWidth,
                        _notePickerBarFormsHeight);
                    SKColor emphasizeStartColor;
                    SKColor emphasizeEndColor;

                    if (RedNotePickerProgress.HasValue)
                    {
                        emphasizeStartColor = SKColor.Parse("#ED4652");
                        emphasizeEndColor = SKColor.Parse("#CC0110");
                    }
                    else
                    {
                        emphasizeStartColor = SKColor.Parse("#63ED8E");
                        emphasizeEndColor = SKColor.Parse("#11C147");
                    }

                    // The fade-out affects only the colored fill. The grey background bar keeps
                    // its own alpha.
                    if (_fadeoutAlpha.HasValue)
                    {
                        emphasizeStartColor = emphasizeStartColor.WithAlpha(_fadeoutAlpha.Value);
                        emphasizeEndColor = emphasizeEndColor.WithAlpha(_fadeoutAlpha.Value);
                    }

                    var path = new SKPath();
                    path.AddRoundRect(
                        new SKRoundRect(
                            emphasizeRect,
                            _notePickerBarFormsHeight / 2f,
                            _notePickerBarFormsHeight / 2f),
                        SKPathDirection.Clockwise);

                    drawInfo.Canvas.DrawPath(
                        path,
                        new SKPaint
                        {
                            IsAntialias = SKConstants.UseAntialiasing,
                            Shader = SKShader.CreateLinearGradient(
                                new SKPoint(emphasizeRect.Left, emphasizeRect.Top),
                                new SKPoint(emphasizeRect.Left, emphasizeRect.Bottom),
                                new[]
                                {
                                    emphasizeStartColor,
                                    emphasizeEndColor,
                                },
                                SKShaderTileMode.Repeat),
                            IsStroke = false,
                        });

                    // The shine is clipped to the filled path, so it never shows outside the
                    // colored part of the bar.
                    if (_successAnimationProgress.HasValue)
                    {
                        drawInfo.Canvas.Save();

                        drawInfo.Canvas.ClipPath(
                            path,
                            SKClipOperation.Intersect,
                            SKConstants.UseAntialiasing);

                        var spotlightSize = _notePickerBarFormsHeight * 4f;
                        // A square of four bar heights whose center moves from the start to the
                        // end of the fill as progress goes from 0 to 1. With the 1.1 overshoot it
                        // passes slightly beyond the end.
                        var spotlightRect = SKRect.Create(
                            emphasizeStartLeft - spotlightSize / 2f + emphasizeWidth * _successAnimationProgress.Value,
                            emphasizeStartTop - spotlightSize / 2f + _notePickerBarFormsHeight / 2f,
                            spotlightSize,
                            spotlightSize);

                        drawInfo.Canvas.DrawRect(
                            spotlightRect,
                            new SKPaint
                            {
                                IsAntialias = SKConstants.UseAntialiasing,
                                Color = SKColors.White,
                                Shader = SKShader.CreateLinearGradient(
                                    new SKPoint(spotlightRect.Right, spotlightRect.Top),
                                    new SKPoint(spotlightRect.Left, spotlightRect.Bottom),
                                    new[]
                                    {
                                        SKColors.Transparent,
                                        SKColors.Transparent,
                                        SKColors.White.WithAlpha((byte)128),
                                        SKColors.Transparent,
                                        SKColors.Transparent,
                                    },
                                    new[]
                                    {
                                        0f,
                                        0.35f,
                                        0.5f,
                                        0.65f,
                                        1f,
                                    },
                                    SKShaderTileMode.Repeat),
                            });

                        drawInfo.Canvas.Restore();
                    }
                }
            }

            if (Accidental.HasValue)
            {
                var accidentalStr = CharMapper.MapAccidentalToChar(Accidental.Value).ToString();

                if (!drawInfo.MeasureSizeOnly)
                {
                    // The accidental is placed to the left of the note's origin, at its own
                    // measured width plus 2 units of gap.
                    var accidentalTextX = -MeasurementUtil.AdaptiveMeasureText(bravuraFontPaint, accidentalStr, drawInfo.ScalingInfo)
                                          - drawInfo.ScalingInfo.ScaleWithHorizontalAdaption(2);

                    drawInfo.Canvas.DrawText(
                        accidentalStr,
                        drawInfo.TranslateX(accidentalTextX),
                        posY,
                        bravuraFontPaint);
                }
            }

            var noteLengthStr = CharMapper.MapNoteToChar(Length, StemUpsideDown).ToString();
            var noteHeadStr = CharMapper.MapNoteToNoteHeadChar(Length).ToString();
            // Unbeamed notes use the full glyph with stem and flag. Beamed notes use only the
            // head, and DrawNoteSymbols draws their stem as a line to BeamAnchor.
            var noteStr = Beams.Count == 0 ? noteLengthStr : noteHeadStr;
            var width = bravuraFontPaint.MeasureText(noteStr);

            // This flag is set by every rhythm annotation, so any rhythm result draws the
            // background. It is drawn before ledger lines and glyph so they stay on top.
            if (_rhythmAnnotationCorrect)
            {
                DrawRhythmBackground(drawInfo, width);
            }

            var ledgerLinesAbove = false;
            int numberOfLedgerLines;

            if (HalftonesToA > 6)
            {
                ledgerLinesAbove = true;
                // Integer division rounds down. HalftonesToA = 7 or 8 gives 1 line and 9 gives 2
                // lines. The values 5 and 6 need none and fall to the else branch.
                numberOfLedgerLines = (HalftonesToA - 5) / 2;
            }
            else if (HalftonesToA < -4)
            {
                // C# division truncates toward zero. -5 gives 0/-2+1 = 1, -6 gives -1/-2+1 = 1,
                // and -7 gives -2/-2+1 = 2 lines.
                numberOfLedgerLines = (HalftonesToA + 5) / -2 + 1;
            }
            else
            {
                numberOfLedgerLines = 0;
            }

            if (!drawInfo.MeasureSizeOnly && numberOfLedgerLines != 0)
            {
                var noteHeadWidth = bravuraFontPaint.MeasureText(noteHeadStr);
                // Each ledger line sticks out by 20 % of the note-head width on both sides.
                var ledgerLineOverhang = 0.2f * noteHeadWidth;
                var ledgerLineWidth = noteHeadWidth + 2f * ledgerLineOverhang;
                var ledgerLineX = drawInfo.TranslateX(-ledgerLineOverhang);
                var ledgerLineBaseY = drawInfo.ScalingInfo.ScaleWithoutAdaption(0f);

                if (!ledgerLinesAbove)
                {
                    // Lines below the staff start from the bottom line, which is 8 half-lines
                    // under the top line.
                    ledgerLineBaseY += halflineHeight * 8f;
                }

                var linePaint = StyleCache.GetStyle(
                    StyleCacheKey.Line,
                    drawInfo,
                    () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Color = Container.SKResources.SKColors.Black,
                        StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsLineThickness),
                    });

                for (int lineNumber = 0; lineNumber < numberOfLedgerLines; ++lineNumber)
                {
                    // Each ledger line is one staff space (2 half-lines) further out than the
                    // previous one. Above the staff the first one is at -2 half-lines, and below
                    // it is at 8 + 2 = 10 half-lines.
                    var ledgerLineY = drawInfo.TranslateY(
                        ledgerLineBaseY + (lineNumber + 1) * halflineHeight * (ledgerLinesAbove ? -1 : 1) * 2f);

                    drawInfo.Canvas.DrawLine(
                        ledgerLineX,
                        ledgerLineY,
                        ledgerLineX + ledgerLineWidth,
                        ledgerLineY,
                        linePaint);
                }
            }

            // With an annotation color, the note head is drawn a second time in a gradient paint
            // cloned from the note paint. A color other than red, darker green or orange leaves
            // the clone unchanged.
            if (AnnotationColor.HasValue)
            {
                var annotationPaint = bravuraFontPaint.Clone();
                var annotationColor = AnnotationColor;
                var intonationDirection = _showExpertConsequences;

                // Outside expert mode, intonation direction is hidden: the head turns darker green
                // and is not shifted.
                if (!Container.ExpertModeActive && _showExpertConsequences != 0)
                {
                    annotationColor = Container.SKResources.SKColors.DarkerGreen;
                    intonationDirection = 0;
                }

                if (annotationColor.Value == Container.SKResources.SKColors.Red)
                {
                    annotationPaint.Shader = GetDynamicHorizontalGradientShader(
                        posX,
                        posY + intonationDirection * drawInfo.ScalingInfo.ScaleWithoutAdaption(7),
                        Container.SKResources.SKColors.LightRedGradient,
                        Container.SKResources.SKColors.Red,
                        drawInfo);
                }

                if (annotationColor.Value == Container.SKResources.SKColors.DarkerGreen)
                {
                    annotationPaint.Shader = GetDynamicHorizontalGradientShader(
                        posX,
                        posY,
                        Container.SKResources.SKColors.LightGreenGradient,
                        Container.SKResources.SKColors.DarkerGreen,
                        drawInfo);
                }

                if (annotationColor.Value == Container.SKResources.SKColors.Orange)
                {
                    annotationPaint.Shader = GetDynamicHorizontalGradientShader(
                        posX,
                        posY + intonationDirection * drawInfo.ScalingInfo.ScaleWithoutAdaption(7),
                        Container.SKResources.SKColors.LightOrangeGradient,
                        Container.SKResources.SKColors.Orange,
                        drawInfo);
                }

                // With a direction, the colored head is drawn 7 units toward the error (up for -1,
                // down for +1) and the black note is drawn over it. Without a direction, the
                // colored head is drawn last and covers the black head in place.
                if (intonationDirection != 0)
                {
                    if (!drawInfo.MeasureSizeOnly)
                    {
                        drawInfo.Canvas.DrawText(
                            noteHeadStr,
                            posX,
                            posY + intonationDirection * drawInfo.ScalingInfo.ScaleWithoutAdaption(7),
                            annotationPaint);
                    }

                    DrawNoteSymbols();
                }
                else
                {
                    DrawNoteSymbols();

                    if (!drawInfo.MeasureSizeOnly)
                    {
                        drawInfo.Canvas.DrawText(noteHeadStr, posX, posY, annotationPaint);
                    }
                }
            }
            else
            {
                DrawNoteSymbols();
            }

            if (NumberOfDots > 0)
            {
                // Dots start 6.5 units after the glyph. Their own width is added after drawing, so
                // the label and AbsoluteEntryWidth include them.
                width += drawInfo.ScalingInfo.ScaleWithoutAdaption(6.5f);
                var dotsStr = CharMapper.MapDotsToChar(NumberOfDots).ToString();

                // Only unbeamed glyphs get the extra offset. GetNotationSymbolVerticalOffset
                // returns -9 for stem-up eighths and shorter notes, which pulls the dots 9 units
                // left.
                if (Beams.Count == 0)
                {
                    width += drawInfo.ScalingInfo.ScaleWithoutAdaption(GetNotationSymbolVerticalOffset());
                }

                if (!drawInfo.MeasureSizeOnly)
                {
                    drawInfo.Canvas.DrawText(dotsStr, drawInfo.TranslateX(width), posY, bravuraFontPaint);
                }

                width += bravuraFontPaint.MeasureText(dotsStr);
            }

            if (Container.NotePickerFeedbackEnabled && !drawInfo.MeasureSizeOnly)
            {
                // The note label is placed 3 units to the right of the glyph and any dots.
                var noteLabelX = posX + width + drawInfo.ScalingInfo.ScaleWithoutAdaption(3);
                var noteLabelY = posY + _notePickerBarFormsHeight / 2f - drawInfo.ScalingInfo.ScaleWithoutAdaption(1.5f);

                drawInfo.Canvas.DrawText(
                    _noteLabel,
                    noteLabelX,
                    noteLabelY,
                    StyleCache.GetStyle(StyleCacheKey.NoteLabelTextStyle, drawInfo, () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        IsStroke = false,
                        Typeface = Container.SKResources.SKFontReader.GetLatoBlack(),
                        TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(17),
                        Color = Container.SKResources.SKColors.ColorMartinique,
                    }));
            }

            // In duration-based mode the entry takes the bar width, so the spacing follows note
            // duration instead of the glyph size.
            if (Container.DurationBasedNoteWidthEnabled)
            {
                AbsoluteEntryWidth = _notePickerFormsWidth;
            }
            else
            {
                AbsoluteEntryWidth = width;
            }

            return new Dimension(AbsoluteEntryWidth);

            // Draws the note glyph and its notations and sets all anchor properties. It is a local
            // function so it can share posX, posY, width, noteStr and topLinePosition, and
            // InternalDraw calls it before or after the colored head depending on the intonation
            // direction.
            void DrawNoteSymbols()
            {
                if (!drawInfo.MeasureSizeOnly)
                {
                    drawInfo.Canvas.DrawText(noteStr, posX, posY, bravuraFontPaint);
                }

                float stemOffsetY;
                // A stem without DefaultY gives no offset, as no stem does.
                if (!(Stem is null) && Stem.DefaultY.HasValue)
                {
                    // DefaultY is measured from the staff's top line in MusicXML units, so
                    // subtracting it from the top-line position gives the stem end relative to the
                    // note.
                    stemOffsetY = topLinePosition
                                  - drawInfo.ScalingInfo.ScaleMusicXmlValueWithoutHorizontalAdaption(Stem.DefaultY.Value);
                }
                else
                {
                    stemOffsetY = 0f;
                }

                float stemX;
                // A stem that exists and is not None sits at the glyph's right edge minus 1.25
                // units. Otherwise the anchor stays 1.25 units from the left edge.
                if (!(Stem is null) && Stem.Type != StemType.None)
                {
                    stemX = width - drawInfo.ScalingInfo.AdaptHorizontalScale(drawInfo.ScalingInfo.ScaleWithoutAdaption(1.25f));
                }
                else
                {
                    stemX = drawInfo.ScalingInfo.AdaptHorizontalScale(drawInfo.ScalingInfo.ScaleWithoutAdaption(1.25f));
                }

                BeamAnchor = new SKPoint(stemX, RelativeY + stemOffsetY);
                var slurTieOffsetX = drawInfo.ScalingInfo.AdaptHorizontalScale(drawInfo.ScalingInfo.ScaleWithoutAdaption(9));
                var slurTieOffsetY = drawInfo.ScalingInfo.ScaleWithoutAdaption(12);

                foreach (var slur in Notations.Slurs)
                {
                    // Above anchors go 12 units over whichever is higher, the note head or the
                    // stem end, and 9 units right of the stem. Below anchors mirror this under the
                    // lower of the two.
                    AboveSlurAnchors[slur.Number.Value - 1] = new SKPoint(
                        stemX + slurTieOffsetX,
                        MathF.Min(RelativeY, BeamAnchor.Y) - slurTieOffsetY);

                    BelowSlurAnchors[slur.Number.Value - 1] = new SKPoint(
                        stemX - slurTieOffsetX,
                        MathF.Max(RelativeY, BeamAnchor.Y) + slurTieOffsetY);
                }

                // Ties share one anchor pair regardless of how many ties the note has.
                if (Notations.Ties.Count > 0)
                {
                    AboveTieAnchor = new SKPoint(stemX + slurTieOffsetX, MathF.Min(RelativeY, BeamAnchor.Y) - slurTieOffsetY);
                    BelowTieAnchor = new SKPoint(stemX - slurTieOffsetX, MathF.Max(RelativeY, BeamAnchor.Y) + slurTieOffsetY);
                }

                var tupletOffsetY = drawInfo.ScalingInfo.ScaleWithoutAdaption(24);

                foreach (var tuplet in Notations.Tuplets)
                {
                    // Tuplet anchors sit at the glyph's right edge and at least 24 units clear of
                    // the note head. They move farther out if the stem end already lies beyond
                    // that.
                    AboveTupletAnchors[tuplet.Number - 1] = new SKPoint(
                        width,
                        MathF.Min(RelativeY - tupletOffsetY, BeamAnchor.Y));

                    BelowTupletAnchors[tuplet.Number - 1] = new SKPoint(
                        width,
                        MathF.Max(RelativeY + tupletOffsetY, BeamAnchor.Y));
                }

                TopOfNoteAnchor = new SKPoint(stemX + slurTieOffsetX, MathF.Min(RelativeY, BeamAnchor.Y) - slurTieOffsetY);
                BottomOfNoteAnchor = new SKPoint(stemX - slurTieOffsetX, MathF.Max(RelativeY, BeamAnchor.Y) + slurTieOffsetY);
                // The ball anchor is 8 units above the note's y.
                RelativeBallYAnchor = RelativeY - drawInfo.ScalingInfo.ScaleWithoutAdaption(8);

                // Only beamed notes get a drawn stem, because unbeamed notes already include the
                // stem in their glyph.
                if (Beams.Count != 0)
                {
                    var stemPaint = StyleCache.GetStyle(StyleCacheKey.Stem, drawInfo, () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Color = Container.SKResources.SKColors.Black,
                        StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(1.75f),
                    });

                    if (!drawInfo.MeasureSizeOnly)
                    {
                        drawInfo.Canvas.DrawLine(
                            drawInfo.TranslateX(BeamAnchor.X),
                            posY,
                            drawInfo.TranslateX(BeamAnchor.X),
                            drawInfo.TranslateY(BeamAnchor.Y),
                            stemPaint);
                    }
                }

                float articulationFormsY = 23f;
                float articulationFormsStep = 8f;

                // Placement is checked only on the first articulation and only when there are at
                // least two. Otherwise the stacking starts 23 units above the note and moves 8
                // units closer each step.
                if (Notations.Articulations.Count > 1 && Notations.Articulations[0].Placement == Placement.Below)
                {
                    articulationFormsY = ARTICULATIONS_BELOW_FORMS_Y;
                    articulationFormsStep = -18f;
                }

                if (!(Dynamics is null) && Dynamics.Type != DynamicsType.None)
                {
                    // The lowest allowed dynamics baseline is 40 units under the staff's bottom
                    // line. The clamp below keeps dynamics from rising into the staff for high
                    // notes.
                    var dynamicsMinY = drawInfo.TranslateY(0f + halflineHeight * 8f) + drawInfo.ScalingInfo.ScaleWithoutAdaption(40);
                    var dynamicsX = posX + drawInfo.ScalingInfo.ScaleWithoutAdaption(-8);
                    var stemEndY = BeamAnchor.Y + drawInfo.ScalingInfo.ScaleWithoutAdaption(-10);
                    // MathF.Max picks the lower of note head and stem end on the canvas, because
                    // larger y is further down. The baseline is one half-line plus 40 units below
                    // that.
                    var dynamicsY = drawInfo.TranslateY(MathF.Max(RelativeY, stemEndY))
                                    + drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsHalflineHeight + 40f);

                    if (dynamicsY < dynamicsMinY)
                    {
                        dynamicsY = dynamicsMinY;
                    }

                    // Longer marks are moved left by 10 or 20 units. The piano marks are also
                    // raised by 7.5 units. F needs no change, and a type not listed here keeps the
                    // computed position.
                    switch (Dynamics.Type)
                    {
                        case DynamicsType.Ppp:
                            dynamicsX += 2f * drawInfo.ScalingInfo.ScaleWithoutAdaption(-10);
                            dynamicsY += drawInfo.ScalingInfo.ScaleWithoutAdaption(MAX_ANIMATION_ACCIDENTAL_RELATIVE_Y);
                            break;
                        case DynamicsType.Pp:
                        case DynamicsType.Mp:
                            dynamicsX += drawInfo.ScalingInfo.ScaleWithoutAdaption(-10);
                            dynamicsY += drawInfo.ScalingInfo.ScaleWithoutAdaption(MAX_ANIMATION_ACCIDENTAL_RELATIVE_Y);
                            break;
                        case DynamicsType.P:
                            dynamicsY += drawInfo.ScalingInfo.ScaleWithoutAdaption(MAX_ANIMATION_ACCIDENTAL_RELATIVE_Y);
                            break;
                        case DynamicsType.Mf:
                        case DynamicsType.Ff:
                            dynamicsX += drawInfo.ScalingInfo.ScaleWithoutAdaption(-10);
                            break;
                        case DynamicsType.F:
                            break;
                        case DynamicsType.Fff:
                            dynamicsX += 2f * drawInfo.ScalingInfo.ScaleWithoutAdaption(-10);
                            break;
                    }

                    var dynamicsStr = CharMapper.MapDynamicsToChar(Dynamics).ToString();

                    if (!drawInfo.MeasureSizeOnly)
                    {
                        drawInfo.Canvas.DrawText(dynamicsStr, dynamicsX, dynamicsY, bravuraFontPaint);
                    }
                }

                foreach (var articulation in Notations.Articulations)
                {
                    float articulationX;
                    if (articulation.DefaultX.HasValue)
                    {
                        articulationX = posX
                                        + drawInfo.ScalingInfo.ScaleMusicXmlValueWithHorizontalAdaption(articulation.DefaultX.Value)
                                        + drawInfo.ScalingInfo.ScaleWithoutAdaption(3);
                    }
                    else if (articulation.Type == ArticlulationType.Staccato)
                    {
                        articulationX = posX + width * 0.5f;
                    }
                    else
                    {
                        articulationX = posX + width * ARTICULATION_RELATIVE_X_OFFSET;
                    }

                    float articulationY;
                    if (articulation.DefaultY.HasValue)
                    {
                        // Staccatissimo gets 9 extra MusicXML units upward before conversion.
                        var articulationDefaultY = articulation.Type == ArticlulationType.Staccatissimo
                                                       ? articulation.DefaultY.Value + 9f
                                                       : articulation.DefaultY.Value;

                        articulationY = posY + topLinePosition
                                        - drawInfo.ScalingInfo.ScaleMusicXmlValueWithoutHorizontalAdaption(articulationDefaultY);
                    }
                    else
                    {
                        // Without DefaultY, the articulation is stacked from the note's own y. For
                        // placement below the step is -18, so with formsRelativeY = 10 the first
                        // symbol sits at 47.5, the second at 29.5 and the third at 11.5.
                        articulationY = drawInfo.TranslateY(drawInfo.ScalingInfo.ScaleWithoutAdaption(formsRelativeY - articulationFormsY));
                    }

                    var articulationStr = CharMapper.MapArticulationToChar(articulation).ToString();

                    if (!drawInfo.MeasureSizeOnly)
                    {
                        drawInfo.Canvas.DrawText(articulationStr, articulationX, articulationY, bravuraFontPaint);
                    }

                    // The step is applied after every articulation, including those placed by
                    // DefaultY, so the stacked ones keep their slot order.
                    articulationFormsY -= articulationFormsStep;
                }

                foreach (var technical in Notations.Technicals)
                {
                    // Technicals need both MusicXML default coordinates; otherwise they are not
                    // drawn.
                    if (!technical.DefaultX.HasValue || !technical.DefaultY.HasValue)
                    {
                        continue;
                    }

                    // Finger numbers above 1 are moved 2 units to the left.
                    var technicalX = posX
                                     + drawInfo.ScalingInfo.ScaleMusicXmlValueWithHorizontalAdaption(technical.DefaultX.Value)
                                     + drawInfo.ScalingInfo.ScaleWithoutAdaption(technical.FingerNumber > 1 ? -2f : 0f);
                    var technicalY = posY + topLinePosition
                                     - drawInfo.ScalingInfo.ScaleMusicXmlValueWithoutHorizontalAdaption(technical.DefaultY.Value);
                    var technicalStr = CharMapper.MapTechnicalToChar(technical).ToString();

                    if (!drawInfo.MeasureSizeOnly)
                    {
                        drawInfo.Canvas.DrawText(technicalStr, technicalX, technicalY, bravuraFontPaint);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a paint shader that repeats a two-color gradient every 10 scaled units along the
        /// diagonal from (posX, posY). Moving posY with the intonation offset keeps the pattern
        /// aligned with the shifted head.
        /// </summary>
        private static SKShader GetDynamicHorizontalGradientShader(
            float posX,
            float posY,
            SKColor colorStartFirst,
            SKColor colorStartSecond,
            DrawInfo drawInfo)
        {
            var startPoint = new SKPoint(posX, posY);
            var lengthPoint = new SKPoint(posX + drawInfo.ScalingInfo.ScaleWithoutAdaption(10), posY + drawInfo.ScalingInfo.ScaleWithoutAdaption(10));

            return SKShader.CreateLinearGradient(
                startPoint,
                lengthPoint,
                new[] { colorStartFirst, colorStartSecond },
                new[] { 0.0f, 1.0f },
                SKShaderTileMode.Repeat);
        }

        /// <summary>
        /// Chooses the rhythm and intonation legend icons and colors and passes them to
        /// DrawFeedbackLegendCircles. It draws nothing unless the legend is enabled, shown, and the
        /// note is annotated.
        /// </summary>
        private void DrawFeedback(DrawInfo drawInfo)
        {
            if (!Container.FeedbackLegendEnabled || !Container.ShowFeedbackLegend || !IsAnnotated)
            {
                return;
            }

            SKColor rhythmColor;
            string rhythmSVGFilename;

            // Early is checked before late, so a note with both early-slight and late-severe shows
            // the red right arrow only if early-severe is off and the slight flag is not shown in
            // expert mode.
            if (_rhythmAnnotationEarlySevere && _rhythmAnnotationLateSevere)
            {
                rhythmColor = Container.SKResources.SKColors.Red;
                rhythmSVGFilename = LegendTimesFilename;
            }
            else if (_rhythmAnnotationEarlySevere)
            {
                rhythmColor = Container.SKResources.SKColors.Red;
                rhythmSVGFilename = FeedbackArrowLeftFilename;
            }
            else if (DrawEarlySlight)
            {
                rhythmColor = Container.SKResources.SKColors.Orange;
                rhythmSVGFilename = FeedbackArrowLeftFilename;
            }
            else if (_rhythmAnnotationLateSevere)
            {
                rhythmColor = Container.SKResources.SKColors.Red;
                rhythmSVGFilename = FeedbackArrowRightFilename;
            }
            else if (DrawLateSlight)
            {
                rhythmColor = Container.SKResources.SKColors.Orange;
                rhythmSVGFilename = FeedbackArrowRightFilename;
            }
            else
            {
                rhythmColor = Container.SKResources.SKColors.DarkerGreen;
                rhythmSVGFilename = LegendCheckFilename;
            }

            // An annotated note must have an intonation color, and a missing one ends the draw
            // with an exception.
            if (AnnotationColor == null)
            {
                throw new NullReferenceException("AnnotationColor must not be null if feedback is present");
            }

            var intonationColor = AnnotationColor.GetValueOrDefault();
            string intonationSVGFilename;

            if (IntonationTotallyFailed)
            {
                intonationSVGFilename = LegendTimesFilename;
            }
            else if (_showExpertConsequences == 0 || !Container.ExpertModeActive)
            {
                intonationSVGFilename = LegendCheckFilename;
            }
            else if (_showExpertConsequences >= 0)
            {
                intonationSVGFilename = FeedbackArrowDownFilename;
            }
            else
            {
                intonationSVGFilename = FeedbackArrowUpFilename;
            }

            if (_showExpertConsequences != 0 && !Container.ExpertModeActive)
            {
                intonationColor = Container.SKResources.SKColors.DarkerGreen;
            }

            DrawFeedbackLegendCircles(
                drawInfo,
                intonationSVGFilename,
                rhythmSVGFilename,
                intonationColor,
                rhythmColor);
        }

        /// <summary>
        /// Tints the note's column across the whole staff height and marks timing errors with
        /// vertical lines: early errors on the left edge and late ones on the right edge.
        /// </summary>
        private void DrawRhythmBackground(DrawInfo drawInfo, float width)
        {
            if (drawInfo.MeasureSizeOnly)
            {
                return;
            }

            var backgroundLeft = drawInfo.TranslateX(0f);
            var backgroundTop = drawInfo.TranslateY(0f);
            // Eight half-lines span the five-line staff from the top line to the bottom line.
            var backgroundHeight = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsHalflineHeight * 8f);
            var backgroundBottom = backgroundTop + backgroundHeight;
            var backgroundRight = backgroundLeft + width;

            // Red wins over orange, and orange is used only in expert mode. Everything else,
            // including slight errors outside expert mode, gets the green tint.
            if (DrawRedRhythmBackground)
            {
                drawInfo.Canvas.DrawRect(
                    new SKRect(backgroundLeft, backgroundTop, backgroundRight, backgroundBottom),
                    StyleCache.GetStyle(StyleCacheKey.RhythmRedBackground, drawInfo, () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Color = Container.SKResources.SKColors.RedLowOpacity,
                        Style = SKPaintStyle.Fill,
                    }));
            }
            else if (DrawOrangeRhythmBackground)
            {
                drawInfo.Canvas.DrawRect(
                    new SKRect(backgroundLeft, backgroundTop, backgroundRight, backgroundBottom),
                    StyleCache.GetStyle(StyleCacheKey.RhythmOrangeBackground, drawInfo, () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Color = Container.SKResources.SKColors.OrangeLowOpacity,
                        Style = SKPaintStyle.Fill,
                    }));
            }
            else
            {
                drawInfo.Canvas.DrawRect(
                    new SKRect(backgroundLeft, backgroundTop, backgroundRight, backgroundBottom),
                    StyleCache.GetStyle(StyleCacheKey.RhythmAnnotationCorrect, drawInfo, () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Color = Container.SKResources.SKColors.DarkerGreenLowOpacity,
                        Style = SKPaintStyle.Fill,
                    }));
            }

            var strokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(2f);
            var halfStrokeWidth = strokeWidth / 2f;
            var severePaint = StyleCache.GetStyle(StyleCacheKey.EarlyLateSevere, drawInfo, () => new SKPaint
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Color = Container.SKResources.SKColors.Red,
                StrokeWidth = strokeWidth,
            });
            var slightPaint = StyleCache.GetStyle(StyleCacheKey.EarlyLateSlight, drawInfo, () => new SKPaint
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Color = Container.SKResources.SKColors.Orange,
                StrokeWidth = strokeWidth,
            });

            if (_rhythmAnnotationEarlySevere)
            {
                // Lines are moved out by half their stroke width, so they sit just outside the
                // tinted area instead of covering its edge.
                var earlySevereX = backgroundLeft - halfStrokeWidth;
                drawInfo.Canvas.DrawLine(earlySevereX, backgroundTop, earlySevereX, backgroundBottom, severePaint);
            }

            // Slight and severe lines share the same position, so when both flags are set the
            // later orange line is drawn over the red one.
            if (DrawEarlySlight)
            {
                var earlySlightX = backgroundLeft - halfStrokeWidth;
                drawInfo.Canvas.DrawLine(earlySlightX, backgroundTop, earlySlightX, backgroundBottom, slightPaint);
            }

            if (_rhythmAnnotationLateSevere)
            {
                var lateSevereX = backgroundRight + halfStrokeWidth;
                drawInfo.Canvas.DrawLine(lateSevereX, backgroundTop, lateSevereX, backgroundBottom, severePaint);
            }

            if (DrawLateSlight)
            {
                var lateSlightX = backgroundRight + halfStrokeWidth;
                drawInfo.Canvas.DrawLine(lateSlightX, backgroundTop, lateSlightX, backgroundBottom, slightPaint);
            }
        }

        /// <summary>
        /// Horizontal dot adjustment in unscaled units: -9 when FindNoteBallOffsetY reports a
        /// stem-up flagged note, otherwise 0.
        /// </summary>
        private float GetNotationSymbolVerticalOffset()
        {
            if (FindNoteBallOffsetY())
            {
                return -9f;
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// True only for stem-up notes of eighth length or shorter. Upside-down stems and longer
        /// values return false.
        /// </summary>
        private bool FindNoteBallOffsetY()
        {
            if (StemUpsideDown)
            {
                return false;
            }

            switch (Length)
            {
                case CanvasEntryLength.SixtyFourth:
                case CanvasEntryLength.ThirtySecond:
                case CanvasEntryLength.Sixteenth:
                case CanvasEntryLength.Eighth:
                    return true;
                default:
                    return false;
            }
        }

        #region Annotations

        /// <summary>
        /// Resets every rhythm, intonation and note-picker flag and both progress values before the
        /// base class clears its own part. Fade-out, success, failure and pulse animations are left
        /// running.
        /// </summary>
        public override void ClearAnnotation()
        {
            _rhythmAnnotationCorrect = false;
            _rhythmAnnotationEarlySlight = false;
            _rhythmAnnotationEarlySevere = false;
            _rhythmAnnotationLateSlight = false;
            _rhythmAnnotationLateSevere = false;
            _showExpertConsequences = 0;
            _showNotePicker = false;
            _showNotePickerFeedbackTooHigh = false;
            _showNotePickerFeedbackTooLow = false;
            RedNotePickerProgress = null;
            GreenNotePickerProgress = null;
            base.ClearAnnotation();
        }

        public void AnnotateHighSevereWrongIntonation()
        {
            // -1 moves the colored head up and selects the up-arrow legend. The red color comes
            // from the same shared resources that InternalDraw compares against.
            _showExpertConsequences = -1;
            AnnotationColor = Container.SKResources.SKColors.Red;
        }

        public void AnnotateLowSevereWrongIntonation()
        {
            _showExpertConsequences = 1;
            AnnotationColor = Container.SKResources.SKColors.Red;
        }

        /// <summary>
        /// The direction is set before the base method applies the slight-failure state, so the two
        /// stay paired.
        /// </summary>
        public void AnnotateHighSlightWrongIntonation()
        {
            _showExpertConsequences = -1;
            AnnotateIntonationSlightlyFailed();
        }

        public void AnnotateLowSlightWrongIntonation()
        {
            _showExpertConsequences = 1;
            AnnotateIntonationSlightlyFailed();
        }

        public void AnnotateRhythmCorrect()
        {
            _rhythmAnnotationCorrect = true;
        }

        public void AnnotateRhythmFailed()
        {
            // Combines both severe flags. DrawFeedback then shows the times icon, and
            // DrawRhythmBackground draws red lines on both edges.
            _rhythmAnnotationCorrect = true;
            _rhythmAnnotationEarlySevere = true;
            _rhythmAnnotationLateSevere = true;
        }

        public void AnnotateRhythmLateSevere()
        {
            _rhythmAnnotationCorrect = true;
            _rhythmAnnotationLateSevere = true;
        }

        public void AnnotateRhythmLateSlight()
        {
            _rhythmAnnotationCorrect = true;
            _rhythmAnnotationLateSlight = true;
        }

        public void AnnotateRhythmEarlySevere()
        {
            _rhythmAnnotationCorrect = true;
            _rhythmAnnotationEarlySevere = true;
        }

        public void AnnotateRhythmEarlySlight()
        {
            _rhythmAnnotationCorrect = true;
            _rhythmAnnotationEarlySlight = true;
        }

        #endregion // Annotations

        #region Note picker

        /// <summary>
        /// Stops any running pulse, and starts a new one only while the spotlight is shown.
        /// Repeated Show calls therefore restart the pulse instead of stacking animations.
        /// </summary>
        private async Task UpdateNotePickerAsync()
        {
            _notePickerPulseCancellationTokenSource.QuietCancelAndDispose();

            if (!_showNotePicker)
            {
                return;
            }

            _notePickerPulseCancellationTokenSource = new CancellationTokenSource();

            // The shaping function is one full sine period per unit of progress. The stored pulse
            // is the animated value plus one, and the final lambda sets it to 0 so the spotlight
            // loses its blur margin.
            var animation = new BackgroundAnimationF(
                f =>
                {
                    _notePickerPulse = f + 1f;
                },
                0f,
                1f,
                f => MathF.Sin(f * 2f * MathF.PI),
                16,
                2000,
                () => true,
                () => _notePickerPulse = 0f);

            try
            {
                await animation.AnimateAsync(_notePickerPulseCancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        #endregion // Note picker
    }
}
