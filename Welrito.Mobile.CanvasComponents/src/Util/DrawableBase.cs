/*
 * Stores a score-sheet container fixed at construction and passes each public Draw call straight
 * to the subclass's InternalDraw, returning its Dimension unchanged.
 */
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Util
{
    public abstract class DrawableBase : IDrawable
    {
        /// <summary>
        /// Readonly, so it is set once by the constructor; a null argument is stored without any
        /// check.
        /// </summary>
        private readonly CanvasScoreSheet _container;
        protected abstract Dimension InternalDraw(DrawInfo drawInfo);
        public CanvasScoreSheet Container
        {
            get
            {
                return _container;
            }
        }

        protected DrawableBase(CanvasScoreSheet container)
        {
            _container = container;
        }

        public Dimension Draw(DrawInfo drawInfo)
        {
            return InternalDraw(drawInfo);
        }
    }
}
