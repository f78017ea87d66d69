using System.Linq;
using System.Threading.Tasks;

namespace Welrito.Mobile.Api
{
    /// <summary>
    /// Provides the install referrer
    /// </summary>
    public interface IReferrerReporter
    {
        /// <summary>
        /// Lets callers skip GetReferrerAsync where no referrer is available.
        /// </summary>
        bool IsReferrerSupported { get; }
        /// <summary>
        /// Left best effort. Will only fail for errors that can not be recovered from, like no internet connection
        /// </summary>
        Task<string> GetReferrerAsync();
    }
}
