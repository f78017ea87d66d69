/*
 * Supplies a Configuration model synchronously.
 */
using Welrito.Mobile.RestClient.Proxy.Models;
namespace Welrito.Mobile.Config
{
    public interface IConfigurationProvider
    {
        Configuration GetConfiguration();
    }
}
