/*
 * Tests DelayCalibrator in two ways. Fed synthesized audio through FakeMicrophone, it measures how
 * late each click is heard. Fed pitch records directly, it fails with the default delay on a
 * timeout or on a delay of zero. Results are read only from the ResultReceived event and captured
 * into a TaskCompletionSource or a nullable tuple.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Calibrator;
using Welrito.PitchDetector.Lib.Pitch;
using Xunit;
using static Welrito.Tests.LiveFeedback.LiveFeedbackTestAudio;

namespace Welrito.Tests.LiveFeedback
{
    public class DelayCalibratorTests
    {
        [Fact]
        public async Task MeasuresDelayBetweenClicksAndTheirEcho()
        {
            var microphone = new FakeMicrophone();
            var result = new TaskCompletionSource<(CalibrationStatus, double)>();
            // Every player is the same silent object, so the calibrator's own clicks make no sound
            // and only the fed audio is heard.
            await using var calibrator = new DelayCalibrator(6, 3, new SilentPlayers(), microphone, Session());
            calibrator.ResultReceived += (status, delay) => result.TrySetResult((status, delay));
            calibrator.Start();
            // Calibration runs at 90 bpm (666 ms beats); each 440 Hz click is heard 150 ms late.
            microphone.Feed(Tones(Enumerable.Range(0, 6).SelectMany(_ => new[] { (0.0, 150.0), (440.0, 100.0), (0.0, 416.0) }).ToArray()));

            var (status, measured) = Await(result);
            Assert.Equal(CalibrationStatus.Successful, status);
            // The range allows up to 20 ms above the 150 ms fed in.
            Assert.InRange(measured, 150, 170);
        }

        [Fact]
        public void FailsWithDefaultDelayOnTimeoutOrDelayOfZero()
        {
            // At 60 bpm three tries give up at 3000 ms. Otherwise two runs of two 440 Hz records,
            // split by four misses, both on the beat, make a median delay of 0.
            var runs = new[]
            {
                new[] { (3000.0, 440f) },
                new[] { (1000.0, 440f), (1010, 440), (1020, 0), (1030, 0), (1040, 0), (1050, 0), (2000, 440), (2010, 440) }
            };
            var results = runs.Select(records =>
            {
                // A fresh calibrator for each run; this constructor takes no microphone, so
                // records arrive only through AddPitchRecord.
                var calibrator = new DelayCalibrator(3, 2, 60);
                (CalibrationStatus, double)? result = null;
                // ??= keeps the first result if the event fires again.
                calibrator.ResultReceived += (status, delay) => result ??= (status, delay);
                calibrator.Start();
                foreach (var (time, pitch) in records)
                    calibrator.AddPitchRecord(new PitchTracker.PitchRecord { Pitch = pitch, TimestampInMillis = time });
                // Read right after the records are added, so a run passes only if the event fired
                // during AddPitchRecord.
                return result;
            }).ToList();

            // Both runs must give Failed with the same default delay.
            Assert.All(results, r => Assert.Equal((CalibrationStatus.Failed, FeedbackProcessorConstants.DefaultTimeDelayInMilliseconds), r));
        }

        private class SilentPlayers : IAudioPlayerProvider, IAudioPlayer
        {
            /// <summary>
            /// Every create method returns this same object, so all players share its no-op
            /// methods.
            /// </summary>
            public IAudioPlayer CreateMusicPlayer(float playbackRate, float relativePlaybackVolume, byte[] data) => this;
            public IAudioPlayer CreatePrebeatPlayer(int bpm, float relativePlaybackVolume) => this;
            public IAudioPlayer CreateMetronomePlayer(int bpm, int beatsPerMeasure, float relativePlaybackVolume) => this;
            public Task PlayAsync(double? startTime, CancellationToken cancellationToken = default) => Task.CompletedTask;
            public bool Start(double? startTime) => true;
            public void StartNowAndStopAfter(int playbackDurationInMilliseconds) { }
            public void Stop() { }
            public void Pause() { }
            public void SeekTo(long positionInMilliseconds) { }
            public double GetDeviceCurrentTime() => 0;
            public void Dispose() { }
        }
    }
}
