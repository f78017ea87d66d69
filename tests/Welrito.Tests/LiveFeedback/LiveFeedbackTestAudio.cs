using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MusicXml.Lib.Domain;
using Welrito.Common.SharedDomain;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.ScoresParser.Lib.Domain;

namespace Welrito.Tests.LiveFeedback
{
    /// <summary>
    /// Generated 16-bit PCM, a microphone that hands it on in chunks, sessions and small scores.
    /// </summary>
    internal static class LiveFeedbackTestAudio
    {
        public const int SampleRate = 44100;

        /// <summary>
        /// Mono 16-bit PCM of consecutive (frequency in Hz, length in ms) segments; 0 Hz is silence.
        /// </summary>
        public static byte[] Tones(params (double Hz, double Ms)[] segments)
        {
            var samples = new List<short>();
            var phase = 0.0;
            foreach (var (hz, ms) in segments)
                for (var i = 0; i < (int)(ms * SampleRate / 1000); i++)
                {
                    phase += 2 * Math.PI * hz / SampleRate;
                    samples.Add((short)(hz > 0 ? 10000 * Math.Sin(phase) : 0));
                }
            return samples.SelectMany(s => new[] { (byte)s, (byte)(s >> 8) }).ToArray();
        }

        /// <summary>Writes the PCM (mono 16-bit at SampleRate) as a WAV file.</summary>
        public static void Wav(string path, byte[] pcm)
        {
            using var writer = new System.IO.BinaryWriter(System.IO.File.Create(path));
            writer.Write("RIFF"u8.ToArray()); writer.Write(36 + pcm.Length); writer.Write("WAVEfmt "u8.ToArray());
            writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(SampleRate);
            writer.Write(SampleRate * 2); writer.Write((short)2); writer.Write((short)16);
            writer.Write("data"u8.ToArray()); writer.Write(pcm.Length); writer.Write(pcm);
        }

        public static WelritoSessionInfo Session(int bpm = 120, double? audioDelay = 0)
            => new WelritoSessionInfo(Guid.NewGuid(), 100f, 1500f, 440, 0, "Violin", Duration.DQuarter, 0.5, 0.5, 0.5,
                bpm, 1f, 1f, 1f, false, false, null, null, bpm, PlayType.Regular, audioDelay);

        /// <summary>
        /// One 4/4 measure of quarter notes, e.g. ('A', 4).
        /// </summary>
        public static IList<MeasureInfo> Quarters(params (char Step, int Octave)[] pitches)
            => new List<MeasureInfo>
            {
                new MeasureInfo
                {
                    BarInfo = new BarInfo(4, 4),
                    Notes = pitches.Select(p => new Note { Type = "quarter", Pitch = new Pitch { Step = p.Step, Octave = p.Octave } }).ToList()
                }
            };

        public static T Await<T>(TaskCompletionSource<T> source)
            => source.Task.Wait(TimeSpan.FromSeconds(20)) ? source.Task.Result : throw new TimeoutException();
    }

    internal class FakeMicrophone : IMicrophoneInterface
    {
        public event OnDataReceivedHandler DataReceived;

        public void Start(ITimer timer) { }

        public void Stop() { }

        /// <summary>
        /// Hands the PCM on in chunks of 1024 samples, each stamped with its start time.
        /// </summary>
        public void Feed(byte[] pcm, double startMs = 0)
        {
            for (var offset = 0; offset < pcm.Length; offset += 2048)
            {
                var chunk = pcm.Skip(offset).Take(2048).ToArray();
                DataReceived?.Invoke(chunk, chunk.Length, startMs + offset / 2 * 1000.0 / LiveFeedbackTestAudio.SampleRate, 0);
            }
        }
    }
}
