/*
 * Draws one beam of a beamed group as a filled four-sided shape between two anchor points. Only
 * the level (the pair's key) and the stem direction shape the geometry, and the fill paint comes
 * from StyleCache under the beam style key.
 */
using System.Collections.Generic;
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Drawers
{
    public class CanvasBeamDrawer
    {
        private readonly ISKResources _skResources;

        public CanvasBeamDrawer(ISKResources skResources)
        {
            _skResources = skResources;
        }

        #region Draw methods

        public void DrawBeam(DrawInfo drawInfo, Stem stem, KeyValuePair<int, BeamValue> beam, SKPoint startAnchor, SKPoint endAnchor)
        {
            // Beams report no size, so a measure-only pass can skip all drawing work.
            if (drawInfo.MeasureSizeOnly)
            {
                return;
            }

            const int beamWidth = 6;
            const int beamSpacing = 3;

            var up = stem.Type == StemType.Up;

            var scaling = drawInfo.ScalingInfo;
            var beamHeight = scaling.ScaleWithoutAdaption(beamWidth);
            var beamSpacingScaled = scaling.ScaleWithoutAdaption(beamSpacing);

            // For a down stem both sizes are negated, so the beam's thickness and any further
            // levels extend upward from the anchors instead of downward.
            if (!up)
            {
                beamHeight *= -1;
                beamSpacingScaled *= -1;
            }

            // Level 1 sits on the anchors, and each further level is pushed by one beam thickness
            // plus one gap. Example at scale 1 with an up stem: level 3 gives (3 - 1) * (6 + 3) =
            // 18.
            var additionalLevelOffset = (beam.Key - 1) * (beamHeight + beamSpacingScaled);

            var topLeft = new SKPoint(startAnchor.X, startAnchor.Y + additionalLevelOffset);
            var bottomLeft = new SKPoint(topLeft.X, topLeft.Y + beamHeight);

            var topRight = new SKPoint(endAnchor.X, endAnchor.Y + additionalLevelOffset);
            var bottomRight = new SKPoint(topRight.X, topRight.Y + beamHeight);

            // The left and right edges are vertical, while the top and bottom follow the line
            // between the anchors, so sloped beams keep a constant vertical thickness.
            using (var beamPath = new SKPath())
            {
                beamPath.MoveTo(topLeft);
                beamPath.LineTo(bottomLeft);
                beamPath.LineTo(bottomRight);
                beamPath.LineTo(topRight);
                beamPath.Close();

                drawInfo.Canvas.DrawPath(beamPath, StyleCache.GetStyle(StyleCacheKey.BeamStyle, drawInfo,
                    () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Color = _skResources.SKColors.Black,
                        Style = SKPaintStyle.Fill
                    })
                );
            }
        }

        #endregion

    }
}
