/*
 * Constructor builds the badge view from its XAML-declared layout.
 */
namespace Welrito.Mobile.Views.Helper.Subscriptions;

public partial class FriendReferralBadge
{
	public FriendReferralBadge()
	{
		// Named XAML elements exist only after this call.
		InitializeComponent();
	}
}
