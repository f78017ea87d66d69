using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ConfigAndUser
{
    /// <summary>
    /// The signed-in user, or null.
    /// </summary>
    public class UserProvider : IUserProvider
    {
        public User GetUser() => App.User;
    }
}
