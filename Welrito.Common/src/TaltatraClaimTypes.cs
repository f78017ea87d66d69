/*
 * Holds one claim type, written as a URI, for an identity identifier.
 */
namespace Welrito.Common
{
    public static class TaltatraClaimTypes
    {
        public const string IdentityIdentifier = "https://auth.taltatra.com/claims/IdentityIdentifier";
    }
}
