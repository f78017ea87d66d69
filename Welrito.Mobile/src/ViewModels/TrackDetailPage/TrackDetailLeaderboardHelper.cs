/*
 * Turns an already ranked list of users into the rows of a track detail leaderboard, wrapping each
 * user in an entry bound to the tap command. Boards of 20 or fewer users are shown whole. Larger
 * boards show the top 20 and a trailing separator, unless the current user sits at index 15 or
 * below. In that case the top 10 is followed by a window of up to five users on each side of the
 * current user, with separators marking skipped ranks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Welrito.Mobile.Model.Leaderboard;
using Welrito.Mobile.Model.User;
using Xamarin.Forms.Internals;

namespace Welrito.Mobile.ViewModels.TrackDetailPage
{
    public static class TrackDetailLeaderboardHelper
    {
        private const int NumberOfClosestEntries = 5;
        private const int TresholdForSmallLeaderboard = 20;

        public static List<ILeaderboardEntry> GetTrackDetailLeaderboard(
            RankedUserModel currentUser,
            List<RankedUserModel> tmpLeaderboardUsers,
            IEqualityComparer<ILeaderboardEntry> comparer,
            ICommand onItemTappedCommand)
        {
            // Without a current user there is no window to build, so only the board size decides
            // the result.
            if (currentUser == null)
            {
                if (tmpLeaderboardUsers.Count <= TresholdForSmallLeaderboard)
                    return ToLeaderboardEntries(tmpLeaderboardUsers, onItemTappedCommand);

                return GetTop20PlusSeparatorAtTheEnd(tmpLeaderboardUsers, onItemTappedCommand);
            }

            // List position is taken as rank; -1 (user not in list) on a large board falls into
            // the top-20 branch below.
            var index = tmpLeaderboardUsers.IndexOf(currentUser);

            // small leaderboard, gib alle user
            if (tmpLeaderboardUsers.Count <= TresholdForSmallLeaderboard)
                return ToLeaderboardEntries(tmpLeaderboardUsers, onItemTappedCommand);

            // falls der User unter den top 15 ist, gib top 20 + separator
            if (index < TresholdForSmallLeaderboard - NumberOfClosestEntries)
                return GetTop20PlusSeparatorAtTheEnd(tmpLeaderboardUsers, onItemTappedCommand);

            // ansonsten gib top10, separator, nachbar users und separator am ende
            var usersToShow = GetTop(tmpLeaderboardUsers, TresholdForSmallLeaderboard / 2, onItemTappedCommand);

            var start = TresholdForSmallLeaderboard / 2 + 1;
            var tmpEndIndex = index + NumberOfClosestEntries;
            var tmpStartIndex = index - NumberOfClosestEntries;

            var count = start;

            // Example: 30 users, index 27 gives tmpEndIndex 32, so count is 3+5=8 and GetRange(22,
            // 8) ends at the last user.
            if (tmpEndIndex < tmpLeaderboardUsers.Count)
                count = NumberOfClosestEntries * 2 + 1;
            else
            {
                // falls wir uns am Ende der Liste befinden, werden nur die User bis zum Ende dargestellt.
                var diff = tmpLeaderboardUsers.Count - index;
                count = diff + NumberOfClosestEntries;
            }

            var entries = ToLeaderboardEntries(tmpLeaderboardUsers.GetRange(index - NumberOfClosestEntries, count), onItemTappedCommand);

            // At index 15 the window starts at 10, directly after the top ten, so no separator is
            // added.
            if (tmpStartIndex > TresholdForSmallLeaderboard / 2)
                usersToShow.Add(new LeaderboardSeparator());

            usersToShow.AddRange(entries);

            // Adds a separator only when users remain beyond the window's end.
            if (tmpLeaderboardUsers.Count - 1 > tmpEndIndex)
                usersToShow.Add(new LeaderboardSeparator());

            // Distinct keeps the first occurrence of each value the comparer treats as equal,
            // preserving row order.
            return usersToShow.Distinct(comparer).ToList();
        }

        private static List<ILeaderboardEntry> ToLeaderboardEntries(List<RankedUserModel> users, ICommand onItemTappedCommand)
        {
            return users
                .Select(u => new LeaderboardEntryForRankedUserModel(u, onItemTappedCommand))
                .Cast<ILeaderboardEntry>()
                .ToList();
        }

        private static List<ILeaderboardEntry> GetTop20PlusSeparatorAtTheEnd(List<RankedUserModel> tmpLeaderboardUsers, ICommand onItemTappedCommand)
        {
            var usersToShow = GetTop(tmpLeaderboardUsers, TresholdForSmallLeaderboard, onItemTappedCommand);
            usersToShow.Add(new LeaderboardSeparator());

            return usersToShow;
        }

        /// <summary>
        /// GetRange throws if fewer than top users exist; callers only reach this with more than 20
        /// users.
        /// </summary>
        private static List<ILeaderboardEntry> GetTop(List<RankedUserModel> tmpLeaderboardUsers, int top, ICommand onItemTappedCommand)
        {
            return ToLeaderboardEntries(tmpLeaderboardUsers.GetRange(0, top), onItemTappedCommand);
        }
    }
}
