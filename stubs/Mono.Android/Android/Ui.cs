// Stand-in for Mono.Android's UI types our code calls (Android.Views, .Views.InputMethods,
// .Widget, .Text, .Text.Method, .Graphics, .Graphics.Drawables). There is no screen: views keep
// their properties, toasts are recorded (Toast.Shown), drawing measures text roughly.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    /// <summary>
    /// Imitates Android's view, widget, text and graphics types with no screen behind them. Views,
    /// paints and drawables mostly hold the values set on them, and drawing is recorded, forwarded
    /// or does nothing. Text is measured only from its size and length. Toast texts go into a
    /// shared, locked list and to an optional handler, and composite drawables pass alpha and
    /// colour filter on to the drawables they hold.
    /// </summary>
    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
        Fullscreen = 1024,
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public enum Keycode
    {
        Back = 4,
        Del = 67,
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
        Center = 17,
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }
    }

    [Register("android/view/View", DoNotGenerateAcw = true)]
    public class View : Java.Lang.Object
    {
        private static int _nextWindowToken;

        public View(Context context)
        {
            Context = context;
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Context = Android.App.Application.Context;
        }

        public Context Context { get; }

        public ViewStates Visibility { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>Position of the view in its window (set by whoever lays it out).</summary>
        public int Left { get; set; }

        public int Top { get; set; }

        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Each view gets its own token when constructed, while on Android the window token is null
        /// until the view is attached to a window.
        /// </summary>
        public IBinder WindowToken { get; } = new IBinder(++_nextWindowToken);

        public void GetLocationInWindow(int[] outLocation)
        {
            outLocation[0] = Left;
            outLocation[1] = Top;
        }

        /// <summary>
        /// Always reports the key as unhandled; Android passes the event on to the focused view and
        /// its listeners.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e) => false;

        /// <summary>
        /// Invalidate and RequestLayout do nothing here, whereas Android schedules a redraw or a
        /// new layout pass.
        /// </summary>
        public virtual void Invalidate()
        {
        }

        public virtual void RequestLayout()
        {
        }
    }

    public sealed class IBinder : Java.Lang.Object
    {
        internal IBinder(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => _children[index];

        public virtual void AddView(View child) => _children.Add(child);

        public virtual void RemoveView(View child) => _children.Remove(child);

        public virtual void RemoveAllViews() => _children.Clear();
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
    }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>Whether a soft keyboard is shown (there is none to show).</summary>
        public bool IsAcceptingText { get; private set; }

        /// <summary>
        /// windowToken and flags are ignored; the result is only the previous value of
        /// IsAcceptingText.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            var wasShown = IsAcceptingText;
            IsAcceptingText = false;
            return wasShown;
        }
    }
}

namespace Android.Text
{
    public enum BreakStrategy
    {
        Simple = 0,
        HighQuality = 1,
        Balanced = 2,
    }

    public enum HyphenationFrequency
    {
        None = 0,
        Normal = 1,
        Full = 2,
        NormalFast = 3,
        FullFast = 4,
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
    }

    public interface IInputFilter
    {
    }

    public class TextPaint : Graphics.Paint
    {
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener
    {
        bool Accepts(char c);
    }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        private readonly string _accepted;

        private DigitsKeyListener(string accepted)
        {
            _accepted = accepted;
        }

        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted);

        public bool Accepts(char c) => _accepted.IndexOf(c) >= 0;
    }
}

namespace Android.Widget
{
    using Android.Text;
    using Android.Views;

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class TextView : View
    {
        public TextView(Context context)
            : base(context)
        {
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public string Text { get; set; }

        public BreakStrategy BreakStrategy { get; set; }

        public HyphenationFrequency HyphenationFrequency { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
        }

        public InputTypes InputType { get; set; } = InputTypes.ClassText;

        public Text.Method.IKeyListener KeyListener { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public int ImageResource { get; private set; }

        public Graphics.Drawables.Drawable Drawable { get; set; }

        /// <summary>The uri of the image last loaded into this view.</summary>
        public string ImageUri { get; set; }

        /// <summary>
        /// Only stores the id and leaves Drawable as it was, while Android also loads and shows the
        /// resource's drawable.
        /// </summary>
        public void SetImageResource(int resId) => ImageResource = resId;

        public void SetImageDrawable(Graphics.Drawables.Drawable drawable) => Drawable = drawable;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context)
            : base(context)
        {
        }

        public int Progress { get; set; }

        public int Max { get; set; } = 100;

        /// <summary>
        /// Starts as a LayerDrawable with no layers, so FindDrawableByLayerId gives null for every
        /// id until one is set; Android's default comes from the theme with background and progress
        /// layers.
        /// </summary>
        public Graphics.Drawables.Drawable ProgressDrawable { get; set; } = new Graphics.Drawables.LayerDrawable();
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context)
            : base(context)
        {
        }

        public bool SplitTrack { get; set; } = true;

        public Graphics.Drawables.Drawable Thumb { get; private set; }

        public void SetThumb(Graphics.Drawables.Drawable thumb) => Thumb = thumb;
    }

