/*
 * User profile built either from identity-token claims or from a server User model. FromClaims
 * keeps only claims whose original issuer is the configured Auth0 domain written as an https URL
 * with a trailing slash, maps known claim types onto properties, ignores the rest, then validates
 * Id and Email. FromUser copies fields directly and does not validate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using Welrito.Common;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Auth
{
    public class UserInfo
    {
        public string Id { get; set; }
        public string Nickname { get; set; }
        public string Email { get; set; }
        public bool EmailVerified { get; set; }
        public Uri Picture { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public bool HasNewsletter { get; set; }

        public void Validate()
        {
            NotNullUtil.CheckNonNull(Id, nameof(Id));
            NotNullUtil.CheckNonNull(Email, nameof(Email));
        }

        public static UserInfo FromClaims(IEnumerable<Claim> claims)
        {
            var audience = App.Settings.Auth0Settings.Domain;
            UserInfo userInfo = new UserInfo();
            // String Equals is an exact ordinal match, so an issuer without the trailing slash or
            // in different case is skipped.
            var tokenClaims = claims.Where(c => c.OriginalIssuer.Equals("https://" + audience + "/"));
            bool isCustomEmail = false;
            // A repeated claim type overwrites the earlier value, so the last one wins.
            foreach (var claim in tokenClaims)
            {
                switch (claim.Type)
                {
                    case "sub":
                        userInfo.Id = claim.Value;
                        break;
                    case "https://taltatra.com/username":
                        userInfo.Nickname = claim.Value;
                        break;
                    case "email":
                        userInfo.Email = claim.Value;
                        break;
                    case "email_verified":
                        // bool.Parse accepts only true or false, ignoring case, and throws
                        // FormatException otherwise, which aborts the whole conversion.
                        userInfo.EmailVerified = bool.Parse(claim.Value);
                        break;
                    case "picture":
                        userInfo.Picture = new Uri(claim.Value);
                        break;
                    case "updated_at":
                        // Quotes are stripped and the text parsed with invariant culture; the
                        // DateTime to DateTimeOffset conversion uses its Kind, so a value without
                        // a zone is taken as local time.
                        userInfo.UpdatedAt = (DateTimeOffset)DateTime.Parse(claim.Value.Trim('"'), CultureInfo.InvariantCulture);
                        break;
                    case "https://taltatra.com/has_newsletter":
                        userInfo.HasNewsletter = bool.Parse(claim.Value);
                        break;
                    case "https://taltatra.com/customemail":
                        // Only the claim's presence matters; its value is never read.
                        isCustomEmail = true;
                        break;
                }
            }
            // Applied after the loop, so a custom-email claim overrides email_verified whichever
            // order they arrive in.
            if (isCustomEmail)
            {
                userInfo.EmailVerified = false;
            }
            // Validate checks Id and Email, which only the sub and email claims set.
            userInfo.Validate();
            return userInfo;
        }

        public static UserInfo FromUser(User user)
        {
            // Picture stays null when the user has none, while a malformed string makes the Uri
            // constructor throw; Id comes from IdentityIdentifier.
            return new UserInfo
            {
                Email = user.Email,
                EmailVerified = user.EmailVerified,
                HasNewsletter = user.HasNewsletter,
                Id = user.IdentityIdentifier,
                Nickname = user.Nickname,
                Picture = user.Picture == null ? null : new Uri(user.Picture),
                UpdatedAt = user.UpdatedAt
            };
        }
    }
}
