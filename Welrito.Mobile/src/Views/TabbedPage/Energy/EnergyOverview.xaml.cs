/*
 * Implements IHasSkia by passing both its calls, redraw and registration, on to the three named
 * child controls, so callers can treat the whole view as one Skia component.
 */
using System.Runtime.CompilerServices;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Energy
{
	public partial class EnergyOverview : ContentView, IHasSkia
	{
        public EnergyOverview ()
        {
            // Assigns the XAML-named child fields, which the forwarding methods below depend on
            // being set.
            InitializeComponent ();
        }

        public void InvalidateSurface()
        {
            EnergyIndicator.InvalidateSurface();
            NoLimitEnergyButton.InvalidateSurface();
            EnergyRefillButton.InvalidateSurface();
        }

        public void SkiaComponentRegistered()
        {
            EnergyIndicator.SkiaComponentRegistered();
            NoLimitEnergyButton.SkiaComponentRegistered();
            EnergyRefillButton.SkiaComponentRegistered();
        }
	}
}
