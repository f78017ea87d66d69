/*
 * Models a quadratic Bezier curve between two fixed points, with a control point placed a given
 * height off the chord on a side chosen by a concave flag. CalculateControlPoints must run before
 * CalculateYCoordinateForXCoordinate, which otherwise uses the default control point (0,0). That
 * method solves the curve's X equation for t and evaluates Y at the root it finds.
 */
using System;
using SkiaSharp;

using Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.Drawers
{
    public class QuadraticBezierCurve
    {
        private SKPoint _startPoint;
        private SKPoint _endPoint;

        public SKPoint ControlPoint { get; private set; }

        public SKPoint ControlPointForFill { get; private set; }

        public QuadraticBezierCurve(SKPoint startPoint, SKPoint endPoint)
        {
            _startPoint = startPoint;
            _endPoint = endPoint;
        }
        private SKPoint CalculateControlPoint(float curveHeight, bool concave)
        {
            // True when the end point lies lower on screen (greater Y) than the start.
            var above = _endPoint.Y > _startPoint.Y;

            var lineRun = (_endPoint.X - _startPoint.X) / 2;
            var halfLineLength = (float)Math.Sqrt(Math.Pow(lineRun, 2) + Math.Pow(Math.Abs(_startPoint.Y - _endPoint.Y) / 2, 2));
            // Distance from the start to a point curveHeight off the chord's midpoint, at right
            // angles to the chord; curveAngle is the angle between that line and the chord.
            var hypothelmus = (float)Math.Sqrt(Math.Pow(halfLineLength, 2) + Math.Pow(curveHeight, 2));
            var curveAngle = (float)Math.Asin(curveHeight / hypothelmus);

            float heightOffsetAmount;
            float lineAngle;
            if (above)
            {
                heightOffsetAmount = (float)Math.Asin(lineRun / halfLineLength);
                // Both branches give the chord's angle from horizontal minus curveAngle, so the
                // result points from the start toward the raised point.
                lineAngle = (float)Math.PI / 2 - heightOffsetAmount - curveAngle;
            }
            else
            {
                heightOffsetAmount = (float)Math.Acos(lineRun / halfLineLength);
                lineAngle = heightOffsetAmount - curveAngle;
            }

            float adjustmentAmount;
            float adjustedCurveX;
            float adjustedCurveY;
            {
                var x_orig = _startPoint.X;
                var y_orig = _startPoint.Y;

                var adjustedCurveY2 = (float)Math.Sin(lineAngle) * hypothelmus;
                var adjustmentDirection = above ? 1 : -1;

                adjustmentAmount = adjustedCurveY2 * adjustmentDirection;

                // The horizontal part is the non-negative remainder, so X always grows from the
                // start.
                var newHypothelmus = (float)Math.Sqrt(Math.Pow(hypothelmus, 2) - Math.Pow(adjustmentAmount, 2));
                adjustedCurveX = x_orig + newHypothelmus;
                adjustedCurveY = y_orig + adjustmentAmount;
            }

            // Mirroring through the chord midpoint moves the point to the other side. Example:
            // start (0,0), end (100,0) and height 10 give (50,10) before this step; with concave
            // false the mirror gives (50,-10).
            if (above == concave)
            {
                var middleXOfLine = _startPoint.X + (_endPoint.X - _startPoint.X) / 2;
                var middleYOfLine = _startPoint.Y + Math.Abs(_startPoint.Y - _endPoint.Y) / 2 * (above ? 1 : -1);

                adjustedCurveX = middleXOfLine + middleXOfLine - adjustedCurveX;
                adjustedCurveY = middleYOfLine + middleYOfLine - adjustedCurveY;
            }

            return new SKPoint(adjustedCurveX, adjustedCurveY);
        }

        public void CalculateControlPoints(float curveHeight, float bezierThickness, bool concave)
        {
            ControlPoint = CalculateControlPoint(curveHeight, concave);
            // Adding the thickness sets a second control point further out, so its curve bulges
            // further than the curve through ControlPoint.
            ControlPointForFill = CalculateControlPoint(curveHeight + bezierThickness, concave);
        }

        public float CalculateYCoordinateForXCoordinate(float x)
        {
            // Coefficients of the curve's X in t: a t² + b t + start X = x, rearranged so that c =
            // start X - x.
            float a = _startPoint.X - 2 * ControlPoint.X + _endPoint.X;
            float b = 2 * (ControlPoint.X - _startPoint.X);
            float c = _startPoint.X - x;

            var solver = new QuadraticSolver(a, b, c);
            var solutions = solver.Solve();

            // Takes the first root in [0,1], in the order the solver returns the roots; roots
            // outside that range are not on the segment.
            int firstIndex = solutions.FindIndex(n => n >= 0 && n <= 1);

            if (firstIndex >= 0)
            { 
                return (_startPoint.Y - 2 * ControlPoint.Y + _endPoint.Y) * (float)Math.Pow(solutions[firstIndex], 2) + 2 * (ControlPoint.Y - _startPoint.Y) * solutions[firstIndex] + _startPoint.Y;
            }
            else
            {
                // NaN when no root lies in [0,1].
                return Single.NaN;
            }
        }
    }
}
