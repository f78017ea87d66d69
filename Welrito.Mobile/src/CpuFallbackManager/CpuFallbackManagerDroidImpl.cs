using System.Linq;

namespace Welrito.Mobile.CpuFallbackManager
{
    /// <summary>
    /// Matches an Android device against the configured devices with CPU fallback: the key is
    /// manufacturer and model joined by a space, the values the OS releases ("*" matches all).
    /// </summary>
    public static class CpuFallbackManagerDroidImpl
    {
        public static string ModelIdentifier(string manufacturer, string model)
        {
            return $"{manufacturer} {model}";
        }

        public static bool UseCpuFallback(string manufacturer, string model, string osRelease,
            IDictionary<string, IList<string>> deviceInfos)
        {
            if (deviceInfos == null)
            {
                return false;
            }

            string modelIdentifier = ModelIdentifier(manufacturer, model);
            var releases = deviceInfos
                .Where(e => string.Equals(e.Key, modelIdentifier, StringComparison.OrdinalIgnoreCase))
                .SelectMany(e => e.Value ?? new List<string>());

            return releases.Any(release => release == "*" || release == osRelease);
        }
    }
}
