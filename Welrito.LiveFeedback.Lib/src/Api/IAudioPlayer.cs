using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.LiveFeedback.Lib.Api
{
    public interface IAudioPlayer : IDisposable
    {
        /// <summary>
        /// A null start time starts playback immediately; otherwise it starts at that device time.
        /// </summary>
        Task PlayAsync(double? startTime, CancellationToken cancellationToken = default);

        bool Start(double? startTime);

        /// <summary>
        /// Starts the playback immediately and stops it after the duration.
        /// </summary>
        void StartNowAndStopAfter(int playbackDurationInMilliseconds);

        void Stop();

        /// <summary>
        /// Stops playback, keeping the position for the next start.
        /// </summary>
        void Pause();

        void SeekTo(long positionInMilliseconds);

        /// <summary>
        /// Time on the device clock, the same reference as the start times passed to PlayAsync and
        /// Start.
        /// </summary>
        double GetDeviceCurrentTime();

        /// <summary>
        /// Prepares the platform's audio session for playback (iOS); Android needs none, so players do
        /// nothing here unless they override it.
        /// </summary>
        void ActivateAudioSession()
        {
        }
    }
}
