/*
 * Hands out a referrer string through a static TaskCompletionSource shared by every instance;
 * GetReferrerAsync does not finish until something completes ReferrerReceivedSource.
 */
using Welrito.Mobile.Api;
using System.Threading.Tasks;

namespace Welrito.Mobile.Droid.Impl
{
    public class ReferrerReporterDroid : IReferrerReporter
    {
        public static readonly TaskCompletionSource<string> ReferrerReceivedSource = new TaskCompletionSource<string>();

        public bool IsReferrerSupported => true;

        public async Task<string> GetReferrerAsync()
        {
            return await ReferrerReceivedSource.Task.ConfigureAwait(false);
        }
    }
}
