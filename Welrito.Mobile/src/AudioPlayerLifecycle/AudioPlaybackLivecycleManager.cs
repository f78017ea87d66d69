/*
 * Downloads a track's solo audio, and its backing audio when that is fully specified, then starts
 * the resulting players together. Each PlayAsync first stops the previous run through StopPlayback
 * and then stores a fresh CancellationTokenSource in a shared field. That token cuts off an older
 * run's downloads, start delay and synced start. After the downloads the audio session is
 * prepared, one player is built per downloaded byte array, and playback begins after a short fixed
 * delay.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.AudioPlayerLifecycle
{
    public class AudioPlaybackLivecycleManager : IAudioPlaybackLivecycleManager
    {
        /// <summary>
        /// Milliseconds waited between creating the players and starting them; the wait honours the
        /// token, so a StopPlayback during it aborts the start.
        /// </summary>
        private const int StartDelayForAudioStart = 500;

        private readonly IAudioPlayerProvider _audioPlayerProvider;
        private readonly IAudioDownloadManager _audioDownloadManager;
        private readonly IMicrophonePermissionManager _microphonePermissionManager;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Source for the most recent PlayAsync run; each new run overwrites it after StopPlayback
        /// has cancelled the old one, so only the latest run is reachable.
        /// </summary>
        private CancellationTokenSource _cancellationSource;

        public AudioPlaybackLivecycleManager(
            IAudioPlayerProvider audioPlayerProvider,
            IAudioDownloadManager audioDownloadManager,
            IMicrophonePermissionManager microphonePermissionManager)
        {
            _audioPlayerProvider = audioPlayerProvider;
            _audioDownloadManager = audioDownloadManager;
            _microphonePermissionManager = microphonePermissionManager;
        }

        public async Task PlayAsync(Track track, Action downloadCompleted = null)
        {
            NotNullUtil.CheckNonNull(track, nameof(track));

            // Runs before the URL check, so even a track lacking solo URLs stops whatever was
            // playing.
            StopPlayback();

            // All three solo formats are required; if any is null or empty the method returns
            // without downloading or playing anything.
            if (string.IsNullOrEmpty(track.SoloTrackOpusUrl)
                || string.IsNullOrEmpty(track.SoloTrackCafUrl)
                || string.IsNullOrEmpty(track.SoloTrackMkvUrl))
            {
                return;
            }

            var cancellationSource = new CancellationTokenSource();
            var cancellationToken = cancellationSource.Token;
            // The local token stays bound to this run even after a later call replaces the field.
            _cancellationSource = cancellationSource;

            var downloadTasks = new System.Collections.Generic.List<Task<byte[]>>
            {
                _audioDownloadManager.DownloadAudioFileFromUrlAsync(track.SoloTrackOpusUrl, track.SoloTrackCafUrl, track.SoloTrackMkvUrl, cancellationToken),
            };

            // The backing track is optional and added only when all three of its URLs are set; the
            // solo download stays first, so songs[0] is always the solo audio.
            if (!string.IsNullOrEmpty(track.BackingTrackOpusUrl)
                && !string.IsNullOrEmpty(track.BackingTrackCafUrl)
                && !string.IsNullOrEmpty(track.BackingTrackMkvUrl))
            {
                downloadTasks.Add(_audioDownloadManager.DownloadAudioFileFromUrlAsync(track.BackingTrackOpusUrl, track.BackingTrackCafUrl, track.BackingTrackMkvUrl, cancellationToken));
            }

            // Downloads run in parallel; if any one throws, WhenAll throws and nothing is played.
            var songs = await Task.WhenAll(downloadTasks);
            // The callback runs before the cancellation check, so it can fire for a run that was
            // stopped meanwhile; the check then throws OperationCanceledException instead of
            // preparing playback.
            downloadCompleted?.Invoke();
            cancellationToken.ThrowIfCancellationRequested();

            _microphonePermissionManager.PrepareAudioSession();
            // One player per downloaded byte array, in download-list order.
            IAudioPlayer[] audioPlayers = songs.Select(songData => _audioPlayerProvider.CreateMusicPlayer(1, 1, songData)).ToArray();
            await Task.Delay(StartDelayForAudioStart, cancellationToken);
            await AudioSyncHelper.PlayMultiplePlayersAsync(cancellationToken, audioPlayers);
        }

        public void StopPlayback()
        {
            // Does nothing when no run has started; cancelling an already cancelled source has no
            // further effect. Other exceptions are logged, not rethrown, so PlayAsync's initial
            // stop never fails on them.
            try
            {
                _cancellationSource?.Cancel();
            }
            catch (ObjectDisposedException)
            {
                // this is fine, when remaining tasks use the CancellationToken, after its CancellationTokenSource had been disposed which are no longer working
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "exception during cancellation of AudioPlaybackLiveCycleManager cancellation token source");
            }
        }
    }
}
