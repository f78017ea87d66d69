/*
 * Ways to show a leaderboard: a personal ranking or a podium.
 */
namespace Welrito.Mobile.Enums
{
    public enum LeaderboardDisplayType
    {
        PersonalRanking,
        Podium
    }
}
