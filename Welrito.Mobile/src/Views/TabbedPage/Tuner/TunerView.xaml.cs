/*
 * Tuner tab page that lists its gradient view as its only Skia component, pads itself without a
 * bottom inset when its view model reports a tab-page parent, and moves the mic image between
 * Landscape and Portrait visual states on each size change until Destroy unhooks that handler.
 */
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Common;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.ViewModels.TabbedPage.Tuner;
using System.Collections.Generic;
using Prism.Navigation;

namespace Welrito.Mobile.Views.TabbedPage.Tuner
{
    public partial class TunerView : PrismTabContentViewBase, ISkiaComponentsAware, IDestructible
    {
        public IReadOnlyList<IHasSkia> SkiaComponents { get; }

        public TunerView()
        {
            InitializeComponent();

            SkiaComponents = new[] { GradientContentView };
            SizeChanged += TunerView_SizeChanged;
        }

        public override void OnSafeAreaInsetsSet(Xamarin.Forms.Thickness safeAreaInsets)
        {
            var vm = BindingContext as TunerViewModel;

            // The pattern also acts as a null check, so a missing or non-TunerViewModel binding
            // context falls back to the base inset handling.
            if(vm is object && vm.IsChildOfTabPage)
            {
                Padding = new Xamarin.Forms.Thickness(safeAreaInsets.Left, safeAreaInsets.Top, safeAreaInsets.Right, 0);

            }
            else
            {
                base.OnSafeAreaInsetsSet(safeAreaInsets);
            }

        }

        private void TunerView_SizeChanged(object sender, System.EventArgs e)
        {
            // Equal width and height, as in a 300 by 300 size, counts as Portrait.
            var state = (Width > Height) ? "Landscape" : "Portrait";
            Xamarin.Forms.VisualStateManager.GoToState(MicImage, state);
        }

        public void Destroy()
        {
            SizeChanged -= TunerView_SizeChanged;
        }
    }
}
