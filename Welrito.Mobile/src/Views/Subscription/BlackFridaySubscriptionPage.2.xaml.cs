/*
 * Code-behind for a XAML page whose constructor only builds its compiled layout.
 */
using Welrito.Mobile.Views.Base;
using Microsoft.Maui.Controls.Xaml;

namespace Welrito.Mobile.Views.Subscription;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BlackFridaySubscriptionPage : PrismPageBase
{
	public BlackFridaySubscriptionPage()
	{
		// Named XAML elements stay unset until this call creates them.
		InitializeComponent();
	}
}
