using System.Threading;

namespace Welrito.Mobile
{
    /// <summary>
    /// Provides cancellation tokens for requests
    /// </summary>
    public interface IHasRequestsCancellationToken
    {
        /// <summary>
        /// Two tokens, so uncached requests can be cancelled apart from the rest.
        /// </summary>
        CancellationToken RequestsCancellationToken { get; }
        CancellationToken UncachedRequestsCancellationToken { get; }
    }
}
