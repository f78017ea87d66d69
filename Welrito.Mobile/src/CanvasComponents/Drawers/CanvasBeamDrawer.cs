/*
 * Draws one beam of a beamed group as a filled four-cornered shape between two anchors. Higher
 * beam levels are stacked at a fixed step so that each one sits apart from the first.
 */
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Resources;
using SkiaSharp;
using System.Collections.Generic;

namespace Welrito.Mobile.CanvasComponents.Drawers
{
    public static class CanvasBeamDrawer
    {
        private const float FormsBeamHeight = 6f;
        private const float FormsDistanceBetweenBeams = 3f;

        public static void DrawBeam(this IDrawInfo drawInfo, Stem stem, KeyValuePair<int, BeamValue> beam, SKPoint startAnchor, SKPoint endAnchor)
        {
            if(drawInfo.CalculateWidthOnly)
            {
                return;
            }

            // A stem typed Down sets stemUp. That makes height and gap negative, so the beams
            // stack toward smaller Y.
            bool stemUp = stem.Type == StemType.Down;

            float beamHeight = drawInfo.ScaleWithoutAdaption(FormsBeamHeight);
            float beamDistance = drawInfo.ScaleWithoutAdaption(FormsDistanceBetweenBeams);
            if (stemUp)
            {
                beamHeight *= -1;
                beamDistance *= -1;
            }
            // Key 1 gives an offset of 0. Key 2 moves the beam by one height plus one gap, e.g. 6
            // + 3 = 9 units at unit scale before the sign flip.
            float offset = (beam.Key - 1) * (beamHeight + beamDistance);
            var start = new SKPoint(startAnchor.X, startAnchor.Y + offset);
            var startB = new SKPoint(start.X, start.Y + beamHeight);
            var end = new SKPoint(endAnchor.X, endAnchor.Y + offset);
            var endB = new SKPoint(end.X, end.Y + beamHeight);


            // The outline runs start, startB, endB, end. Its two anchor-to-anchor edges are one
            // beam height apart, and the fill between them is the beam.
            using (var path = new SKPath())
            {
                path.MoveTo(start);
                path.LineTo(startB);
                path.LineTo(endB);
                path.LineTo(end);
                path.Close();

                drawInfo.Canvas.DrawPath(path, BeamStyle);
            }
        }

        private static readonly SKPaint BeamStyle = new SKPaint
        {
            IsAntialias = true,
            Color = ColorLoader.Black.SKColor,
            Style = SKPaintStyle.Fill
        };
    }
}
