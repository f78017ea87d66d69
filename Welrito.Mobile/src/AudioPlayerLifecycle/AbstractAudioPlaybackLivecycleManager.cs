/*
 * Plays a solo track, optionally with a backing track, after downloading both in parallel, then
 * starts the resulting players together. Each PlayAsync first cancels the previous run through
 * StopPlayback and stores a fresh CancellationTokenSource, so only the latest call keeps a live
 * token. Subclasses supply platform audio-session activation, called after the downloads and
 * before players are created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.AudioPlayerLifecycle
{
    public abstract class AbstractAudioPlaybackLivecycleManager : IAudioPlaybackLivecycleManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Milliseconds waited before starting two or more players together.
        /// </summary>
        private const int StartDelayForAudioStart = 500;

        private readonly IAudioPlayerProvider _audioPlayerProvider;
        private readonly IFileDownloadManager _fileDownloadManager;

        /// <summary>
        /// Holds the source of the most recent PlayAsync call only; StopPlayback cancels it.
        /// </summary>
        private CancellationTokenSource _cancellationSource;

        public AbstractAudioPlaybackLivecycleManager(
            IAudioPlayerProvider audioPlayerProvider, IFileDownloadManager fileDownloadManager)
        {
            _audioPlayerProvider = audioPlayerProvider;
            _fileDownloadManager = fileDownloadManager;
        }

        protected abstract void InternalActivateAudioSession();

        public async Task PlayAsync(string soloTrackUrl, string backingTrackUrl, Action downloadCompleted = null)
        {
            StopPlayback();

            // An empty solo URL ends the call after the previous playback was already stopped, so
            // it acts as a plain stop.
            if (string.IsNullOrEmpty(soloTrackUrl)) return;

            var cancellationSource = new CancellationTokenSource();
            var cancellationToken = cancellationSource.Token;
            _cancellationSource = cancellationSource;

            var downloadTasks = new List<Task<byte[]>>
            {
                _fileDownloadManager.DownloadFileFromUrlAsync(soloTrackUrl, cancellationToken)
            };
            if (!string.IsNullOrEmpty(backingTrackUrl))
            {
                downloadTasks.Add(_fileDownloadManager.DownloadFileFromUrlAsync(backingTrackUrl, cancellationToken));
            }

            // If either download throws or is cancelled, the exception leaves PlayAsync here and
            // downloadCompleted is not invoked.
            var soundsData = await Task.WhenAll(downloadTasks)
                .ConfigureAwait(continueOnCapturedContext: false);
            downloadCompleted?.Invoke();

            // A StopPlayback or newer PlayAsync during the download cancels this token, so the
            // stale call throws OperationCanceledException before touching the audio session.
            cancellationToken.ThrowIfCancellationRequested();
            
            InternalActivateAudioSession();

            // Null download results are dropped, so one null download leaves the other track to
            // play alone, and two nulls leave an empty array.
            var audioPlayers = soundsData
                .Where(songData => songData != null)
                .Select(songData => _audioPlayerProvider.CreateMusicPlayer(1f, 1f, songData))
                .ToArray();

            // With two players, solo and backing, the 500 ms pause comes before the joint start; a
            // single player starts at once.
            if(audioPlayers.Length > 1) await Task.Delay(StartDelayForAudioStart, cancellationToken).ConfigureAwait(false);

            await AudioSyncHelper.PlayMultiplePlayersAsync(cancellationToken, audioPlayers)
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        public void StopPlayback()
        {
            try
            {
                // ObjectDisposedException is ignored because a disposed source has nothing left to
                // cancel.
                _cancellationSource?.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                Logger.Error(e, "exception during cancellation of AudioPlaybackLiveCycleManager cancellation token source");
            }
        }
    }
}
