/*
 * Draws one campaign-path node onto a SkiaSharp canvas and turns touch events into taps on it.
 * From top to bottom, Draw lays out a ring with a progress arc around a clipped image, optional
 * overlay and badge images, a row of three stars and an optional word-wrapped pill label, then
 * returns the total size. With MeasureSizeOnly set, it computes that size without painting. Draw
 * stores the canvas position and size it computed, and Touched reads them through IsInBounds, so a
 * node must be drawn before touches are tested. Touched follows a press, move and release
 * sequence, sets the private Touching flag that turns the ring's shadow into a glow the next time
 * Draw runs, and raises OnTouched when a release lands inside the node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.SkUtil;
using Welrito.Mobile.CanvasComponents.Util;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using SkiaSharp.Views.Forms;

namespace Welrito.Mobile.CampaignPath
{
    public class CanvasCampaignPathNode : INotifyPropertyChanged
    {
        public SKSvg ImageSvg { get; set; }
        public SKSvg OverlaySvg { get; set; }
        public SKSvg BadgeSvg { get; set; }
        public string LabelText { get; set; }

        public float CanvasWidth { get; private set; }
        public float CanvasHeight { get; private set; }

        private readonly ISkResources _skResources;
        private readonly SKTypeface _textFont;
        private readonly ISkSvgDrawer _svgDrawer;

        public event EventHandler<SKTouchEventArgs> OnTouched;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Location of the latest Pressed event; every later event in the gesture measures its drag
        /// distance from here.
        /// </summary>
        private SKPoint _touchStart;
        /// <summary>
        /// Set once a gesture drifts more than 50 units from its press point; the rest of that
        /// gesture is then ignored until the next press.
        /// </summary>
        private bool _scrollSuppressed = false;
        private bool _touching = false;
        private float _circleProgressPercentage;
        private SKColor _circleBaseColor;
        private SKColor _circleStrokeColor;
        private SKColor? _textLabelBackgroundColor;
        private int _numberOfStars = 0;

        /// <summary>
        /// Last DrawInfo passed to Draw; FormsHeight reads its scaling, so before the first Draw it
        /// works from DrawInfo.Identity.
        /// </summary>
        private DrawInfo _drawInfo = DrawInfo.Identity;

        public CanvasCampaignPathNode(ISkResources skResources, SKTypeface textFont, ISkSvgDrawer svgDrawer)
        {
            _skResources = skResources;
            _textFont = textFont;
            _svgDrawer = svgDrawer;
        }

        /// <summary>
        /// Layout depends only on FormsWidth, and height grows as each section is added. Example:
        /// if FormsWidth scales to CanvasWidth 100, the stroke is 8, width 92, radius 46, inner
        /// radius 42 and the circle centre sits at CanvasX+50, so the ring spans exactly the 100
        /// units.
        /// </summary>
        public SKSize Draw(DrawInfo drawInfo)
        {
            _drawInfo = drawInfo;
            var scalingInfo = _drawInfo.ScalingInfo;
            var c = _drawInfo.Canvas;

            CanvasWidth = scalingInfo.ScaleWithoutAdaption(FormsWidth);

            var circleStrokeWidth = CanvasWidth * 0.08f;


            // Origin of the node in canvas space, kept for IsInBounds.
            CanvasX = _drawInfo.TranslateX(0);
            CanvasY = _drawInfo.TranslateY(0);

            var width = CanvasWidth - circleStrokeWidth;
            var radius = width / 2;
            var radiusMinusStrokeOverTwo = circleStrokeWidth / 2;
            // Inner edge of the ring: the stroke's centreline at radius, minus half the stroke
            // width.
            var centerRadius = radius - radiusMinusStrokeOverTwo;

            var shadowOffset = width * 0.01f;
            var shadowRadius = width * 0.02f;
            float height = 0;
            var glowRadius = width * 0.07f;

            // Works out to CanvasX + CanvasWidth / 2, the middle of the node horizontally.
            var centerX = CanvasX + radius + radiusMinusStrokeOverTwo;
            var centerY = CanvasY + radius + radiusMinusStrokeOverTwo;

            if (!drawInfo.MeasureSizeOnly)
            {
                var save = c.Save();

                using (var clipPath = new SKPath())
                {
                    clipPath.AddCircle(centerX, centerY, centerRadius);
                    // Excluding the inner disc keeps the ring's stroke and its drop shadow off the
                    // area where the image is drawn next.
                    c.ClipPath(clipPath, SKClipOperation.Difference, true);

                    // The cache key covers Touching, the stroke width and both colours, so each
                    // combination gets its own stroke, colour and shadow size.
                    var style = StyleCache.GetStyle(StyleCacheKey.CanvasCampaignPathNode_StrokePaint, $"{Touching}_{circleStrokeWidth.ToString(CultureInfo.InvariantCulture)}_{CircleBaseColor}_{CircleStrokeColor}", _drawInfo, () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        IsStroke = true,
                        StrokeWidth = circleStrokeWidth,
                        Color = CircleBaseColor,
                        ImageFilter = Touching
                            ? SKImageFilter.CreateDropShadow(0, 0, glowRadius, glowRadius, CircleStrokeColor, SKDropShadowImageFilterShadowMode.DrawShadowAndForeground)
                            : SKImageFilter.CreateDropShadow(shadowOffset, shadowOffset, shadowRadius, shadowRadius, CircleBaseColor, SKDropShadowImageFilterShadowMode.DrawShadowAndForeground)
                    });

                    c.DrawCircle(centerX, centerY, radius, style);
                    // Drops the difference clip so the image below can draw inside the disc.
                    c.RestoreToCount(save);
                }
            }

            var imageX = CanvasX + radiusMinusStrokeOverTwo;
            var imageY = CanvasY + radiusMinusStrokeOverTwo;

            if (!_drawInfo.MeasureSizeOnly && ImageSvg != null)
            {
                using (var imageClipPath = new SKPath())
                {
                    imageClipPath.AddCircle(centerX, centerY, centerRadius);
                    var imageSaveCount = c.Save();
                    // The image is confined to the inner disc, so it never overlaps the ring.
                    c.ClipPath(imageClipPath, SKClipOperation.Intersect, true);

                    var imagePaint = StyleCache.GetStyle(StyleCacheKey.CanvasCampaignPathNode_ImagePaint, $"{circleStrokeWidth.ToString(CultureInfo.InvariantCulture)}_{CircleBaseColor}", _drawInfo, () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        ImageFilter = SKImageFilter.CreateDropShadow(shadowOffset, shadowOffset, shadowRadius, shadowRadius, CircleBaseColor, SKDropShadowImageFilterShadowMode.DrawShadowAndForeground)
                    });

                    _svgDrawer.DrawSvg(c, _drawInfo, ImageSvg, imageX, imageY, width, imagePaint);
                    c.RestoreToCount(imageSaveCount);
                }
            }

            if (!drawInfo.MeasureSizeOnly)
            {
                using (var progressPath = new SKPath())
                {
                    // Same circle as the ring's centreline; in the 100-unit example the bounds run
                    // from (X+4, Y+4) to (X+96, Y+96).
                    var rect = new SKRect(imageX, imageY, CanvasX + width + radiusMinusStrokeOverTwo, CanvasY + width + radiusMinusStrokeOverTwo);
                    // Starts at the top and sweeps clockwise. The value is a fraction, not a
                    // percent: 0.25 gives a 90-degree arc and 1 closes the ring.
                    progressPath.AddArc(rect, -90, (CircleProgressPercentage) * 360);
                    var circleStrokeStyle = StyleCache.GetStyle(StyleCacheKey.CanvasCampaignPathNode_ProgressBar, $"{CircleStrokeColor}", _drawInfo, () => new SKPaint
                    {
                        Style = SKPaintStyle.Stroke,
                        StrokeWidth = circleStrokeWidth,
                        Color = CircleStrokeColor,
                        StrokeCap = SKStrokeCap.Round,
                        IsAntialias = SKConstants.UseAntialiasing
                    });
                    c.DrawPath(progressPath, circleStrokeStyle);
                }
            }


            if (!drawInfo.MeasureSizeOnly && OverlaySvg != null)
            {
                using (var overlayClipPath = new SKPath())
                {
                    // The overlay clip uses the centreline radius rather than the inner radius, so
                    // the overlay may cover the inner half of the stroke.
                    overlayClipPath.AddCircle(centerX, centerY, radius);
                    var overlaySaveCount = c.Save();
                    c.ClipPath(overlayClipPath, SKClipOperation.Intersect, true);
                    _svgDrawer.DrawSvg(c, _drawInfo, OverlaySvg, imageX, imageY, width);

                    c.RestoreToCount(overlaySaveCount);
                }
            }

            if (!drawInfo.MeasureSizeOnly && BadgeSvg != null)
            {
                const double angle = 2.443460952792061; // ~140°
                // With a positive sine and a negative cosine, the badge centre lands on the ring's
                // centreline to the right of and above the circle centre. With radius 46,
                // badgeRadius is 12.65.
                var badgeX = (float)(centerX + radius * Math.Sin(angle));
                var badgeY = (float)(centerY + radius * Math.Cos(angle));
                var badgeRadius = radius * 0.275f;
                var badgeWidth = badgeRadius * 2;

                using (var badgeClipPath = new SKPath())
                {
                    badgeClipPath.AddCircle(badgeX, badgeY, badgeRadius);
                    var imageSaveCount = c.Save();
                    c.ClipPath(badgeClipPath, SKClipOperation.Intersect, true);
                    _svgDrawer.DrawSvg(c, _drawInfo, BadgeSvg, badgeX - badgeRadius, badgeY - badgeRadius, badgeWidth);
                    c.RestoreToCount(imageSaveCount);

                    var imageSaveCount2 = c.Save();
                    // The Difference clip plus DrawShadowOnly paints only the part of the shadow
                    // that falls outside the badge circle, so the badge image itself is not
                    // darkened.
                    c.ClipPath(badgeClipPath, SKClipOperation.Difference, true);
                    var badgeShadowOffset = badgeWidth * 0.01f;
                    var badgeShadowRadius = width * 0.02f;

                    var badgeShadowPaint = StyleCache.GetStyle(StyleCacheKey.CanvasCampaignPathNode_BadgeShadow, _drawInfo, () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        ImageFilter = SKImageFilter.CreateDropShadow(badgeShadowOffset, badgeShadowOffset, badgeShadowRadius, badgeShadowRadius,
                            _skResources.SkColors.CampaignPathShadowColor, SKDropShadowImageFilterShadowMode.DrawShadowOnly)
                    });
                    c.DrawPath(badgeClipPath, badgeShadowPaint);

                    c.RestoreToCount(imageSaveCount2);
                }
            }

            // After the circle, height equals width + stroke, which is CanvasWidth.
            height += width + circleStrokeWidth;

            // Draw stars

            var starRadius = width * 0.375f;
            // starRadius is the horizontal offset of the outer stars from the centre. For width
            // 92, starRadius is 34.5 and each star is 18.4 square.
            var starHeight = width * 0.2f;
            var starWidth = width * 0.2f;
            if (!drawInfo.MeasureSizeOnly)
            {
                // Adjust star position to angle of outer circle (sqrt(r^2+x^2)=r+s)
                // Left
                var starTipY = (float)(CanvasY + radius + Math.Sqrt(Square(radius + starHeight) - Square(starRadius)));
                // Stars fill left to right: the left one at 1 or more, the middle at 2 or more,
                // the right at 3.
                _svgDrawer.DrawSvg(c, _drawInfo, NumberOfStars >= 1 ? "Svg/StarFilled.svg" : "Svg/StarEmpty.svg", centerX - starRadius - starWidth / 2, starTipY, starWidth, rotateCanvas: true);
                // Center
                var carridYNoAngle = CanvasY + width + starHeight;
                _svgDrawer.DrawSvg(c, _drawInfo, NumberOfStars >= 2 ? "Svg/StarFilled.svg" : "Svg/StarEmpty.svg", centerX - starWidth / 2, carridYNoAngle, starWidth, rotateCanvas: true);
                // Right
                _svgDrawer.DrawSvg(c, _drawInfo, NumberOfStars >= 3 ? "Svg/StarFilled.svg" : "Svg/StarEmpty.svg", centerX + starRadius - starWidth / 2, starTipY, starWidth, rotateCanvas: true);
            }
            // Reserves 0.4 × width for the star row, for example 36.8, giving a height of 136.8 so
            // far.
            height += starHeight + starWidth;

            if (!string.IsNullOrWhiteSpace(LabelText))
            {
                // Font size is 12% of the node's width, scaled like the node itself.
                var labelSize = scalingInfo.ScaleWithoutAdaption(0.12f * FormsWidth);
                
                // With no TextLabelBackgroundColor set, the pill takes the ring's stroke colour.
                var textBackgroundColor = _textLabelBackgroundColor ?? CircleStrokeColor;
                var textColor = _skResources.SkColors.CampaignPathTextBright;

                var labelStyle = StyleCache.GetStyle(StyleCacheKey.CanvasCampaignPathNode_LabelTextStyle, _drawInfo, () => new SKPaint
                {
                    IsAntialias = SKConstants.UseAntialiasing,
                    Typeface = _textFont,
                    TextSize = labelSize,
                    TextAlign = SKTextAlign.Left,
                    Color = textColor
                });

                // Wrap manually
                var words = new Queue<string>(LabelText.Split(' '));
                var lines = new List<string>();
                string lineContent = null;
                // Greedy wrap: a word is appended while the line's measured width stays within 90%
                // of CanvasWidth. A word wider than that on its own still gets a line and is never
                // split. Splitting on single spaces turns repeated spaces into empty words, which
                // keeps those spaces.
                while (words.TryDequeue(out string ower))
                {
                    if (lineContent == null)
                    {
                        lineContent = ower;
                        continue;
                    }
                    var lineContentNew = $"{lineContent} {ower}";
                    if (labelStyle.MeasureText(lineContentNew) > CanvasWidth*0.9f)
                    {
                        // Line filled
                        lines.Add(lineContent);
                        lineContent = ower;
                        continue;
                    }
                    lineContent = lineContentNew;
                }
                // Flushes the last line. LabelText holds non-space text here, so the list is never
                // empty and Max below has input.
                lines.Add(lineContent);
                var singleLines = lines.Select(l =>
                {
                    var textBounds = new SKRect();
                    labelStyle.MeasureText(l, ref textBounds);
                    return new { Line = l, Size = new SKSize(textBounds.Width, textBounds.Height) };
                }).ToList();

                // The block is as wide as its widest line and as tall as the sum of line heights
                // at 1.2 spacing.
                var labelSize2 = new SKSize(singleLines.Max(l => l.Size.Width), singleLines.Sum(l => l.Size.Height * 1.2f));

                var padding = width * 0.03f;
                var singleLinePadding = width * 0.100f;
                // Pill height is the text block plus 10% of width as vertical padding.
                var labelHeight = labelSize2.Height + singleLinePadding;
                var labelX = centerX - labelSize2.Width / 2;
                // The label starts a small gap (3% of width) below the stars.
                var labelY = CanvasY + height + padding;
                if (!drawInfo.MeasureSizeOnly)
                {
                    // Draw background
                    var labelRadius = labelHeight / 2;
                    // The rectangle extends singleLinePadding beyond the text on each side, and
                    // corner radii of half its height round the ends into a pill.
                    var rect = new SKRect(labelX - singleLinePadding, labelY, labelX + labelSize2.Width + singleLinePadding, labelY + labelHeight);
                    c.DrawRoundRect(rect, labelRadius, labelRadius, StyleCache.GetStyle(StyleCacheKey.CanvasCampaignPathNode_LabelBackground, $"{labelHeight.ToString(CultureInfo.InvariantCulture)}{textBackgroundColor}", _drawInfo, () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Color = textBackgroundColor,
                        Style = SKPaintStyle.Fill
                    }));
                }
                // Fix drawText offset
                var yOffset = width * -0.015f;
                // Starts half the vertical padding down, then nudges up slightly to sit the text
                // visually centred.
                labelY += singleLinePadding / 2 + yOffset;
                // Draw text
                foreach (var l in singleLines)
                {
                    // y advances before each draw, so it marks the baseline at the bottom of each
                    // line's slot.
                    labelY += l.Size.Height * 1.2f;
                    if (!_drawInfo.MeasureSizeOnly)
                    {
                        // TextAlign is Left, so this x centres each line within the widest one.
                        c.DrawText(l.Line, labelX + (labelSize2.Width - l.Size.Width) / 2, labelY, labelStyle);
                    }
                }
                height += padding + labelHeight;
            }
            // Stored for IsInBounds and FormsHeight.
            CanvasHeight = height;
            return new SKSize(CanvasWidth, height);
        }

        /// <summary>
        /// Marks every event handled, even when touch is disabled. Returns true only for a release
        /// inside the node during a gesture that never moved more than 50 units from its press.
        /// </summary>
        public bool Touched(SKTouchEventArgs eventArgs)
        {
            eventArgs.Handled = true;

            if(!TouchEnabled)
                return false;

            var inBounds = IsInBounds(eventArgs);

            double distanceTouched;
            if (eventArgs.ActionType == SKTouchAction.Pressed)
            {
                _scrollSuppressed = false;
                _touchStart = eventArgs.Location;
                distanceTouched = 0;
            }
            else
            {
                // After a drag has cancelled this gesture, everything is ignored until the next
                // Pressed.
                if (_scrollSuppressed)
                    return false;

                distanceTouched = Math.Sqrt(Square(eventArgs.Location.X - _touchStart.X) + Square(eventArgs.Location.Y - _touchStart.Y));
            }

            // For example, moving from (0,0) to (30,45) covers about 54.1 units, so it counts as a
            // scroll: the highlight clears and the gesture is abandoned.
            if (distanceTouched > 50)
            {
                Touching = false;
                _scrollSuppressed = true;
                return false;
            }

            if (eventArgs.ActionType == SKTouchAction.Released && inBounds)
            {
                Touching = false;
                OnTouched?.Invoke(this, eventArgs);
                return true;
            }

            // While pressed or moving, the highlight follows whether the finger is over the node.
            Touching = inBounds;
            return false;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public float CanvasX { get; private set; }
        public float CanvasY { get; private set; }


        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so repeated moves within
        /// the node do not fire it again.
        /// </summary>
        private bool Touching
        {
            get => _touching;
            set
            {
                if (_touching == value)
                    return;
                _touching = value;
                OnPropertyChanged();
            }
        }

        private SKColor GetTextColorByBackground(SKColor textBackgroundColor)
        {
            // Weighted luminance decides the text colour: white gives 255 > 186 and picks the dark
            // text, while black gives 0 and picks the bright text.
            var textColor = (textBackgroundColor.Red * 0.299 + textBackgroundColor.Green * 0.587 + textBackgroundColor.Blue * 0.114) > 186 ? _skResources.SkColors.CampaignPathTextDark : _skResources.SkColors.CampaignPathTextBright;
            return textColor;
        }

        private bool IsInBounds(SKTouchEventArgs eventArgs)
        {
            var actionCenterX = eventArgs.Location.X;
            var actionCenterY = eventArgs.Location.Y;

            // Inclusive rectangle of the area last drawn, including the stars and the label.
            return actionCenterX >= CanvasX && actionCenterX <= CanvasX + CanvasWidth && actionCenterY >= CanvasY && actionCenterY <= CanvasY + CanvasHeight;
        }

        private static float Square(float a)
        {
            return a * a;
        }

        public float FormsWidth { get; set; }
        /// <summary>
        /// Converts CanvasHeight back to Forms units using the scaling from the last Draw.
        /// </summary>
        public float FormsHeight => _drawInfo.ScalingInfo.ReverseScaleWithoutAdaption(CanvasHeight);


        public float CircleProgressPercentage
        {
            get => _circleProgressPercentage;
            set
            {
                _circleProgressPercentage = value;
                OnPropertyChanged();
            }
        }

        public SKColor CircleBaseColor
        {
            get => _circleBaseColor;
            set
            {
                _circleBaseColor = value;
                OnPropertyChanged();
            }
        }

        public SKColor CircleStrokeColor
        {
            get => _circleStrokeColor;
            set
            {
                _circleStrokeColor = value;
                OnPropertyChanged();
            }
        }

        public SKColor? TextLabelBackgroundColor
        {
            get => _textLabelBackgroundColor;
            set
            {
                _textLabelBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public int NumberOfStars
        {
            get => _numberOfStars;
            // Clamped to 0..3: 5 becomes 3 and -1 becomes 0.
            set => _numberOfStars = Math.Min(Math.Max(0, value), 3);
        }

        /// <summary>
        /// When false, Touched still marks events handled but returns false at once and leaves
        /// Touching as it is.
        /// </summary>
        public bool TouchEnabled { get; set; }
    }
}
