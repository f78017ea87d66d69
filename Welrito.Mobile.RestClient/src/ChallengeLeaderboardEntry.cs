#nullable disable

using System;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> Represents and entry on the leaderboard. </summary>
    public partial class ChallengeLeaderboardEntry
    {
        /// <summary> Initializes a new instance of ChallengeLeaderboardEntry. </summary>
        /// <param name="userId"> The user id of the played entry. </param>
        /// <param name="userIdentityIdentifier"> The user identity identifier of the played entry. </param>
        /// <param name="userNickname"> The user nickname. </param>
        /// <param name="challengeId"> The challenge, the entry refers to. </param>
        /// <param name="challengeScore"> The overall score of the challenge entry. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="userIdentityIdentifier"/> or <paramref name="userNickname"/> is null. </exception>
        public ChallengeLeaderboardEntry(Guid userId, string userIdentityIdentifier, string userNickname, Guid challengeId, double challengeScore)
        {
            // The public constructor rejects a null identity identifier or nickname. Only the
            // internal constructor used by the deserializers accepts them.
            if (userIdentityIdentifier == null)
            {
                throw new ArgumentNullException(nameof(userIdentityIdentifier));
            }
            if (userNickname == null)
            {
                throw new ArgumentNullException(nameof(userNickname));
            }

            // UserPictureUrl is not a parameter here, so it starts as null until a caller sets it.
            UserId = userId;
            UserIdentityIdentifier = userIdentityIdentifier;
            UserNickname = userNickname;
            ChallengeId = challengeId;
            ChallengeScore = challengeScore;
        }

        /// <summary> Initializes a new instance of ChallengeLeaderboardEntry. </summary>
        /// <param name="userId"> The user id of the played entry. </param>
        /// <param name="userIdentityIdentifier"> The user identity identifier of the played entry. </param>
        /// <param name="userNickname"> The user nickname. </param>
        /// <param name="userPictureUrl"> A picture of the user set by the user. </param>
        /// <param name="challengeId"> The challenge, the entry refers to. </param>
        /// <param name="challengeScore"> The overall score of the challenge entry. </param>
        internal ChallengeLeaderboardEntry(Guid userId, string userIdentityIdentifier, string userNickname, string userPictureUrl, Guid challengeId, double challengeScore)
        {
            // No null checks are made here. Deserialized entries may hold null strings, and code
            // that reads these properties must allow for that.
            UserId = userId;
            UserIdentityIdentifier = userIdentityIdentifier;
            UserNickname = userNickname;
            UserPictureUrl = userPictureUrl;
            ChallengeId = challengeId;
            ChallengeScore = challengeScore;
        }

        /// <summary> The user id of the played entry. </summary>
        public Guid UserId { get; set; }
        /// <summary> The user identity identifier of the played entry. </summary>
        public string UserIdentityIdentifier { get; set; }
        /// <summary> The user nickname. </summary>
        public string UserNickname { get; set; }
        /// <summary> A picture of the user set by the user. </summary>
        public string UserPictureUrl { get; set; }
        /// <summary> The challenge, the entry refers to. </summary>
        public Guid ChallengeId { get; set; }
        /// <summary> The overall score of the challenge entry. </summary>
        public double ChallengeScore { get; set; }
    }
}