    /// <summary>Toasts are recorded instead of shown.</summary>
    public class Toast : Java.Lang.Object
    {
        private static readonly List<string> ShownToasts = new List<string>();

        private Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        /// <summary>Texts of the toasts shown so far.</summary>
        public static IReadOnlyList<string> Shown
        {
            get
            {
                lock (ShownToasts)
                {
                    return ShownToasts.ToArray();
                }
            }
        }

        /// <summary>Called with each toast's text when it is shown (for whoever stands in for the screen).</summary>
        public static Action<string> ShowHandler { get; set; }

        public string Text { get; }

        public ToastLength Duration { get; }

        public bool IsCanceled { get; private set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        public void Show()
        {
            lock (ShownToasts)
            {
                ShownToasts.Add(Text);
            }

            ShowHandler?.Invoke(Text);
        }

        public void Cancel() => IsCanceled = true;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            ToArgb = argb;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            ToArgb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public int ToArgb { get; }

        public byte A => (byte)((ToArgb >> 24) & 0xff);
        public byte R => (byte)((ToArgb >> 16) & 0xff);
        public byte G => (byte)((ToArgb >> 8) & 0xff);
        public byte B => (byte)(ToArgb & 0xff);

        public static Color Black => new Color(unchecked((int)0xff000000));
        public static Color White => new Color(unchecked((int)0xffffffff));
        public static Color Transparent => new Color(0);

        public static implicit operator int(Color color) => color.ToArgb;
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public sealed class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Set(left, top, right, bottom);
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;

        public float ExactCenterX() => (Left + Right) * 0.5f;

        public float ExactCenterY() => (Top + Bottom) * 0.5f;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public static Typeface Default { get; } = new Typeface(null);

        public static Typeface CreateFromAsset(Content.Res.AssetManager mgr, string path)
        {
            // The asset is opened and closed only so that a missing file throws; no font data is
            // read.
            using (mgr.Open(path))
            {
            }

            return new Typeface(path);
        }
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }

        public Color Color { get; set; } = Color.Black;

        public Align TextAlign { get; set; } = Align.Left;

        public bool UnderlineText { get; set; }

        public float TextSize { get; set; } = 12f;

        public Typeface Typeface { get; private set; }

        public ColorFilter ColorFilter { get; private set; }

        public Style PaintStyle { get; private set; } = Style.Fill;

        public int Alpha
        {
            get => Color.A;
            set => Color = new Color((Math.Max(0, Math.Min(255, value)) << 24) | (Color.ToArgb & 0xffffff));
        }

        public void SetStyle(Style style) => PaintStyle = style;

        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;

        public ColorFilter SetColorFilter(ColorFilter filter) => ColorFilter = filter;

        /// <summary>Bounds of text at the current size: a glyph is taken as 0.6 em wide and 0.7 em
        /// above the baseline, 0.2 em below.</summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            var count = Math.Max(0, end - start);
            bounds.Set(0, (int)Math.Round(-0.7 * TextSize), (int)Math.Round(0.6 * TextSize * count), (int)Math.Round(0.2 * TextSize));
        }

        /// <summary>
        /// Ignores the typeface and real glyph widths: TextSize 20 and "abc" give 0.6 × 20 × 3 =
        /// 36.
        /// </summary>
        public float MeasureText(string text) => 0.6f * TextSize * (text?.Length ?? 0);

        public sealed class Align : Java.Lang.Object
        {
            private Align(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public static Align Left { get; } = new Align("LEFT");
            public static Align Center { get; } = new Align("CENTER");
            public static Align Right { get; } = new Align("RIGHT");

            public override string ToString() => Name;
        }

        public sealed class Style : Java.Lang.Object
        {
            private Style(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public static Style Fill { get; } = new Style("FILL");
            public static Style Stroke { get; } = new Style("STROKE");
            public static Style FillAndStroke { get; } = new Style("FILL_AND_STROKE");

            public override string ToString() => Name;
        }
    }

