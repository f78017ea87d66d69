/*
 * Supplies one fixed base address for service calls, whatever the build or environment.
 */
using Welrito.Mobile.Api;

namespace Welrito.Mobile.Droid.Impl
{
    public class RunConfigurationServiceDroid : IRunConfigurationService
    {
        public string GetServiceBaseUrl()
        {
            return "https://service-api.example/";
        }
    }
}
