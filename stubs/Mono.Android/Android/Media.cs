// Stand-in for Mono.Android's Android.Media: the device's audio. AudioRecord reads 16-bit mono PCM
// from the WAV file named by $WELRITO_MICROPHONE_WAV (silence without it) at the pace of real time;
// MediaPlayer, AudioTrack and SoundPool play nothing but keep their positions and clocks.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Android.Runtime;

namespace Android.Media
{
    /// <summary>
    /// Mirrors the Android media enums with the platform's own constant values. It also provides a
    /// recorder, track, player and sound pool that keep time with stopwatches instead of audio
    /// hardware. AudioRecord and MediaPlayer share the internal WAV reader: the recorder takes its
    /// samples from it, mixed to mono and resampled, and the player takes its duration from it.
    /// Reads and writes wait on the wall clock, so callers are paced as they would be on a device.
    /// </summary>
    public enum Encoding
    {
        Invalid = 0,
        Default = 1,
        Pcm16bit = 2,
        Pcm8bit = 3,
        PcmFloat = 4,
    }

    public enum ChannelIn
    {
        Default = 1,
        Mono = 16,
        Stereo = 12,
    }

    public enum ChannelOut
    {
        Default = 1,
        Mono = 4,
        Stereo = 12,
    }

    public enum AudioSource
    {
        Default = 0,
        Mic = 1,
        Camcorder = 5,
    }

    public enum Stream
    {
        VoiceCall = 0,
        System = 1,
        Ring = 2,
        Music = 3,
    }

    public enum AudioTrackMode
    {
        Static = 0,
        Stream = 1,
    }

    public enum AudioContentType
    {
        Unknown = 0,
        Speech = 1,
        Music = 2,
        Sonification = 4,
    }

    public enum AudioUsageKind
    {
        Unknown = 0,
        Media = 1,
        Game = 14,
    }

    public enum AudioDeviceType
    {
        BuiltinMic = 15,
        WiredHeadset = 3,
        BluetoothSco = 7,
        BluetoothA2dp = 8,
    }

    [Flags]
    public enum GetDevicesTargets
    {
        Inputs = 1,
        Outputs = 2,
        All = 3,
    }

    public enum RecordState
    {
        Stopped = 1,
        Recording = 3,
    }

    public sealed class AudioDeviceInfo : Java.Lang.Object
    {
        internal AudioDeviceInfo(AudioDeviceType type)
        {
            Type = type;
        }

        public AudioDeviceType Type { get; }
    }

    public class AudioManager : Java.Lang.Object
    {
        /// <summary>The stand-in phone has its built-in microphone only.</summary>
        public AudioDeviceInfo[] GetDevices(GetDevicesTargets flags) =>
            (flags & GetDevicesTargets.Inputs) != 0 ? new[] { new AudioDeviceInfo(AudioDeviceType.BuiltinMic) } : new AudioDeviceInfo[0];
    }

    public sealed class AudioAttributes : Java.Lang.Object
    {
        private AudioAttributes(AudioContentType contentType, AudioUsageKind usage)
        {
            ContentType = contentType;
            Usage = usage;
        }

        public AudioContentType ContentType { get; }

        public AudioUsageKind Usage { get; }

        public class Builder : Java.Lang.Object
        {
            private AudioContentType _contentType;
            private AudioUsageKind _usage;

            public Builder SetContentType(AudioContentType contentType)
            {
                _contentType = contentType;
                return this;
            }

            public Builder SetUsage(AudioUsageKind usage)
            {
                _usage = usage;
                return this;
            }

            public AudioAttributes Build() => new AudioAttributes(_contentType, _usage);
        }
    }

    /// <summary>The microphone: 16-bit mono PCM from $WELRITO_MICROPHONE_WAV, else silence, delivered
    /// no faster than real time at the recorder's sample rate.</summary>
    public class AudioRecord : Java.Lang.Object
    {
        private readonly int _sampleRate;
        private readonly Encoding _format;
        private readonly Stopwatch _clock = new Stopwatch();
        private short[] _samples;
        private long _framesDelivered;

        /// <summary>
        /// audioSource and channelConfig are ignored and no argument is checked, whereas Android
        /// throws IllegalArgumentException for invalid values.
        /// </summary>
        public AudioRecord(AudioSource audioSource, int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat, int bufferSizeInBytes)
        {
            _sampleRate = sampleRateInHz;
            _format = audioFormat;
            BufferSizeInBytes = bufferSizeInBytes;
        }

