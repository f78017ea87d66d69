using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Api
{
    public interface ICpuFallbackManager
    {
        /// <summary>
        /// Whether or not to use CPU fallback based on recognition device models - if the CPU fallback is enabled in settings
        /// </summary>
        bool HasToUseCpuFallback();

        /// <summary>
        /// Synchronous, like HasToUseCpuFallback; returns the identifier as a plain string.
        /// </summary>
        string GetModelIdentifier();
    }
}
