/*
 * Base for a measure on a score line that can be squeezed horizontally to fit. It keeps an
 * adaptive horizontal scale and hands subclasses a draw info that carries it. As a result, their
 * horizontally adapted sizes and measured text widths shrink together, while vertical sizes stay
 * the same.
 */
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.FontMapping;
using Welrito.Mobile.Api;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents.Measure
{
    public abstract class CanvasMeasure : DrawableBase
    {
        protected readonly ISKFontReader SkFontReader = DependencyService.Get<ISKFontReader>();
        protected readonly ICharMapper CharMapper = DependencyService.Get<ICharMapper>();

        private float _adaptiveHorizontalScale = 1;

        private CanvasScoreLine _line;

        public float AdaptiveHorizontalScale
        {
            get => _adaptiveHorizontalScale;
            set
            {
                _adaptiveHorizontalScale = value;
            }
        }

        public CanvasScoreLine Line
        {
            get { return _line; }
            set
            {
                _line = value;
            }
        }

        /// <summary>
        /// Lowers the scale by 0.05 with no lower bound of its own. Check HorizontalShrinkAllowed
        /// first; it returns false once the scale is at or below 0.5.
        /// </summary>
        public void HorizontallyShrink()
        {
            AdaptiveHorizontalScale -= 0.05f;
        }

        public bool HorizontalShrinkAllowed()
        {
            const float minAdaptiveHorizontalScale = 0.5f;

            return AdaptiveHorizontalScale > minAdaptiveHorizontalScale;
        }

        /// <summary>
        /// Returns the measure to full width, undoing every earlier shrink step at once.
        /// </summary>
        public void ResetHorizontalShrink()
        {
            AdaptiveHorizontalScale = 1;
        }

        protected override float InternalDraw(IDrawInfo drawInfo)
        {
            // Every subclass draw goes through this copy of drawInfo, so the shrink applies
            // without subclasses reading AdaptiveHorizontalScale themselves.
            var adaptedDrawInfo = drawInfo.GetWithNewAdaptiveHorizontalScale(AdaptiveHorizontalScale);
            return InternalMeasureDraw(adaptedDrawInfo);
        }

        protected abstract float InternalMeasureDraw(IDrawInfo drawInfo);
    }
}
