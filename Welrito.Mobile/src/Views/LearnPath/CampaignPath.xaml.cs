/*
 * Tab content view with a navigation header that exposes its one Skia canvas to callers through
 * ISkiaComponentsAware.
 */
using System.Collections.Generic;

using Welrito.Mobile.Common;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Views.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignPath : PrismTabContentViewWithNavigationHeaderBase, ISkiaComponentsAware
    {
        /// <summary>
        /// Builds a new one-element array on every read, so each caller gets a fresh list holding
        /// only this canvas.
        /// </summary>
        public IReadOnlyList<IHasSkia> SkiaComponents => new[] {TheCanvasCampaignPath};

        public CampaignPath()
        {
            InitializeComponent();
        }
    }
}
