/*
 * Same as the looping variant, except that it passes false as the final constructor flag; the CPU
 * fallback position stays true.
 */
using Welrito.Mobile.CanvasComponents;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    public class XamlSKViewGpuCpuWrapperWithoutLoop : SKViewGpuCpuWrapper
    {
        public XamlSKViewGpuCpuWrapperWithoutLoop() : base(App.IsEmulator, true,
                App.ResolvePrismService<IMainThreadService>(), false)
        {
        }
    }
}
