// Stands in for Rg.Plugins.Popup.Animations.MoveAnimation: the content slides in from PositionIn
// and out to PositionOut.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public class MoveAnimation : BaseAnimation
    {
        private double _translationX;
        private double _translationY;

        public MoveAnimation()
            : this(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom)
        {
        }

        public MoveAnimation(MoveAnimationOptions positionIn, MoveAnimationOptions positionOut)
        {
            PositionIn = positionIn;
            PositionOut = positionOut;
            DurationIn = 300;
            DurationOut = 300;
        }

        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content == null)
            {
                return;
            }

            _translationX = content.TranslationX;
            _translationY = content.TranslationY;
            var start = Offset(PositionIn, content, page);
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

            return Task.WhenAll(background, content.TranslateTo(_translationX, _translationY, DurationIn, EasingIn));
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            var background = FadeBackground(page, false);
            if (content == null)
            {
                return background;
            }

            _translationX = content.TranslationX;
            _translationY = content.TranslationY;
            var end = Offset(PositionOut, content, page);
            return Task.WhenAll(background, content.TranslateTo(_translationX + end.X, _translationY + end.Y, DurationOut, EasingOut));
        }
    }
}
