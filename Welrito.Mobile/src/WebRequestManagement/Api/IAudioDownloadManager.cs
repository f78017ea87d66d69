/*
 * Downloads audio as a byte array from three URLs named for Opus, CAF and MKV files; the token
 * defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.WebRequestManagement.Api
{
    public interface IAudioDownloadManager
    {
        Task<byte[]> DownloadAudioFileFromUrlAsync(string opusUrl,
                                                   string cafUrl,
                                                   string mkvUrl,
                                                   CancellationToken cancellationToken = default);
    }
}
