/*
 * Extends a user model with follow and lead flags, deriving a localized follow/unfollow label and
 * a text color from the follow state for binding.
 */
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.User;

public class FriendModel : UserModel
{
    private bool _following;
    private bool _leading;

    public bool Following
    {
        get => _following;
        set
        {
           SetProperty(ref _following, value);
           // FollowUnfollowText and TextColor both read Following, so their change notices are
           // raised on every set.
           RaisePropertyChanged(nameof(FollowUnfollowText));
           RaisePropertyChanged(nameof(TextColor));
        }
    }
    /// <summary>
    /// Followed friends get the dimmer grey.
    /// </summary>
    public string TextColor => Following ? "#dddddd" : "#ffffff";
    public bool Leading
    {
        get => _leading;
        set => SetProperty(ref _leading, value, nameof(Leading));
    }

    public string FollowUnfollowText =>
        !Following
            ? ResxHelper.Localize("FriendsPageFollowText")
            : ResxHelper.Localize("FriendsPageUnfollowText");

    public FriendModel(Welrito.Mobile.RestClient.Proxy.Models.User userFromWeb) : base(userFromWeb)
    {
    }
}