        public int BufferSizeInBytes { get; }

        public int SampleRate => _sampleRate;

        public RecordState RecordingState { get; private set; } = RecordState.Stopped;

        /// <summary>
        /// Fixed at 40 ms of 16-bit mono, whatever the channel and encoding: for example, 16000 Hz
        /// gives 16000 / 25 * 2 = 1280 bytes. Android asks the device instead and returns a
        /// negative error code for unsupported arguments.
        /// </summary>
        public static int GetMinBufferSize(int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat) =>
            Math.Max(1, sampleRateInHz / 25) * 2;

        public void StartRecording()
        {
            _samples = WavReader.ReadMono16(Environment.GetEnvironmentVariable("WELRITO_MICROPHONE_WAV"), _sampleRate);
            _framesDelivered = 0;
            _clock.Restart();
            RecordingState = RecordState.Recording;
        }

        public void Stop()
        {
            RecordingState = RecordState.Stopped;
            _clock.Stop();
        }

        public void Release()
        {
            Stop();
            _samples = null;
        }

        /// <summary>Blocks until the requested bytes have "arrived" at the microphone.</summary>
        public int Read(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            if (RecordingState != RecordState.Recording)
            {
                return -3; // ERROR_INVALID_OPERATION
            }

            // Bytes are always filled as 16-bit little-endian mono, whatever encoding was given to
            // the constructor, and an odd size drops its last byte.
            var frames = sizeInBytes / 2;
            var due = (_framesDelivered + frames) * 1000.0 / _sampleRate;
            var wait = due - _clock.Elapsed.TotalMilliseconds;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromMilliseconds(wait));
            }

            for (var i = 0; i < frames; i++)
            {
                var index = _framesDelivered + i;
                short sample = _samples != null && index < _samples.Length ? _samples[index] : (short)0;
                audioData[offsetInBytes + 2 * i] = (byte)(sample & 0xff);
                audioData[offsetInBytes + 2 * i + 1] = (byte)((sample >> 8) & 0xff);
            }

