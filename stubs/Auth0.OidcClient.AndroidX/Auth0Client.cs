// Stand-in for Auth0.OidcClient (Android): login and token refresh answer for a local test
// identity instead of calling Auth0. PrepareLoginAsync gives the authorize URL of the configured
// domain; ProcessResponseAsync accepts the redirect carrying the same state and signs in
// Auth0Client.TestUser (an error in the redirect, or another state, gives an error result).
// Tokens are unsigned JWTs naming the test user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Results;

namespace Auth0.OidcClient
{
    public class Auth0ClientOptions
    {
        public string Domain { get; set; }

        public string ClientId { get; set; }

        public string Scope { get; set; } = "openid profile email";

        public string RedirectUri { get; set; }
    }

    /// <summary>The identity the stand-in signs in.</summary>
    public sealed class Auth0TestUser
    {
        public string Subject { get; set; } = "auth0|welrito-test-user";

        public string Email { get; set; } = "test.user@welrito.test";

        public string Name { get; set; } = "Test User";

        public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromHours(1);
    }

    public class Auth0Client
    {
        private readonly Auth0ClientOptions _options;

        public Auth0Client(Auth0ClientOptions options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public static Auth0TestUser TestUser { get; set; } = new Auth0TestUser();

        public Task<AuthorizeState> PrepareLoginAsync(object extraParameters = null, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var state = Guid.NewGuid().ToString("N");
            // The query carries no nonce or code_challenge, which the OIDC client adds to a real
            // authorize URL, and the CodeVerifier below is a random value that nothing checks.
            var query = new Dictionary<string, string>
            {
                ["response_type"] = "code",
                ["client_id"] = _options.ClientId,
                ["redirect_uri"] = _options.RedirectUri,
                ["scope"] = _options.Scope,
                ["state"] = state,
            };
            foreach (var property in extraParameters?.GetType().GetProperties() ?? new System.Reflection.PropertyInfo[0])
            {
                query[property.Name] = property.GetValue(extraParameters)?.ToString();
            }

            return Task.FromResult(new AuthorizeState
            {
                State = state,
                CodeVerifier = Guid.NewGuid().ToString("N"),
                RedirectUri = _options.RedirectUri,
                StartUrl = $"https://{_options.Domain}/authorize?" + string.Join("&", query.Where(p => p.Value != null).Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value))),
            });
        }

        public Task<LoginResult> ProcessResponseAsync(string data, AuthorizeState state, object extraParameters = null, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var parameters = Parse(data);
            if (parameters.TryGetValue("error", out var error))
            {
                return Task.FromResult(new LoginResult(error, parameters.TryGetValue("error_description", out var description) ? description : null));
            }

            if (!parameters.TryGetValue("state", out var returnedState) || returnedState != state?.State)
            {
                return Task.FromResult(new LoginResult("invalid_state"));
            }

            // No code from the redirect is read or sent to a token endpoint, so whatever else the
            // redirect holds plays no part.
            return Task.FromResult<LoginResult>(new LocalLoginResult(TestUser, _options));
        }

        public Task<RefreshTokenResult> RefreshTokenAsync(string refreshToken, object extraParameters = null, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Any non-empty refresh token is accepted, even one never issued here, where the real
            // client sends it to Auth0's token endpoint, which refuses an unknown or revoked one.
            if (string.IsNullOrEmpty(refreshToken))
            {
                return Task.FromResult(new RefreshTokenResult { Error = "invalid_grant" });
            }

            return Task.FromResult<RefreshTokenResult>(new LocalRefreshTokenResult(TestUser, _options));
        }

        public Task<RefreshTokenResult> RefreshTokenAsync(string refreshToken) => RefreshTokenAsync(refreshToken, null, default);

        private static Dictionary<string, string> Parse(string data)
        {
            var result = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(data))
            {
                return result;
            }

            var start = data.IndexOfAny(new[] { '?', '#' });
            var query = start >= 0 ? data.Substring(start + 1) : data;
            foreach (var pair in query.Split('&', '#').Where(p => p.Length > 0))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                result[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty;
            }

            return result;
        }

        internal static string Token(Auth0TestUser user, Auth0ClientOptions options, string use, DateTimeOffset expires)
        {
            static string Encode(object value) => Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            var payload = new Dictionary<string, object>
            {
                ["iss"] = $"https://{options.Domain}/",
                ["aud"] = options.ClientId,
                ["sub"] = user.Subject,
                ["email"] = user.Email,
                ["name"] = user.Name,
                ["token_use"] = use,
                ["iat"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["exp"] = expires.ToUnixTimeSeconds(),
                ["jti"] = Guid.NewGuid().ToString("N"),
            };
            return Encode(new { alg = "none", typ = "JWT" }) + "." + Encode(payload) + ".";
        }

        private sealed class LocalLoginResult : LoginResult
        {
            public LocalLoginResult(Auth0TestUser user, Auth0ClientOptions options)
            {
                _authenticationTime = DateTimeOffset.UtcNow;
                _expiration = _authenticationTime + user.TokenLifetime;
                _accessToken = Token(user, options, "access", _expiration);
                _identityToken = Token(user, options, "id", _expiration);
                // Auth0 issues opaque refresh tokens; here it is an unsigned JWT like the others,
                // expiring 30 days after the access token.
                _refreshToken = Token(user, options, "refresh", _expiration.AddDays(30));
                _user = new ClaimsPrincipal(new ClaimsIdentity(new[]
                {
                    new Claim("sub", user.Subject),
                    new Claim("email", user.Email),
                    new Claim("name", user.Name),
                    new Claim("email_verified", "true"),
                }, "Auth0", "name", "role"));
            }

            private readonly ClaimsPrincipal _user;
            private readonly string _accessToken;
            private readonly string _identityToken;
            private readonly string _refreshToken;
            private readonly DateTimeOffset _expiration;
            private readonly DateTimeOffset _authenticationTime;

            public override ClaimsPrincipal User => _user;

            public override string AccessToken => _accessToken;

            public override string IdentityToken => _identityToken;

            public override string RefreshToken => _refreshToken;

            public override DateTimeOffset AccessTokenExpiration => _expiration;

            public override DateTimeOffset? AuthenticationTime => _authenticationTime;
        }

        private sealed class LocalRefreshTokenResult : RefreshTokenResult
        {
            public LocalRefreshTokenResult(Auth0TestUser user, Auth0ClientOptions options)
            {
                _expiresIn = (int)user.TokenLifetime.TotalSeconds;
                _expiration = DateTimeOffset.UtcNow + user.TokenLifetime;
                _accessToken = Token(user, options, "access", _expiration);
                _identityToken = Token(user, options, "id", _expiration);
                _refreshToken = Token(user, options, "refresh", _expiration.AddDays(30));
            }

            private readonly string _identityToken;
            private readonly string _accessToken;
            private readonly string _refreshToken;
            private readonly int _expiresIn;
            private readonly DateTimeOffset _expiration;

            public override string IdentityToken => _identityToken;

            public override string AccessToken => _accessToken;

            public override string RefreshToken => _refreshToken;

            public override int ExpiresIn => _expiresIn;

            public override DateTimeOffset AccessTokenExpiration => _expiration;
        }
    }
}
