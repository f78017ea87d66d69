#nullable enable
using Android.App;
using NLog;
using Plugin.CurrentActivity;
using Welrito.Mobile.Auth.Apple;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.Droid.Auth.Apple
{
    /// <summary>
    /// Sign in with Apple is not available on Android, so every call reports absence.
    /// </summary>
    public class AppleAuthManagerDroid : IAppleAuthManager
    {
        public Task<AppleAccount?> SignInAsync(CancellationToken cancellationToken = default)
        {
            // Null means no account, the same as a cancelled sign-in.
            return Task.FromResult<AppleAccount?>(null);
        }

        public bool IsSignInWithAppleSupported()
        {
            return false;
        }

        public Task<AppleCredentialState> GetCredentialStateAsync(string appleUserId, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<AppleCredentialState>(AppleCredentialState.Unknown);
        }
    }
}
