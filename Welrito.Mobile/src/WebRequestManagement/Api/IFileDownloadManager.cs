/*
 * Declares downloading a URL's content as a byte array, with an optional cancellation token, and a
 * void preload of a URL.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.WebRequestManagement.Api
{
    public interface IFileDownloadManager
    {
        Task<byte[]> DownloadFileFromUrlAsync(string url, CancellationToken cancellationToken = default);

        void PreloadFileFromUrl(string url);
    }
}
