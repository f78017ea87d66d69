/*
 * Feeds generated PCM through the fake microphone into the pitch processor and the chromatic tuner
 * and checks what they report. For a tone followed by silence it checks pitches and timestamps;
 * for a slightly sharp tone it checks the note number, name and cents. Results arrive on events,
 * so the tests collect them in a blocking collection or a task source and wait on it.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Timers;
using Welrito.PitchDetector.Lib.Pitch;
using Xunit;
using static Welrito.Tests.LiveFeedback.LiveFeedbackTestAudio;

namespace Welrito.Tests.LiveFeedback
{
    public class PitchDetectionTests
    {
        [Fact]
        public async Task ToneGivesA4AndSilenceNoPitch()
        {
            var microphone = new FakeMicrophone();
            var processor = new PitchProcessor(microphone, Session(), true);
            // Take blocks the test until the processor has raised each record.
            var records = new BlockingCollection<PitchTracker.PitchRecord>();
            processor.ResultReceived += records.Add;
            processor.Start(new DefaultTimer());
            microphone.Feed(Tones((440, 500), (0, 500)));

            // 120 bpm gives 128 records per second, stamped along the samples.
            var all = Enumerable.Range(0, 127).Select(_ => records.Take()).ToList();
            await processor.DisposeAsync();

            // The margins skip the onset and the tone-to-silence edge, where analysis windows mix
            // both.
            var tone = all.Where(r => r.TimestampInMillis > 50 && r.TimestampInMillis < 500).ToList();
            Assert.All(tone, r => Assert.InRange(r.Pitch, 439f, 441f));
            Assert.Equal(69, MidiUtil.GetNearestMidiNoteFromPitch(tone[0].Pitch, 440));
            Assert.All(all.Where(r => r.TimestampInMillis > 550), r => Assert.Equal(0f, r.Pitch));
            // Stamps follow the samples, so the last of 127 records falls near the end of the 1000
            // ms fed.
            Assert.InRange(all[^1].TimestampInMillis, 985, 1000);
        }

        [Fact]
        public void TunerReportsNoteAndCentsOfDetunedTone()
        {
            var microphone = new FakeMicrophone();
            var results = new TaskCompletionSource<(int Midi, double Cents, string Name)>();
            using var tuner = new ChromaticTuner(microphone, 440, Session());
            // TrySetResult keeps only the first reading; later events are ignored.
            tuner.ResultReceived += (pitch, midi, cents, name) => results.TrySetResult((midi, cents, name));
            tuner.Start();
            // 20 cents above A4.
            microphone.Feed(Tones((440 * System.Math.Pow(2, 20 / 1200.0), 1000)));

            // Await fails with TimeoutException if no reading comes within 20 seconds.
            var (midiNote, deviation, noteName) = Await(results);
            Assert.Equal(69, midiNote);
            Assert.Equal("A", noteName);
            Assert.InRange(deviation, 18, 22);
        }
    }
}
