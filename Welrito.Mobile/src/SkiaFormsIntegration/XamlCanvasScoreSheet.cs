using Welrito.Mobile.Api;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Extensions;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    /// <summary>
    /// Score sheet view that rebuilds its layout whenever its allocated size really changes.
    /// </summary>
    public class XamlCanvasScoreSheet : CanvasScoreSheet
    {
        private double _previousWidth;
        private double _previousHeight;

        public XamlCanvasScoreSheet() 
            : base(
                new SKViewGpuCpuWrapper(App.IsEmulator, 
                    App.ResolvePrismService<ICpuFallbackManager>().HasToUseCpuFallback(), 
                    App.ResolvePrismService<IMainThreadService>(), true),
                new SKResources())
        {
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height); //must be called to allocate space to siblings, and also must be called FIRST, as windows position is set in this method

            // Layout passes often repeat the same size; skipping them avoids rebuilding the score
            // sheet for no change.
            if (!this.IsSizeAllocated(_previousWidth, _previousHeight))
            {
                return;
            }

            // The size is stored only after a real change, so the next call compares against the
            // size last used for a reset.
            _previousHeight = height;
            _previousWidth = width;

            ResetScoreSheet();
        }
    }
}
