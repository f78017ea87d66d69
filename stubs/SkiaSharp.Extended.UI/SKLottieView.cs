// Stand-in for SkiaSharp.Extended.UI's Lottie view (not served). No Skottie renderer is served, so
// the view keeps its settings and draws nothing: no animation is loaded or run, and
// AnimationCompleted is never raised (the loading page waits for it with a time limit).
using System;
using Xamarin.Forms;

namespace SkiaSharp.Extended.UI.Controls
{
    public class SKAnimatedSurfaceView : View
    {
        public static readonly BindableProperty IsAnimationEnabledProperty =
            BindableProperty.Create(nameof(IsAnimationEnabled), typeof(bool), typeof(SKAnimatedSurfaceView), false);

        public bool IsAnimationEnabled
        {
            get => (bool)GetValue(IsAnimationEnabledProperty);
            set => SetValue(IsAnimationEnabledProperty, value);
        }
    }

    public class SKLottieView : SKAnimatedSurfaceView
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(SKLottieImageSource), typeof(SKLottieView));

        /// <summary>How often the animation runs again after the first time; -1 for ever.</summary>
        public static readonly BindableProperty RepeatCountProperty =
            BindableProperty.Create(nameof(RepeatCount), typeof(int), typeof(SKLottieView), 0);

        public static readonly BindableProperty RepeatModeProperty =
            BindableProperty.Create(nameof(RepeatMode), typeof(SKLottieRepeatMode), typeof(SKLottieView), SKLottieRepeatMode.Restart);

        public event EventHandler AnimationCompleted;

        public SKLottieImageSource Source
        {
            get => (SKLottieImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public int RepeatCount
        {
            get => (int)GetValue(RepeatCountProperty);
            set => SetValue(RepeatCountProperty, value);
        }

        public SKLottieRepeatMode RepeatMode
        {
            get => (SKLottieRepeatMode)GetValue(RepeatModeProperty);
            set => SetValue(RepeatModeProperty, value);
        }
    }

    public enum SKLottieRepeatMode
    {
        Restart,
        Reverse,
    }

    [TypeConverter(typeof(Converters.SKLottieImageSourceConverter))]
    public abstract class SKLottieImageSource : BindableObject
    {
    }

    public class SKFileLottieImageSource : SKLottieImageSource
    {
        public static readonly BindableProperty FileProperty =
            BindableProperty.Create(nameof(File), typeof(string), typeof(SKFileLottieImageSource));

        /// <summary>The animation file's name among the app's assets.</summary>
        public string File
        {
            get => (string)GetValue(FileProperty);
            set => SetValue(FileProperty, value);
        }
    }
}

namespace SkiaSharp.Extended.UI.Controls.Converters
{
    public abstract class StringTypeConverter : TypeConverter
    {
    }

    /// <summary>Turns a file name (as XAML writes Source) into a file source.</summary>
    public class SKLottieImageSourceConverter : StringTypeConverter
    {
        public override object ConvertFromInvariantString(string value) =>
            string.IsNullOrWhiteSpace(value) ? null : new SKFileLottieImageSource { File = value };
    }
}
