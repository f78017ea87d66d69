/*
 * Pads the view by the safe-area insets it receives, except at the bottom, and forwards Skia
 * surface invalidation and registration calls to its EnergyOverview child.
 */
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Energy
{
    public partial class EnergyRoot : ContentView, ISafeAreaInsetsAware, IHasSkia
    {
        public EnergyRoot()
        {
            InitializeComponent();
        }

        public void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Thickness is a struct, so this zeroes only the local copy, leaving no bottom
            // padding.
            safeAreaInsets.Bottom = 0;
            Padding = safeAreaInsets;
        }

        public void InvalidateSurface()
        {
            EnergyOverview.InvalidateSurface();
        }

        public void SkiaComponentRegistered()
        {
            EnergyOverview.SkiaComponentRegistered();
        }
    }
}
