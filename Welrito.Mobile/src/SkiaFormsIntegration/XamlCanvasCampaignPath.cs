/*
 * Parameterless subclass that lets the campaign path canvas be created from XAML. It fills the
 * base constructor with services from the Prism container, a new SkResources and a new GPU/CPU
 * view wrapper that gets ForceCpu as its second argument.
 */
using SkiaSharp.Views.Forms;
using Welrito.Mobile.Caches;
using Welrito.Mobile.CampaignPath;
using Welrito.Mobile.CanvasComponents;

using Welrito.Mobile.CanvasComponents.SkUtil;
using Welrito.Mobile.Helper;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    public class XamlCanvasCampaignPath : CanvasCampaignPath
    {
        private const bool ForceCpu = false;

        public XamlCanvasCampaignPath() :
            base(App.ResolvePrismService<ISKFontReader>(),
                App.ResolvePrismService<ISvgCache>(),
                new SKViewGpuCpuWrapper(App.IsEmulator, ForceCpu, App.ResolvePrismService<IMainThreadService>()),
                new SkResources(),
                App.ResolvePrismService<ISkSvgDrawer>(),
                false)
        { }
    }
}
