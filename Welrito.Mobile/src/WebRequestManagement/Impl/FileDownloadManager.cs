/*
 * Downloads a file's bytes by URL through Akavache's GetOrFetchObject, so the HTTP fetch runs only
 * when the URL has no cached entry. A preload just starts that download and logs it if it fails.
 */
using System.Net.Http;
using Akavache;
using NLog;
using Welrito.Mobile.Akavache;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.WebRequestManagement.Impl
{
    /// <summary>
    /// Downloads files once and keeps them in the Akavache cache under their URL.
    /// </summary>
    public class FileDownloadManager : IFileDownloadManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// One HttpClient is shared by every instance and every call.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();
        private readonly IAkavacheUtil _akavacheUtil;

        public FileDownloadManager(IAkavacheUtil akavacheUtil)
        {
            _akavacheUtil = akavacheUtil;
        }

        public Task<byte[]> DownloadFileFromUrlAsync(string url, CancellationToken cancellationToken = default)
        {
            // The token cancels both the wait for synchronized cache access and the HTTP download
            // itself.
            return _akavacheUtil.ExecuteSynchronizedAsync(cache => cache.GetOrFetchObject(url, () => HttpClient.GetByteArrayAsync(url, cancellationToken)), cancellationToken);
        }

        public void PreloadFileFromUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            // The download is not awaited and is started without a token, so a failure only logs a
            // warning.
            Task.Run(async () =>
            {
                try
                {
                    await DownloadFileFromUrlAsync(url).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Logger.Warn(e, "preloading {0} failed", url);
                }
            });
        }
    }
}
