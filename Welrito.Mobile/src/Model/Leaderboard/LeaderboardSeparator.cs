/*
 * Divider row in a leaderboard, with no tap command.
 */
using Prism.Mvvm;

namespace Welrito.Mobile.Model.Leaderboard
{
    public class LeaderboardSeparator : LeaderboardEntryBase
    {
        public LeaderboardSeparator() : 
            base(null)
        {
        }
    }
}
