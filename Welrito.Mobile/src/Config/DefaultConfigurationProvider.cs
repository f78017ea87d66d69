/*
 * Implements IConfigurationProvider by returning the static App.Configuration on every call.
 */
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Config
{
	public class DefaultConfigurationProvider: IConfigurationProvider
    {
		public Configuration GetConfiguration() => App.Configuration;
    }
}
