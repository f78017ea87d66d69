/*
 * Supplies the service base URL as a string; the implementation chooses its value.
 */
namespace Welrito.Mobile.Api
{
    public interface IRunConfigurationService
    {
        string GetServiceBaseUrl();
    }
}
