/*
 * A XAML page that lets the device rotate freely once it is built, and fits its layout inside the
 * safe-area insets it is given.
 */
using Plugin.DeviceOrientation;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.ChristmasSongs
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChristmasSongsPage
		: PrismPageWithNavigationHeaderBase
	{
		public ChristmasSongsPage()
		{
			InitializeComponent();

			CrossDeviceOrientation.Current.UnlockOrientation();
		}

		public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
		{
			// Only the top inset becomes padding, and side insets are dropped; the bottom inset
			// sizes Chin instead, so that element fills the bottom safe area.
			Padding = new Thickness(0, safeAreaInsets.Top, 0, 0);
			Chin.HeightRequest = safeAreaInsets.Bottom;
		}
	}
}
