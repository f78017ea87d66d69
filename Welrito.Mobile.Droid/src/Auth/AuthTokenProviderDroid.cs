/*
 * Refreshes an Auth0 token on Android with a client built by Auth0ClientUtil, then copies each
 * field of that result into the RefreshTokenResult type that the base provider works with.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Auth;

namespace Welrito.Mobile.Droid.Auth
{
  public class AuthTokenProviderDroid : AuthTokenProviderBase
  {
    public AuthTokenProviderDroid(IAuthManager authManager) : base(authManager)
    {
    }

    protected override async Task<RefreshTokenResult> RefreshAuth0TokenAsync(string refreshToken)
    {
      // A new client is created on every refresh. Error and IsError are copied through too, so the
      // caller learns of a failed refresh from the returned object.
      var refreshTokenResult = await Auth0ClientUtil.CreateClient().RefreshTokenAsync(refreshToken);

      return new RefreshTokenResult
      {
        AccessToken = refreshTokenResult.AccessToken,
        ExpiresIn = refreshTokenResult.ExpiresIn,
        IdentityToken = refreshTokenResult.IdentityToken,
        RefreshToken = refreshTokenResult.RefreshToken,
        Error = refreshTokenResult.Error,
        IsError = refreshTokenResult.IsError
      };
    }
  }
}
