/*
 * Immutable holder for the values returned by an Apple sign-in: ID token, authorization code,
 * email, user id, name and Apple's real-user status.
 */
namespace Welrito.Mobile.Auth.Apple
{
    public class AppleAccount
    {
        public AppleAccount(string idToken, string authorizationCode, string email, string userId, string name, AppleUserDetectionStatus realUserStatus)
        {
            IdToken = idToken;
            AuthorizationCode = authorizationCode;
            Email = email;
            UserId = userId;
            Name = name;
            RealUserStatus = realUserStatus;
        }

        public string IdToken { get; }
        public string AuthorizationCode { get; }
        public string Email { get; }
        public string UserId { get; }
        public string Name { get; }
        public AppleUserDetectionStatus RealUserStatus { get; }

        /// <summary>
        /// Writes every field, including the ID token, authorization code and email, verbatim into
        /// the returned text.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(IdToken)}: {IdToken}, {nameof(AuthorizationCode)}: {AuthorizationCode}, {nameof(Email)}: {Email}, {nameof(UserId)}: {UserId}, {nameof(Name)}: {Name}, {nameof(RealUserStatus)}: {RealUserStatus}";
        }
    }
}
