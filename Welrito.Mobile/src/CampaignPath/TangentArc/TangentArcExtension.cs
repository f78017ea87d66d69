/*
 * Adds a quarter-circle turn to an SKPath, running from its last point to a point one radius away
 * on both axes.
 */
using SkiaSharp;

namespace Welrito.Mobile.CampaignPath.TangentArc
{
    public static class TangentArcExtension
    {
        /// <summary>
        /// The Right and Down flags pick the signs, and CornerDown makes the path head vertically
        /// first. Example: from (0,0) with distance 10, Right|Down reaches (10,10) via the corner
        /// (10,0), heading right and then turning down.
        /// </summary>
        public static void TangentArcTo(this SKPath path, float distance, TangentArcFlags flags = TangentArcFlags.None)
        {
            var lastPoint = path.LastPoint;

            var tangentDistanceX = distance * (HasFlag(flags, TangentArcFlags.Right) ? 1 : -1);
            var tangentDistanceY = distance * (HasFlag(flags, TangentArcFlags.Down) ? 1 : -1);

            var cornerX = lastPoint.X + (HasFlag(flags, TangentArcFlags.CornerDown) ? 0 : tangentDistanceX);
            var cornerY = lastPoint.Y + (HasFlag(flags, TangentArcFlags.CornerDown) ? tangentDistanceY : 0);

            var tangent2X = lastPoint.X + tangentDistanceX;
            var tangent2Y = lastPoint.Y + tangentDistanceY;

            path.ArcTo(cornerX, cornerY, tangent2X, tangent2Y, distance);
        }

        private static bool HasFlag(TangentArcFlags toCheck, TangentArcFlags flags)
        {
            // True when any bit of the second argument is set in the first.
            return (toCheck & flags) != TangentArcFlags.None;
        }
    }
}
