/*
 * Lets XAML create a piano score sheet with no arguments. Its SkiaSharp view wrapper is built from
 * the app's emulator flag, the current CPU fallback decision and the main thread service, and it
 * gets a fresh SKResources.
 */
using Welrito.Mobile.Api;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CanvasComponents.Piano;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    public class XamlCanvasPianoScoreSheet : CanvasPianoScoreSheet
    {
        public XamlCanvasPianoScoreSheet() 
            : base(
                new SKViewGpuCpuWrapper(App.IsEmulator, 
                    App.ResolvePrismService<ICpuFallbackManager>().HasToUseCpuFallback(), 
                    App.ResolvePrismService<IMainThreadService>(), true),
                new SKResources())
        {
        }
    }
}