    /// <summary>Keeps what was drawn on it (texts with positions).</summary>
    public class Canvas : Java.Lang.Object
    {
        public List<(string text, float x, float y)> DrawnTexts { get; } = new List<(string, float, float)>();

        /// <summary>
        /// Only records the text and its position; the paint is ignored and nothing is rendered.
        /// </summary>
        public void DrawText(string text, float x, float y, Paint paint) => DrawnTexts.Add((text, x, y));
    }
}

namespace Android.Graphics.Drawables
{
    public enum ClipDrawableOrientation
    {
        Horizontal = 1,
        Vertical = 2,
    }

    [Register("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
    public abstract class Drawable : Java.Lang.Object
    {
        protected Drawable()
        {
        }

        protected Drawable(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Rect Bounds { get; } = new Rect();

        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;

        public virtual bool IsStateful => false;

        public abstract int Opacity { get; }

        /// <summary>How many times this drawable asked to be redrawn.</summary>
        public int InvalidationCount { get; private set; }

        public abstract void Draw(Canvas canvas);

        public abstract void SetAlpha(int alpha);

        public abstract void SetColorFilter(ColorFilter colorFilter);

        public virtual void ClearColorFilter() => SetColorFilter(null);

        public virtual bool SetState(int[] stateSet) => false;

        public void SetBounds(int left, int top, int right, int bottom) => Bounds.Set(left, top, right, bottom);

        /// <summary>
        /// Only counts the call, while Android asks the drawable's callback, usually its view, to
        /// redraw.
        /// </summary>
        public void InvalidateSelf() => InvalidationCount++;
    }

    public class PaintDrawable : Drawable
    {
        private readonly Paint _paint = new Paint();
        private int _intrinsicHeight = -1;

        public PaintDrawable(int color)
        {
            _paint.Color = new Color(color);
        }

        public float CornerRadius { get; private set; }

        public override int IntrinsicHeight => _intrinsicHeight;

        public override int Opacity => _paint.Alpha == 255 ? -1 : -3;

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetIntrinsicHeight(int height) => _intrinsicHeight = height;

        public override void Draw(Canvas canvas)
        {
        }

        public override void SetAlpha(int alpha) => _paint.Alpha = alpha;

        public override void SetColorFilter(ColorFilter colorFilter) => _paint.SetColorFilter(colorFilter);
    }

    public class ClipDrawable : Drawable
    {
        public ClipDrawable(Drawable drawable, Views.GravityFlags gravity, ClipDrawableOrientation orientation)
        {
            Drawable = drawable;
            Gravity = gravity;
            Orientation = orientation;
        }

        public Drawable Drawable { get; }

        public Views.GravityFlags Gravity { get; }

        public ClipDrawableOrientation Orientation { get; }

        public override int Opacity => Drawable?.Opacity ?? -2;

        /// <summary>
        /// Draws the whole inner drawable, since there is no level here; Android clips by level and
        /// draws nothing at level 0.
        /// </summary>
        public override void Draw(Canvas canvas) => Drawable?.Draw(canvas);

        public override void SetAlpha(int alpha) => Drawable?.SetAlpha(alpha);

        public override void SetColorFilter(ColorFilter colorFilter) => Drawable?.SetColorFilter(colorFilter);
    }

    public class LayerDrawable : Drawable
    {
        private readonly Dictionary<int, Drawable> _layers = new Dictionary<int, Drawable>();

        public override int Opacity => -3;

        public Drawable FindDrawableByLayerId(int id) => _layers.TryGetValue(id, out var drawable) ? drawable : null;

        /// <summary>
        /// Adds a new layer when the id is absent and always returns true; Android replaces only an
        /// existing layer and returns false when no layer has that id.
        /// </summary>
        public bool SetDrawableByLayerId(int id, Drawable drawable)
        {
            _layers[id] = drawable;
            return true;
        }

        public override void Draw(Canvas canvas)
        {
            foreach (var layer in _layers.Values)
            {
                layer.Draw(canvas);
            }
        }

        public override void SetAlpha(int alpha)
        {
            foreach (var layer in _layers.Values)
            {
                layer.SetAlpha(alpha);
            }
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
            foreach (var layer in _layers.Values)
            {
                layer.SetColorFilter(colorFilter);
            }
        }
    }

    /// <summary>A drawable resource of the app (by id).</summary>
    public sealed class ResourceDrawable : Drawable
    {
        internal ResourceDrawable(int id)
        {
            Id = id;
        }

        public int Id { get; }

        public override int Opacity => -3;

        public override void Draw(Canvas canvas)
        {
        }

        public override void SetAlpha(int alpha)
        {
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
        }
    }
}
