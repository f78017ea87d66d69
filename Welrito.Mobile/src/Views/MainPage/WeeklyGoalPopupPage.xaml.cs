/*
 * Builds a popup page that hands its logger to the base page, registers its gradient bar as a Skia
 * component, and stops the bar's animation when the page disappears.
 */
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.MainPage;
using Welrito.Mobile.Views.Base;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp.Extended.UI.Controls;
using Xamarin.Essentials;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Prism.Ioc;

namespace Welrito.Mobile.Views.MainPage
{
	public partial class WeeklyGoalPopupPage
	{
		public WeeklyGoalPopupPage() : base(NLog.LogManager.GetCurrentClassLogger())
		{
			InitializeComponent();

			// This call must come after InitializeComponent, because the named bar is only set
			// once the XAML has loaded.
			RegisterSkiaComponent(WeeklyGoalGradientBar);
		}

		protected override void SafeOnDisappearing()
		{
			base.SafeOnDisappearing();

			// Stops the bar's animation so it does not keep running while the page is hidden.
			WeeklyGoalGradientBar.StopAnimation();
		}
	}
}
