namespace Welrito.Mobile
{
    /// <summary>
    /// What the app asks Auth0 for at sign-in: the identity claims, and a refresh token
    /// (offline_access) so expired access tokens can be renewed.
    /// </summary>
    public static class Auth0Config
    {
        public const string AuthenticationScope = "openid profile email offline_access";
    }
}
