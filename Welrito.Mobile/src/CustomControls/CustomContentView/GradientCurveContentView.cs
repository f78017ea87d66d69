/*
 * Paints a gradient-filled shape whose edge on one chosen side bows outward in an arc. Angle is
 * the central angle, in degrees, of a circle whose chord spans that side, and CurvePosition picks
 * the side. Paint turns these into a quadratic curve that touches the view's edge at its midpoint,
 * adds a rectangle for the rest of the area, and fills both with a linear gradient obtained from
 * the base class.
 */
using SkiaSharp;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls.CustomContentView
{
    public class GradientCurveContentView : GradientContentView
    {
        /// <summary>
        /// With the default of 180 the chord is a diameter, so d becomes zero and the curved edge
        /// lies flat along the side.
        /// </summary>
        public static readonly BindableProperty AngleProperty =
            BindableProperty.Create(nameof(Angle), typeof(float), typeof(GradientCurveContentView), 180f, BindingMode.OneWay, null);

        public float Angle
        {
            get
            {
                return (float)GetValue(AngleProperty);
            }

            set
            {
                SetValue(AngleProperty, value);
            }
        }

        public static readonly BindableProperty CurvePositionProperty =
            BindableProperty.Create(nameof(CurvePosition), typeof(Enums.CurvePosition), typeof(GradientCurveContentView), Enums.CurvePosition.Bot, BindingMode.OneWay, null);

        public Enums.CurvePosition CurvePosition
        {
            get
            {
                return (Enums.CurvePosition)GetValue(CurvePositionProperty);
            }

            set
            {
                SetValue(CurvePositionProperty, value);
            }
        }

        protected override void Paint(float width, float height, SKCanvas canvas)
        {
            float angle = Angle;

            //Length of the line B-C
            float l;
            // Bot and Top curve along the width, while Left and Right curve along the height.
            switch (CurvePosition)
            {
                case Enums.CurvePosition.Bot:
                    l = width;
                    break;
                case Enums.CurvePosition.Top:
                    l = width;
                    break;
                case Enums.CurvePosition.Left:
                    l = height;
                    break;
                case Enums.CurvePosition.Right:
                    l = height;
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"Value \"{CurvePosition}\" not supported");
            }
            //Radius of the circle
            float r = (float)Math.Sqrt((Math.Pow(l, 2) / (2 * (1 - Math.Cos(angle * (Math.PI / 180))))));

            // From the chord relation l² = 2r²(1 − cos θ), r is the circle's radius, and d is the
            // distance from its centre to the chord. For l = 300 and Angle 90, r ≈ 212.13 and d =
            // 150; at 180, r = 150 and d = 0. At 0 degrees the divisor is zero, so r and d become
            // infinite.
            float d = (float)Math.Sqrt(Math.Pow(r, 2) - Math.Pow(l / 2, 2));
            SKPoint startPoint;
            SKPoint controlPoint;
            SKPoint endPoint;

            // Each control point sits d beyond the edge and its endpoints sit d inside it, so the
            // curve's midpoint, (start + 2·control + end) / 4, lands exactly on the edge. For Bot,
            // y = (h − d + 2(h + d) + h − d) / 4 = h.
            switch (CurvePosition)
            {
                case Enums.CurvePosition.Bot:
                    startPoint = new SKPoint(0, height - d); //left side
                    controlPoint = new SKPoint(width / 2, height + d); //middle
                    endPoint = new SKPoint(width, height - d); //right side
                    break;
                case Enums.CurvePosition.Top:
                    startPoint = new SKPoint(0, d); //left side
                    controlPoint = new SKPoint(width / 2, -d); //middle
                    endPoint = new SKPoint(width, d); //right side
                    break;
                case Enums.CurvePosition.Left:
                    startPoint = new SKPoint(d, 0); //top side
                    controlPoint = new SKPoint(-d, height / 2); //middle
                    endPoint = new SKPoint(d, height); //bot side
                    break;
                case Enums.CurvePosition.Right:
                    startPoint = new SKPoint(width - d, 0); //top side
                    controlPoint = new SKPoint(width + d, height / 2); //middle
                    endPoint = new SKPoint(width - d, height); //bot side
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"Value \"{CurvePosition}\" not supported.");
            }

            using (SKPaint paint = new SKPaint())
            using (SKPath path = new SKPath())
            {

                // The rectangle covers the area between the opposite edge and the chord through
                // the endpoints; for Bot with height 400 and d = 150 it spans y from 0 to 250. Bot
                // and Right pass their corners in reverse order, with top greater than bottom or
                // left greater than right.
                SKRect gradientRect;
                switch (CurvePosition)
                {
                    case Enums.CurvePosition.Bot:
                        gradientRect = new SKRect(startPoint.X, startPoint.Y, width, 0);
                        break;
                    case Enums.CurvePosition.Top:
                        gradientRect = new SKRect(startPoint.X, startPoint.Y, width, height);
                        break;
                    case Enums.CurvePosition.Left:
                        gradientRect = new SKRect(startPoint.X, startPoint.Y, width, height);
                        break;
                    case Enums.CurvePosition.Right:
                        gradientRect = new SKRect(startPoint.X, startPoint.Y, 0, height);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // The shader is built from gradientRect. This using block disposes the shader
                // after drawing, and the outer blocks dispose the paint and the path.
                using (SKShader gradient = CreateLinearGradient(gradientRect, false))
                {

                    paint.Shader = gradient;

                    // The rectangle and the MoveTo/QuadTo curve form two contours in one path.
                    // Filling closes the curve back to its start, so the painted area is the
                    // rectangle plus the strip between the chord and the arc, and the corners
                    // beyond the arc stay unpainted.
                    path.AddRect(gradientRect);
                    path.MoveTo(startPoint);
                    path.QuadTo(controlPoint, endPoint);

                    canvas.DrawPath(path, paint);
                }
            }
        }
    }
}
