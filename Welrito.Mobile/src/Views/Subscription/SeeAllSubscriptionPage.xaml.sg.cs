#pragma warning disable
namespace Welrito.Mobile.Views.Subscription {
	[Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Views/Subscription/SeeAllSubscriptionPage.xaml")]
	public partial class SeeAllSubscriptionPage : global::Welrito.Mobile.Views.Base.PrismPageBase {}
}
#pragma warning restore