            _framesDelivered += frames;
            return frames * 2;
        }

        public int Read(short[] audioData, int offsetInShorts, int sizeInShorts)
        {
            var bytes = new byte[sizeInShorts * 2];
            var read = Read(bytes, 0, bytes.Length);
            if (read > 0)
            {
                Buffer.BlockCopy(bytes, 0, audioData, offsetInShorts * 2, read);
            }

            return read < 0 ? read : read / 2;
        }
    }

    /// <summary>Reads a PCM WAV file into 16-bit mono samples at a given rate.</summary>
    internal static class WavReader
    {
        public static short[] ReadMono16(string path, int targetRate)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }

            using var reader = new BinaryReader(File.OpenRead(path));
            if (new string(reader.ReadChars(4)) != "RIFF")
            {
                throw new InvalidDataException(path + " is not a WAV file");
            }

            reader.ReadInt32();
            reader.ReadChars(4);
            int channels = 1, rate = targetRate, bits = 16;
            byte[] data = null;
            while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
            {
                var id = new string(reader.ReadChars(4));
                var size = reader.ReadInt32();
                if (id == "fmt ")
                {
                    reader.ReadInt16();
                    channels = reader.ReadInt16();
                    rate = reader.ReadInt32();
                    reader.ReadInt32();
                    reader.ReadInt16();
                    bits = reader.ReadInt16();
                    reader.BaseStream.Seek(size - 16, SeekOrigin.Current);
                }
                else if (id == "data")
                {
                    data = reader.ReadBytes(size);
                    break;
                }
                else
                {
                    reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
                }
            }

            if (data == null)
            {
                return null;
            }

            var bytesPerSample = bits / 8;
            var frames = data.Length / (bytesPerSample * channels);
            var mono = new short[frames];
            for (var f = 0; f < frames; f++)
            {
                var sum = 0;
                for (var c = 0; c < channels; c++)
                {
                    var at = (f * channels + c) * bytesPerSample;
                    sum += bits == 8 ? (data[at] - 128) << 8 : BitConverter.ToInt16(data, at + bytesPerSample - 2);
                }

                mono[f] = (short)(sum / channels);
            }

            if (rate == targetRate || rate <= 0)
            {
                return mono;
            }

            var resampled = new short[(long)frames * targetRate / rate];
            for (var i = 0; i < resampled.Length; i++)
            {
                resampled[i] = mono[Math.Min(frames - 1, (long)i * rate / targetRate)];
            }

            return resampled;
        }

        /// <summary>Duration of WAV data in milliseconds, or -1 when it isn't WAV.</summary>
        public static int DurationMs(byte[] data)
        {
            if (data == null || data.Length < 44 || data[0] != 'R' || data[1] != 'I' || data[2] != 'F' || data[3] != 'F')
            {
                return -1;
            }

            var byteRate = BitConverter.ToInt32(data, 28);
            var pos = 12;
            while (pos + 8 <= data.Length)
            {
                var id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
                var size = BitConverter.ToInt32(data, pos + 4);
                if (id == "data")
                {
                    return byteRate > 0 ? (int)(Math.Min(size, data.Length - pos - 8) * 1000L / byteRate) : -1;
                }

                pos += 8 + size + (size & 1);
            }

            return -1;
        }
    }

    /// <summary>Output stream: written frames are "played" at the sample rate; Write blocks while the
    /// buffer is full, so writers are paced by the playback clock.</summary>
    public class AudioTrack : Java.Lang.Object
    {
        private readonly int _bufferFrames;
        private readonly int _bytesPerFrame;
        private readonly Stopwatch _clock = new Stopwatch();
        private long _framesWritten;
        private long _framesPlayedBeforeClock;
        private volatile bool _playing;

        /// <summary>
        /// mode is ignored, so a static track behaves like a streaming one here.
        /// </summary>
        public AudioTrack(Stream streamType, int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat, int bufferSizeInBytes, AudioTrackMode mode)
        {
            SampleRate = sampleRateInHz;
            _bytesPerFrame = (audioFormat == Encoding.Pcm8bit ? 1 : 2) * (channelConfig == ChannelOut.Stereo ? 2 : 1);
            _bufferFrames = Math.Max(1, bufferSizeInBytes / _bytesPerFrame);
        }

        public int SampleRate { get; }

        /// <summary>
        /// Fixed at 50 ms and doubled only for 16-bit, never for stereo: for example, 48000 Hz
        /// 16-bit stereo gives 2400 * 2 = 4800 bytes. Android takes this value from the output
        /// device.
        /// </summary>
        public static int GetMinBufferSize(int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat) =>
            Math.Max(1, sampleRateInHz / 20) * (audioFormat == Encoding.Pcm8bit ? 1 : 2);

        /// <summary>
        /// Always 48000 in this stub, whereas Android reports the output device's own rate.
        /// </summary>
        public static int GetNativeOutputSampleRate(Stream streamType) => 48000;

        /// <summary>Frames played so far.</summary>
        public int PlaybackHeadPosition
        {
            get
            {
                lock (_clock)
                {
                    return (int)Math.Min(_framesWritten, Played());
                }
            }
        }

        private long Played() => _framesPlayedBeforeClock + (long)(_clock.Elapsed.TotalSeconds * SampleRate);

        public void Play()
        {
            lock (_clock)
            {
                _playing = true;
                _clock.Start();
            }
        }

        public void Pause()
        {
            lock (_clock)
            {
                _playing = false;
                _framesPlayedBeforeClock = Math.Min(_framesWritten, Played());
                _clock.Reset();
            }
        }

        /// <summary>
        /// Stop only pauses here, whereas Android, in streaming mode, lets the data already written
        /// play out before it stops.
        /// </summary>
        public void Stop()
        {
            Pause();
        }

        public void Flush()
        {
            lock (_clock)
            {
                _framesWritten = _framesPlayedBeforeClock = 0;
            }
        }

        public void Release()
        {
            Stop();
        }

        public int Write(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            var frames = sizeInBytes / _bytesPerFrame;
            var remaining = frames;
            while (remaining > 0)
            {
                long free;
                lock (_clock)
                {
                    var played = Math.Min(_framesWritten, Played());
                    if (played >= _framesWritten && _playing)
                    {
                        // underrun: the clock does not run ahead of what was written
                        _framesPlayedBeforeClock = _framesWritten;
                        _clock.Restart();
                        played = _framesWritten;
                    }

                    free = _bufferFrames - (_framesWritten - played);
                    if (free > 0)
                    {
                        var take = (int)Math.Min(free, remaining);
                        _framesWritten += take;
                        remaining -= take;
                        continue;
                    }
                }

                if (!_playing)
                {
                    break;
                }

                Thread.Sleep(Math.Max(1, (int)(1000.0 * Math.Min(_bufferFrames / 4, remaining) / SampleRate)));
            }

            return (frames - remaining) * _bytesPerFrame;
        }
    }

    public sealed class PlaybackParams : Java.Lang.Object
    {
        public float Speed { get; private set; } = 1f;

        public float Pitch { get; private set; } = 1f;

        public PlaybackParams SetSpeed(float speed)
        {
            Speed = speed;
            return this;
        }

        public PlaybackParams SetPitch(float pitch)
        {
            Pitch = pitch;
            return this;
        }
    }

    [Register("android/media/MediaDataSource", DoNotGenerateAcw = true)]
    public abstract class MediaDataSource : Java.Lang.Object, Java.IO.ICloseable
    {
        protected MediaDataSource()
        {
        }

        public abstract long Size { get; }

        public abstract int ReadAt(long position, byte[] buffer, int offset, int size);

        public abstract void Close();
    }

    /// <summary>A player that keeps its position by the clock and the playback speed, and completes
    /// when the position reaches the duration (known for WAV sources).</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        private readonly Stopwatch _clock = new Stopwatch();
        private readonly object _gate = new object();
        private double _positionBeforeClock;
        private Timer _completionTimer;
        private bool _prepared;
        private bool _hasSource;

        public event EventHandler Completion;

        /// <summary>
        /// This stub never raises Error, unlike Android, which reports playback failures through
        /// it.
        /// </summary>
        public event EventHandler<ErrorEventArgs> Error;

        public PlaybackParams PlaybackParams { get; set; } = new PlaybackParams();

        public float LeftVolume { get; private set; } = 1f;

        public float RightVolume { get; private set; } = 1f;

        public bool Looping { get; set; }

        public bool IsPlaying { get; private set; }

        /// <summary>Milliseconds; -1 when the source's length is not known.</summary>
        public int Duration { get; private set; } = -1;

        public int CurrentPosition
        {
            get
            {
                lock (_gate)
                {
                    var position = _positionBeforeClock + _clock.Elapsed.TotalMilliseconds * PlaybackParams.Speed;
                    return (int)(Duration >= 0 ? Math.Min(position, Duration) : position);
                }
            }
        }

        public void Reset()
        {
            lock (_gate)
            {
                StopClock();
                _positionBeforeClock = 0;
                _prepared = _hasSource = false;
                Duration = -1;
            }
        }

        public void SetDataSource(MediaDataSource dataSource)
        {
            var size = (int)Math.Min(int.MaxValue, Math.Max(0, dataSource.Size));
            var head = new byte[Math.Min(size, 1 << 16)];
            var read = dataSource.ReadAt(0, head, 0, head.Length);
            var data = new byte[size];
            if (size > 0)
            {
                dataSource.ReadAt(0, data, 0, size);
            }

            Duration = WavReader.DurationMs(read > 0 ? data : null);
            _hasSource = true;
        }

        public void SetDataSource(string path)
        {
            if (!File.Exists(path))
            {
                throw new Java.IO.IOException("setDataSource failed: " + path);
            }

            Duration = WavReader.DurationMs(File.ReadAllBytes(path));
            _hasSource = true;
        }

        /// <summary>
        /// Only android.resource and file URIs are accepted here, whereas Android also opens
        /// content and network URIs.
        /// </summary>
        public void SetDataSource(Content.Context context, Net.Uri uri)
        {
            var text = uri?.ToString() ?? string.Empty;
            var path = text.StartsWith("android.resource://") ? Content.Res.Resources.FindFileForUri(text) : text.StartsWith("file://") ? new System.Uri(text).LocalPath : null;
            if (path == null)
            {
                throw new Java.IO.IOException("setDataSource failed: " + text);
            }

            SetDataSource(path);
        }

        public void Prepare()
        {
            if (!_hasSource)
            {
                throw new Java.Lang.IllegalStateException("prepare called in state without data source");
            }

            _prepared = true;
        }

        public void SetVolume(float leftVolume, float rightVolume)
        {
            LeftVolume = leftVolume;
            RightVolume = rightVolume;
        }

        public void Start()
        {
            lock (_gate)
            {
                if (!_prepared)
                {
                    throw new Java.Lang.IllegalStateException("start called in state not prepared");
                }

                if (Duration >= 0 && _positionBeforeClock >= Duration)
                {
                    _positionBeforeClock = 0;
                }

                IsPlaying = true;
                _clock.Start();
                ScheduleCompletion();
            }
        }

        public void Pause()
        {
            lock (_gate)
            {
                StopClock();
            }
        }

        /// <summary>Stop leaves the player needing Prepare again, as on Android.</summary>
        public void Stop()
        {
            lock (_gate)
            {
                StopClock();
                _positionBeforeClock = 0;
                _prepared = false;
            }
        }

        public void SeekTo(int msec)
        {
            lock (_gate)
            {
                _positionBeforeClock = Math.Max(0, msec);
                if (_clock.IsRunning)
                {
                    _clock.Restart();
                }

                if (IsPlaying)
                {
                    ScheduleCompletion();
                }
            }
        }

        public void Release()
        {
            lock (_gate)
            {
                StopClock();
                _prepared = _hasSource = false;
            }
        }

        private void StopClock()
        {
            _positionBeforeClock += _clock.Elapsed.TotalMilliseconds * PlaybackParams.Speed;
            _clock.Reset();
            IsPlaying = false;
            _completionTimer?.Dispose();
            _completionTimer = null;
        }

        private void ScheduleCompletion()
        {
            _completionTimer?.Dispose();
            _completionTimer = null;
            if (Duration < 0)
            {
                return;
            }

            var remaining = (Duration - _positionBeforeClock - _clock.Elapsed.TotalMilliseconds * PlaybackParams.Speed) / Math.Max(0.01, PlaybackParams.Speed);
            _completionTimer = new Timer(_ => OnCompleted(), null, TimeSpan.FromMilliseconds(Math.Max(0, remaining)), Timeout.InfiniteTimeSpan);
        }

        private void OnCompleted()
        {
            lock (_gate)
            {
                if (!IsPlaying)
                {
                    return;
                }

                StopClock();
                _positionBeforeClock = Looping ? 0 : Duration;
                if (Looping)
                {
                    IsPlaying = true;
                    _clock.Start();
                    ScheduleCompletion();
                    return;
                }
            }

            Completion?.Invoke(this, EventArgs.Empty);
        }

        public class ErrorEventArgs : EventArgs
        {
            public int What { get; set; }

            public int Extra { get; set; }

            public bool Handled { get; set; }
        }
    }

    /// <summary>Loads sounds (resources) and "plays" streams: stream ids and their states are kept,
    /// nothing is heard.</summary>
    public class SoundPool : Java.Lang.Object
    {
        private readonly object _gate = new object();
        private readonly Dictionary<int, int> _sounds = new Dictionary<int, int>();
        private readonly HashSet<int> _playing = new HashSet<int>();
        private int _nextSound;
        private int _nextStream;

        private SoundPool(int maxStreams, AudioAttributes attributes)
        {
            MaxStreams = maxStreams;
            Attributes = attributes;
        }

        public int MaxStreams { get; }

        public AudioAttributes Attributes { get; }

        /// <summary>Sound id for a resource; 0 when the resource does not exist.</summary>
        public int Load(Content.Context context, int resId, int priority)
        {
            try
            {
                using (context.Resources.OpenRawResource(resId))
                {
                }
            }
            catch (Content.Res.Resources.NotFoundException)
            {
                return 0;
            }

            lock (_gate)
            {
                var id = ++_nextSound;
                _sounds[id] = resId;
                return id;
            }
        }

        /// <summary>Stream id, or 0 when the sound isn't loaded.</summary>
        public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate)
        {
            lock (_gate)
            {
                if (!_sounds.ContainsKey(soundID))
                {
                    return 0;
                }

                var stream = ++_nextStream;
                _playing.Add(stream);
                return stream;
            }
        }

        public void Stop(int streamID)
        {
            lock (_gate)
            {
                _playing.Remove(streamID);
            }
        }

        public bool IsStreamPlaying(int streamID)
        {
            lock (_gate)
            {
                return _playing.Contains(streamID);
            }
        }

        public void Release()
        {
            lock (_gate)
            {
                _playing.Clear();
                _sounds.Clear();
            }
        }

        public class Builder : Java.Lang.Object
        {
            private int _maxStreams = 1;
            private AudioAttributes _attributes;

            public Builder SetMaxStreams(int maxStreams)
            {
                _maxStreams = maxStreams;
                return this;
            }

            public Builder SetAudioAttributes(AudioAttributes attributes)
            {
                _attributes = attributes;
                return this;
            }

            public SoundPool Build() => new SoundPool(_maxStreams, _attributes);
        }
    }
}
