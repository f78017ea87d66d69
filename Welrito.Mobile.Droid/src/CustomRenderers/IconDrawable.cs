/*
 * Draws a single font glyph as an Android drawable, with the font optionally loaded from the app's
 * assets. Callers build it with a context, the glyph text and a font path, then chain SizeDp and
 * Color. SizeDp converts to pixels, sets square bounds and invalidates. Draw scales the text to
 * the bounds' height and centers the glyph in them. SetState halves the alpha whenever the state
 * set lacks the enabled flag.
 */
using System;

using Android.Content;
using Android.Text;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Welrito.Mobile.Droid.CustomRenderers
{
    public class IconDrawable : Drawable
    {
        readonly string _iconChar;
        Context _context;
        TextPaint _paint;

        /// <summary>
        /// Added only to IntrinsicWidth, so after sizing to 48 px the reported width is 63 while
        /// the height is 48.
        /// </summary>
        const int AdditionalSpaceForBoundingBox = 15;
        int _alpha = 255;
        /// <summary>
        /// Stays -1 until SizeDp is called, so before that IntrinsicHeight reports -1 and
        /// IntrinsicWidth reports 14.
        /// </summary>
        int _size = -1;

        public override int IntrinsicHeight => _size;
        public override int IntrinsicWidth => _size + AdditionalSpaceForBoundingBox;

        public override bool IsStateful => true;
        public override int Opacity => _alpha;

        public IconDrawable(Context context, string iconChar, string fontFacePath)
        {
            _iconChar = iconChar;

            Init(context, fontFacePath);
        }

        void Init(Context context, string fontFacePath)
        {
            _context = context;

            _paint = new TextPaint
            {
                AntiAlias = true,
                Color = Android.Graphics.Color.Black,
                TextAlign = Paint.Align.Center,
                UnderlineText = false
            };
            _paint.SetStyle(Paint.Style.Fill);

            // Without a font path the paint keeps the default typeface.
            if (fontFacePath is not null)
            {
                _paint.SetTypeface(Typeface.CreateFromAsset(context.Assets, fontFacePath));
            }
        }

        public IconDrawable SizeDp(int size)
        {
            // The size passes through the display density. For example, 24 dp at density 2.0 gives
            // 48 px bounds.
            return SizePx(ConvertDpToPx(_context, size));
        }

        public IconDrawable Color(int color)
        {
            _paint.Color = new Android.Graphics.Color(color);
            InvalidateSelf();
            return this;
        }

        public override void ClearColorFilter()
        {
            _paint.SetColorFilter(null);
        }

        public override void Draw(Canvas canvas)
        {
            Android.Graphics.Rect bounds = Bounds;
            int height = bounds.Height();
            // The text size equals the bounds' height, so the glyph scales with whatever bounds
            // are set.
            _paint.TextSize = height;

            Android.Graphics.Rect textBounds = new();
            string text = _iconChar;
            // Only the first character is measured, so a longer string is drawn in full but
            // centered by its first character.
            _paint.GetTextBounds(text, 0, 1, textBounds);
            int textBoundsHeight = textBounds.Height();
            // Centers the measured glyph box vertically. With height 48 and a glyph box from top
            // -30 to bottom 2 (height 32), textY = 0 + 8 + 32 - 2 = 38.
            float textY = bounds.Top + ((height - textBoundsHeight) / 2f) + textBoundsHeight - textBounds.Bottom;
            // The X position is the exact center of the bounds, which centers the glyph because
            // TextAlign is Center.
            canvas.DrawText(text, bounds.ExactCenterX(), textY, _paint);
        }

        public override bool SetState(int[] stateSet)
        {
            int oldAlpha = _paint.Alpha;
            // A disabled state draws at half the stored alpha, so 255 becomes 127. Returning
            // whether the alpha changed tells Android whether to redraw.
            int newAlpha = IsEnabled(stateSet) ? _alpha : _alpha / 2;
            _paint.Alpha = newAlpha;
            return oldAlpha != newAlpha;
        }

        public override void SetAlpha(int alpha)
        {
            // Stored so that SetState can derive the disabled alpha from it.
            _alpha = alpha;
            _paint.Alpha = alpha;
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
            _paint.SetColorFilter(colorFilter);
        }

        IconDrawable SizePx(int size)
        {
            _size = size;
            SetBounds(0, 0, size, size);
            InvalidateSelf();
            return this;
        }

        static int ConvertDpToPx(Context context, float dp)
        {
            return (int)(TypedValue.ApplyDimension(ComplexUnitType.Dip,
                dp,
                context?.Resources?.DisplayMetrics));
        }

        static bool IsEnabled(System.Collections.Generic.IEnumerable<int> stateSet)
        {
            // True only if the set contains the enabled attribute, so an empty state set counts as
            // disabled.
            return System.Linq.Enumerable.Any(stateSet, state => state == Android.Resource.Attribute.StateEnabled);
        }
    }
}
