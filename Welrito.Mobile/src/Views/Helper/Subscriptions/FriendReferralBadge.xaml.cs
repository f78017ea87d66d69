/*
 * A Border control whose contents are built from its paired XAML markup when constructed.
 */
using Welrito.Mobile.ViewModels.Helper.Subscriptions;

namespace Welrito.Mobile.Views.Helper.Subscriptions;

public partial class FriendReferralBadge : Border
{
    public FriendReferralBadge()
    {
        InitializeComponent();
    }
}
