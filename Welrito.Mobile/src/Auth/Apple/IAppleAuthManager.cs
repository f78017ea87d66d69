/*
 * Types for Sign in with Apple: signing in, checking platform support, and querying the credential
 * state of an Apple user id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.Auth.Apple
{
    public enum AppleCredentialState
    {
        Revoked = 0,
        Authorized = 1,
        NotFound = 2,
        Transferred = 3,
        Unknown = 4,
        UnsupportedPlatform = 5
    }

    /// <summary>
    /// Values start at 1, so a default value of 0 matches no named member.
    /// </summary>
    public enum AppleUserDetectionStatus
    {
        Unsupported = 1,
        Unknown = 2,
        LikelyReal = 3
    }

    public interface IAppleAuthManager
    {
        Task<AppleAccount> SignInAsync(CancellationToken cancellationToken = default(CancellationToken));

        bool IsSignInWithAppleSupported();

        Task<AppleCredentialState> GetCredentialStateAsync(string appleUserId, CancellationToken cancellationToken = default(CancellationToken));
    }
}
