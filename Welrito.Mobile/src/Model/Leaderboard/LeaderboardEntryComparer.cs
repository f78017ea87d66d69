/*
 * Equality for leaderboard rows: two ranked-user rows are equal when their users' Ids match, any
 * two separators count as equal, and every other pair falls back to reference equality.
 */
using System;
using System.Collections.Generic;

namespace Welrito.Mobile.Model.Leaderboard
{
    public class LeaderboardEntryComparer : IEqualityComparer<ILeaderboardEntry>
    {
        public bool Equals(ILeaderboardEntry x, ILeaderboardEntry y)
        {
            var lex = x as LeaderboardEntryForRankedUserModel;
            var ley = y as LeaderboardEntryForRankedUserModel;
            if (lex != null && ley != null)
            {
                // Both rows must have a non-null RankedUserModel here.
                return lex.RankedUserModel.Id.Equals(ley.RankedUserModel.Id);
            }

            LeaderboardSeparator separatorX;
            LeaderboardSeparator separatorY;
            if ((separatorX = x as LeaderboardSeparator) != null && (separatorY = y as LeaderboardSeparator) != null)
            {
                return true;
            }

            return x == y;
        }

        /// <summary>
        /// User rows hash by user Id, matching Equals, so two row objects for the same user fall
        /// into the same bucket.
        /// </summary>
        public int GetHashCode(ILeaderboardEntry obj)
        {
            var lex = obj as LeaderboardEntryForRankedUserModel;
            if (lex != null)
            {
                return lex.RankedUserModel.Id.GetHashCode();
            }

            return obj.GetHashCode();
        }
    }
}
