/*
 * Exposes the read-only start URL of an auth flow.
 */
namespace Welrito.Mobile.Auth
{
    public interface IAuthInfo
    {
        string StartUrl { get; }
    }
}
