/*
 * Runs an authentication asynchronously and yields the resulting identity information.
 */
using System.Threading.Tasks;

namespace Welrito.Mobile.Auth
{
    public interface IAuthenticator
    {
        Task<IdentityInfo> AuthenticateAsync();
    }
}
