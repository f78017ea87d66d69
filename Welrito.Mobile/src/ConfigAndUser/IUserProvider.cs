/*
 * Contract that returns the current User model from the proxy models.
 */
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ConfigAndUser
{
    public interface IUserProvider
    {
        User GetUser();
    }
}
