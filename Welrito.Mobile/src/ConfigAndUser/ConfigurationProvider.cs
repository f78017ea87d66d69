using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ConfigAndUser
{
    /// <summary>
    /// The configuration the app holds: the signed-in user's, else the public one.
    /// </summary>
    public class ConfigurationProvider : IConfigurationProvider
    {
        public Configuration GetConfiguration() => App.Configuration;
    }
}
