/*
 * Captures mono 16-bit PCM audio from the device on a background task and passes each filled
 * buffer to the base class's DataRead, along with a timestamp from the supplied timer. Start
 * chooses the sample rate, allocates one buffer that every read reuses, and launches the record
 * loop. Stop cancels that loop's token and blocks until the task has ended and the recorder is
 * released. The _active flag turns a repeated Start or Stop into a no-op. Read and processing
 * errors go to a throttled logger, and the loop carries on.
 */
using System;
using System.Threading.Tasks;
using Android.Media;
using System.Linq;
using System.Threading;
using Java.Lang;
using NLog;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.ThrottledNLog;

namespace Welrito.Mobile.Droid.Impl
{
    public class MicrophoneInterfaceDroid : AbstractMicrophoneInterfaceBase
    {
        /// <summary>
        /// Passed as the delay argument with every frame handed to DataRead.
        /// </summary>
        private const long ConstantDelay = 0;
        private int _optimalSampleRate;
        private int _optimalBufferSize;
        private byte[] _audioBuffer;
        private AudioRecord _audioRecord;
        private Task _recordTask;
        private CancellationTokenSource _cancellationTokenSourceForRecordTask;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly Logger ThrottledLogger = ThrottledLogManager.GetThrottledLogger(typeof(MicrophoneInterfaceDroid));
        /// <summary>
        /// Start sets this flag and Stop clears it; volatile so a check on one thread sees a write
        /// made on another.
        /// </summary>
        private volatile bool _active;

        public override void Start(ITimer timer)
        {
            if (_active)
            {
                return;
            }
            // The flag is set before setup. The next statement then picks 44100 or 48000 Hz,
            // whichever has the smaller positive minimum buffer size; negative error codes are
            // filtered out. For example, sizes of 3584 and 3840 select 44100 Hz with a 3584-byte
            // buffer. If neither size is positive, First throws.
            _active = true;

            (_optimalSampleRate, _optimalBufferSize) = new[] { 44100, 48000 }
                .Select(r => (r, AudioRecord.GetMinBufferSize(r, ChannelIn.Mono,
                    Android.Media.Encoding.Pcm16bit)))
                .Where(t => t.Item2 > 0)
                .OrderBy(t => t.Item2)
                .First();

            // ReadAudio reads Timer for every frame, so it has to be assigned before the task
            // starts.
            Timer = timer;

            _cancellationTokenSourceForRecordTask = new CancellationTokenSource();
            // A single buffer is reused for every read; DataRead receives it with the count of
            // valid bytes, not a fresh copy.
            _audioBuffer = new byte[_optimalBufferSize];
            _recordTask = StartRecorderTask(_cancellationTokenSourceForRecordTask.Token);
        }

        public override void Stop()
        {
            if (!_active)
            {
                return;
            }
            _active = false;
            // Cancelling ends the while loop after the current read, and Wait then blocks until
            // the recorder is stopped and released.
            _cancellationTokenSourceForRecordTask.Cancel();
            _cancellationTokenSourceForRecordTask.Dispose();
            _recordTask?.Wait();
            Logger.Debug("Microphone Interface stopped and disposed.");
        }

        private bool ExternalInputSourceConnected()
        {
            try
            {
                // Reports true when any input device is a wired headset, Bluetooth A2DP or
                // Bluetooth SCO device; the recorder then uses the Camcorder source instead of
                // Mic.
                var result = ((AudioManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.AudioService))
                    .GetDevices(GetDevicesTargets.Inputs)
                    .Any(p => p.Type == AudioDeviceType.WiredHeadset || p.Type == AudioDeviceType.BluetoothA2dp ||
                              p.Type == AudioDeviceType.BluetoothSco);
                if (result)
                    Logger.Debug("External input source detected, forcing use of builtin mic.");
                return result;
            }
            catch (System.Exception ex)
            {
                // If the device query fails, this returns false, so recording falls back to the
                // Mic source.
                Logger.Error(ex, "Error while getting audio input devices. Using default microphone.");
                return false;
            }
        }

        private Task StartRecorderTask(CancellationToken token)
        {
            return Task.Run(() =>
            {
                // The using disposes the recorder whenever the task body exits, including the
                // early return below. The field also holds it so ReadAudio can reach it.
                using var audioRecord = _audioRecord = new AudioRecord(ExternalInputSourceConnected() ? AudioSource.Camcorder : AudioSource.Mic,
                    sampleRateInHz: _optimalSampleRate,
                    channelConfig: ChannelIn.Mono,
                    audioFormat: Android.Media.Encoding.Pcm16bit,
                    bufferSizeInBytes: _optimalBufferSize);
                try
                {
                    _audioRecord.StartRecording();
                    Logger.Debug("Microphone Interface started.");
                }
                catch (System.Exception e)
                {
                    Logger.Error(e, "Failed to start the microphone recorder.");
                    return;
                }

                // Each iteration performs one blocking read, and the loop repeats until Stop
                // requests cancellation.
                while (!token.IsCancellationRequested)
                    ReadAudio();

                try
                {
                    // The recorder is stopped and then released; a failure here is only logged.
                    _audioRecord?.Stop();
                    _audioRecord?.Release();
                }
                catch (System.Exception e)
                {
                    Logger.Error(e, "Failed to stop the microphone recorder.");
                }
            }, token);
        }

        private void ReadAudio()
        {
            int numBytesRead = -1;
            try
            {
                // Read returns the number of bytes filled or a negative error code. A negative
                // value is thrown into the catch, so the frame is skipped with a throttled log.
                numBytesRead = _audioRecord.Read(_audioBuffer, offsetInBytes: 0, sizeInBytes: _audioBuffer.Length);
                if (numBytesRead < 0)
                {
                    throw new System.Exception($"Error while reading from AudioRecord. Error code: {numBytesRead}");
                }
            }
            catch (System.Exception e)
            {
                ThrottledLogger.Error(e, "Failed to read audio frame.");
                return;
            }

            try
            {
                // Only the first numBytesRead bytes of the buffer are valid. Catching here keeps
                // an exception in processing from ending the record loop.
                DataRead(_audioBuffer, numBytesRead, Timer.GetElapsedTimeWithDelayInMilliseconds(), ConstantDelay);
            }
            catch (System.Exception e)
            {
                ThrottledLogger.Error(e, "Something went wrong while processing the read data.");
            }
        }
    }
}
