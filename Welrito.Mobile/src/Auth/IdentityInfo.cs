namespace Welrito.Mobile.Auth
{
    using Welrito.Mobile.RestClient.Proxy.Models;

    /// <summary>
    /// Persisted login state. At most one of the four token kinds is set at a time: setting any
    /// token to a non-null value clears the other three.
    /// </summary>
    public sealed class IdentityInfo
    {
        private FacebookAuthTokens? _facebookAuthTokens;
        private Welrito.Mobile.Auth.Apple.AppleAuthToken? _appleAuthToken;
        private AnonymousAuthToken? _anonymousAuthToken;
        private PasswordlessAuthToken? _passwordlessAuthToken;

        public bool IsError { get; set; }

        public string? ErrorMessage { get; set; }

        // multiple properties for more future extensibility (e.g. when facebook login is removed)
        public string? Username { get; set; } // null, if not authenticated

        /// <summary>
        /// Null if the server did not find the user; only used for error handling.
        /// </summary>
        public UserInfo? UserInfo
        {
            get; // null, if not found on server (only for error handling)
            set;
        }

        public bool Valid { get; set; }

        public AuthTokens? AuthTokens { get; set; } // null, if not authenticated with Auth0

        /// <summary>
        /// Setting null clears only this token and leaves the other kinds untouched, so assigning
        /// null never switches the login kind.
        /// </summary>
        public FacebookAuthTokens? FacebookAuthTokens // null, if not authenticated with Facebook
        {
            get
            {
                return this._facebookAuthTokens;
            }

            set
            {
                if (value != null)
                {
                    // clear other properties, because there should never be two ore more set, but only one (e.g. we should never have an Apple login and at the same time a FacebookLogin)
                    this._appleAuthToken = null;
                    this._anonymousAuthToken = null;
                    this._passwordlessAuthToken = null;
                }

                this._facebookAuthTokens = value;
            }
        }

        /// <summary>
        /// Null unless signed in as a guest; a non-null value clears the Facebook, Apple and
        /// email-link tokens.
        /// </summary>
        public AnonymousAuthToken? AnonymousAuthToken
        {
            get
            {
                return this._anonymousAuthToken;
            }

            set
            {
                if (value != null)
                {
                    // clear other properties, because there should never be two ore more set, but only one (e.g. we should never have an Apple login and at the same time a FacebookLogin)
                    this._facebookAuthTokens = null;
                    this._appleAuthToken = null;
                    this._passwordlessAuthToken = null;
                }

                this._anonymousAuthToken = value;
            }
        }

        /// <summary>
        /// Null unless signed in with Apple; a non-null value clears the other three tokens.
        /// </summary>
        public Welrito.Mobile.Auth.Apple.AppleAuthToken? AppleAuthToken
        {
            get
            {
                return this._appleAuthToken;
            }

            set
            {
                if (value != null)
                {
                    // clear other properties, because there should never be two ore more set, but only one (e.g. we should never have an Apple login and at the same time a FacebookLogin)
                    this._facebookAuthTokens = null;
                    this._anonymousAuthToken = null;
                    this._passwordlessAuthToken = null;
                }

                this._appleAuthToken = value;
            }
        }

        /// <summary>
        /// Null unless signed in by email link; a non-null value clears the other three tokens.
        /// </summary>
        public PasswordlessAuthToken? PasswordlessAuthToken
        {
            get
            {
                return this._passwordlessAuthToken;
            }

            set
            {
                if (value != null)
                {
                    // clear other properties, because there should never be two ore more set, but only one (e.g. we should never have an Apple login and at the same time a FacebookLogin)
                    this._facebookAuthTokens = null;
                    this._anonymousAuthToken = null;
                    this._appleAuthToken = null;
                }

                this._passwordlessAuthToken = value;
            }
        }
    }
}
