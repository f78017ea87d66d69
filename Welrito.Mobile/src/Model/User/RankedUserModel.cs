using System;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.User
{
    /// <summary>
    /// A user on a leaderboard: the score that ranks them and their rank (0 while unranked).
    /// </summary>
    public class RankedUserModel : UserModel
    {
        private int _rank;
        private double _highestOverallScore;

        public int Rank
        {
            get => _rank;
            set
            {
                SetProperty(ref _rank, value);
                RaisePropertyChanged(nameof(RankAsString));
            }
        }

        public string RankAsString => Rank > 0 ? Rank.ToString() : "-";

        public double HighestOverallScore
        {
            get => _highestOverallScore;
            set => SetProperty(ref _highestOverallScore, value);
        }

        public RankedUserModel(string imagePath, string username, Guid id, double highestOverallScore, int rank, string identityIdentifier)
            : base(imagePath, username, id, identityIdentifier)
        {
            _highestOverallScore = highestOverallScore;
            _rank = rank;
        }

        public RankedUserModel(LeaderboardEntry leaderboardEntry, int rank)
            : this(leaderboardEntry.UserPictureUrl, leaderboardEntry.UserNickname, leaderboardEntry.UserId,
                leaderboardEntry.HighestOverallScore, rank, leaderboardEntry.UserIdentityIdentifier)
        {
        }

        /// <summary>
        /// A copy with the same values, so the copy can be reranked (e.g. among friends) without
        /// changing this user's rank.
        /// </summary>
        public RankedUserModel ShallowCopy()
        {
            return new RankedUserModel(ImagePath, Username, Id, HighestOverallScore, Rank, IdentityIdentifier);
        }

        public RankedUserModel(ChallengeLeaderboardEntry challengeLeaderboardEntry, int rank)
            : this(challengeLeaderboardEntry.UserPictureUrl, challengeLeaderboardEntry.UserNickname, challengeLeaderboardEntry.UserId,
                challengeLeaderboardEntry.ChallengeScore, rank, challengeLeaderboardEntry.UserIdentityIdentifier)
        {
        }
    }
}
