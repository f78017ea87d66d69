using System;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(LeaderboardEntryNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(LeaderboardEntryConverter))]
    public partial class LeaderboardEntry : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of LeaderboardEntry. </summary>
        /// <param name="entityId"> ID of the Entity. </param>
        /// <param name="userId"> Users identifier. </param>
        /// <param name="userIdentityIdentifier"> Users identity manager identifier. </param>
        /// <param name="userNickname"> Users nickname. </param>
        /// <param name="highestOverallScore"> User highest overall score. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="userIdentityIdentifier"/> or <paramref name="userNickname"/> is null. </exception>
        public LeaderboardEntry(Guid entityId, Guid userId, string userIdentityIdentifier, string userNickname, double highestOverallScore)
        {
            // The public constructor rejects a null identity identifier or nickname, so entries
            // built by callers always carry both; the picture address is left unset here.
            if (userIdentityIdentifier == null)
            {
                throw new ArgumentNullException(nameof(userIdentityIdentifier));
            }
            if (userNickname == null)
            {
                throw new ArgumentNullException(nameof(userNickname));
            }

            // Guid and double parameters need no check; Guid.Empty and a score of zero are
            // accepted as given.
            EntityId = entityId;
            UserId = userId;
            UserIdentityIdentifier = userIdentityIdentifier;
            UserNickname = userNickname;
            HighestOverallScore = highestOverallScore;
        }

        /// <summary> Initializes a new instance of LeaderboardEntry. </summary>
        /// <param name="entityId"> ID of the Entity. </param>
        /// <param name="userId"> Users identifier. </param>
        /// <param name="userIdentityIdentifier"> Users identity manager identifier. </param>
        /// <param name="userNickname"> Users nickname. </param>
        /// <param name="userPictureUrl"> Users picture URL. </param>
        /// <param name="highestOverallScore"> User highest overall score. </param>
        internal LeaderboardEntry(Guid entityId, Guid userId, string userIdentityIdentifier, string userNickname, string userPictureUrl, double highestOverallScore)
        {
            // This overload does no null checks, so deserialized entries may hold null identity
            // identifier or nickname when the JSON omits them or sends null.
            EntityId = entityId;
            UserId = userId;
            UserIdentityIdentifier = userIdentityIdentifier;
            UserNickname = userNickname;
            // Null here means the picture address was absent or explicitly null in the JSON; the
            // two cases are not told apart after construction.
            UserPictureUrl = userPictureUrl;
            HighestOverallScore = highestOverallScore;
        }

        /// <summary> ID of the Entity. </summary>
        public Guid EntityId { get; set; }
        /// <summary> Users identifier. </summary>
        public Guid UserId { get; set; }
        /// <summary> Users identity manager identifier. </summary>
        public string UserIdentityIdentifier { get; set; }
        /// <summary> Users nickname. </summary>
        public string UserNickname { get; set; }
        /// <summary> Users picture URL. </summary>
        public string UserPictureUrl { get; set; }
        /// <summary> User highest overall score. </summary>
        public double HighestOverallScore { get; set; }
    }
}
