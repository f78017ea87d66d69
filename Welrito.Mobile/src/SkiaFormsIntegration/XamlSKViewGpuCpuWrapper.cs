/*
 * Parameterless subclass for XAML use. It builds the wrapper with the emulator flag, true, the
 * main thread service and false.
 */
using SkiaSharp.Views.Forms;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Common;
using Welrito.Mobile.Helper;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    public class XamlSKViewGpuCpuWrapper : SKViewGpuCpuWrapper
    {
        public XamlSKViewGpuCpuWrapper() : base(App.IsEmulator, true, App.ResolvePrismService<IMainThreadService>(), false) { }
    }
}
