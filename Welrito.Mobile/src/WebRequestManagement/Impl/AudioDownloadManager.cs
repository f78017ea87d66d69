/*
 * Downloads a platform-specific audio file through the shared Akavache cache and returns its
 * bytes. iOS uses the CAF URL, Android the MKV URL, and any other platform the Opus URL; a null or
 * empty chosen URL yields null without a request. Cancellation and any other failure also yield
 * null, the latter logged, so callers must treat null as no audio.
 */
namespace Welrito.Mobile.WebRequestManagement.Impl
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Akavache;
    using NLog;
    using Welrito.Mobile.WebRequestManagement.Api;
    using Xamarin.Forms;
    using System.Reactive.Threading.Tasks;
    
    public class AudioDownloadManager : IAudioDownloadManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        
        public async Task<byte[]> DownloadAudioFileFromUrlAsync(
            string opusUrl,
            string cafUrl,
            string mkvUrl,
            CancellationToken cancellationToken = default)
        {
            try
            {
                var fileUrl = Device.RuntimePlatform switch
                {
                    Device.iOS => cafUrl,
                    Device.Android => mkvUrl,
                    _ => opusUrl
                };

                if (!string.IsNullOrEmpty(fileUrl))
                {
                    // DownloadUrl goes through the cache, so a repeated URL can be served from
                    // stored bytes.
                    return await AkavacheUtil.Cache.DownloadUrl(fileUrl).ToTask(cancellationToken);
                }
               
                Logger.Debug("No audiotrack available.");
                return null;
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "something went wrong loading audiofile");
                return null;
            }
        }
    }
}
