/*
 * XAML-creatable wrapper that passes true in the CPU fallback position and true as the final flag.
 */
using Welrito.Mobile.CanvasComponents;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    public class XamlSKViewGpuCpuWrapperWithLoop : SKViewGpuCpuWrapper
    {
        public XamlSKViewGpuCpuWrapperWithLoop() : base(App.IsEmulator, true,
                App.ResolvePrismService<IMainThreadService>(), true)
        {
        }
    }
}
