// Stands in for Rg.Plugins.Popup.Animations.Base.BaseAnimation: durations and easings of a popup
// animation, the optional fade of the page's background, and the offsets of the move positions.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public abstract class BaseAnimation : IPopupAnimation
    {
        private Color _backgroundColor;

        public uint DurationIn { get; set; } = 200;

        public uint DurationOut { get; set; } = 150;

        public Easing EasingIn { get; set; } = Easing.SinOut;

        public Easing EasingOut { get; set; } = Easing.SinIn;

        public bool HasBackgroundAnimation { get; set; } = true;

        public virtual void Preparing(View content, PopupPage page)
        {
            _backgroundColor = page.BackgroundColor;
            if (HasBackgroundAnimation && _backgroundColor != Color.Default)
            {
                page.BackgroundColor = _backgroundColor.MultiplyAlpha(0);
            }
        }

        public virtual void Disposing(View content, PopupPage page)
        {
            page.BackgroundColor = _backgroundColor;
        }

        public abstract Task Appearing(View content, PopupPage page);

        public abstract Task Disappearing(View content, PopupPage page);

        protected Task FadeBackground(PopupPage page, bool appearing)
        {
            if (!HasBackgroundAnimation || _backgroundColor == Color.Default)
            {
                return Task.CompletedTask;
            }

            var color = _backgroundColor;
            var done = new TaskCompletionSource<bool>();
            var animation = appearing
                ? new Animation(v => page.BackgroundColor = color.MultiplyAlpha(v), 0, 1)
                : new Animation(v => page.BackgroundColor = color.MultiplyAlpha(v), 1, 0);
            animation.Commit(page, "PopupBackground", 16, appearing ? DurationIn : DurationOut,
                appearing ? EasingIn : EasingOut, (v, cancelled) => done.TrySetResult(cancelled));
            return done.Task;
        }

        /// <summary>Where the content stands (as a translation) at a position off the centre.</summary>
        protected static Point Offset(MoveAnimationOptions position, View content, Page page)
        {
            var width = page.Width > 0 ? page.Width : content.Width;
            var height = page.Height > 0 ? page.Height : content.Height;
            switch (position)
            {
                case MoveAnimationOptions.Left:
                    return new Point(-width, 0);
                case MoveAnimationOptions.Right:
                    return new Point(width, 0);
                case MoveAnimationOptions.Top:
                    return new Point(0, -height);
                case MoveAnimationOptions.Bottom:
                    return new Point(0, height);
                default:
                    return Point.Zero;
            }
        }
    }
}
