/*
 * Leaderboard entry contract with a read-only scale and a settable Xamarin.Forms padding.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Model.Leaderboard
{
    public interface ILeaderboardEntry
    {
        double Scale { get; }
        Thickness Padding { get; set; }
    }
}
