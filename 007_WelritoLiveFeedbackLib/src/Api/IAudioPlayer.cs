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
        /// Time on the device clock, the same reference as the start times passed to PlayAsync and
        /// Start.
        /// </summary>
        double GetDeviceCurrentTime();
    }
}
