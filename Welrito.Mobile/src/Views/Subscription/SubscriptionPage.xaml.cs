/*
 * Hosts the subscription view in a Prism page, wiring the view's partial views to this page and
 * registering its Skia components once the XAML is built. Insets and appear and disappear events
 * are passed on to the view.
 */
using System.Linq;
using Prism.Mvvm;
using Welrito.Mobile.Common;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SubscriptionPage : PrismPageBase
	{
		public SubscriptionPage() : base(NLog.LogManager.GetCurrentClassLogger())
		{
			// Must run first, since the checks below read SubscriptionView, which it creates.
			InitializeComponent();

			if (SubscriptionView is IPartialViewsAware partialsAware && partialsAware.PartialViews.Any())
			{
				foreach (var partialView in partialsAware.PartialViews)
				{
					// Gives each partial view this page's view model as its binding context.
					ViewModelLocator.SetAutowirePartialView(partialView, this);
				}
			}

			if (SubscriptionView is ISkiaComponentsAware skiaAware && skiaAware.SkiaComponents.Any())
			{
				foreach (var skiaComponent in skiaAware.SkiaComponents)
				{
					RegisterSkiaComponent(skiaComponent);
				}
			}
		}

		public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
		{
			SubscriptionView.OnSafeAreaInsetsSet(safeAreaInsets);
		}

		protected override void SafeOnAppearing()
		{
			base.SafeOnAppearing();

			SubscriptionView.StartScrollDownAnimation();
		}

		protected override void SafeOnDisappearing()
		{
			base.SafeOnDisappearing();

			SubscriptionView.StopScrollDownAnimation();
		}
	}
}
