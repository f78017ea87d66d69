// Stands in for Rg.Plugins.Popup.Animations.ScaleAnimation: the content grows or shrinks from
// ScaleIn to its own scale (fading in) and to ScaleOut (fading out), moving from/to the positions.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : BaseAnimation
    {
        private double _scale;
        private double _opacity;
        private double _translationX;
        private double _translationY;

        public ScaleAnimation()
        {
            ScaleIn = 0.8;
            ScaleOut = 0.8;
            PositionIn = MoveAnimationOptions.Center;
            PositionOut = MoveAnimationOptions.Center;
        }

        public double ScaleIn { get; set; }

        public double ScaleOut { get; set; }

        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content == null)
            {
                return;
            }

            _scale = content.Scale;
            _opacity = content.Opacity;
            _translationX = content.TranslationX;
            _translationY = content.TranslationY;

            var start = Offset(PositionIn, content, page);
            content.Scale = ScaleIn;
            content.Opacity = 0;
            content.TranslationX = _translationX + start.X;
            content.TranslationY = _translationY + start.Y;
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);
            if (content == null)
            {
                return;
            }

            content.Scale = _scale;
            content.Opacity = _opacity;
            content.TranslationX = _translationX;
            content.TranslationY = _translationY;
        }

        public override Task Appearing(View content, PopupPage page)
        {
            var background = FadeBackground(page, true);
            if (content == null)
            {
                return background;
            }

            return Task.WhenAll(
                background,
                content.ScaleTo(_scale, DurationIn, EasingIn),
                content.FadeTo(_opacity, DurationIn, EasingIn),
                content.TranslateTo(_translationX, _translationY, DurationIn, EasingIn));
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            var background = FadeBackground(page, false);
            if (content == null)
            {
                return background;
            }

            _scale = content.Scale;
            _opacity = content.Opacity;
            _translationX = content.TranslationX;
            _translationY = content.TranslationY;
            var end = Offset(PositionOut, content, page);
            return Task.WhenAll(
                background,
                content.ScaleTo(ScaleOut, DurationOut, EasingOut),
                content.FadeTo(0, DurationOut, EasingOut),
                content.TranslateTo(_translationX + end.X, _translationY + end.Y, DurationOut, EasingOut));
        }
    }
}
