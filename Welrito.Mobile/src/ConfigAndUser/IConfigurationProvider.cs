/*
 * Contract that returns the current Configuration model from the proxy models.
 */
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ConfigAndUser
{
    public interface IConfigurationProvider
    {
        Configuration GetConfiguration();
    }
}
