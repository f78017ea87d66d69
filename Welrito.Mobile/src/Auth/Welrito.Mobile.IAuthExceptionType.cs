/*
 * Categories of authentication failure: general, refresh token, Facebook, missing user and missing
 * token.
 */
namespace Welrito.Mobile.Auth
{
    public enum AuthExceptionType
    {
        Unauthenticated,

        RefreshTokenNotFound,
        RefreshTokenInvalid,
        RefreshTokenGeneral,

        FacebookAuthFailed,

        UserNotFound,

        NoTokenFound,
    }
}
