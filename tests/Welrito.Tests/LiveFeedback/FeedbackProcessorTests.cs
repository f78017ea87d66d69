/*
 * Runs the live feedback processors on one short score and checks the per-note judgements and the
 * totals they raise. The regular and learn processors hear synthesized audio through
 * FakeMicrophone. They report each note by index through FeedbackReceived and the totals through
 * OnProcessingDone, which the test awaits with a TaskCompletionSource. The rhythm game processor
 * gets no audio and is stepped by hand with UpdateNoteIndex. The regular processor is also started
 * a second time after StopAsync, to check that the same playing is judged the same.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Learn;
using Welrito.LiveFeedback.Lib.Rhythm;
using Welrito.LiveFeedback.Lib.RhythmGame;
using Welrito.LiveFeedback.Lib.Timers;
using Welrito.ScoresParser.Lib.Domain;
using Xunit;
using static Welrito.Tests.LiveFeedback.LiveFeedbackTestAudio;

namespace Welrito.Tests.LiveFeedback
{
    public class FeedbackProcessorTests
    {
        // A4 C5 A4 E5 as quarters at 120 bpm (500 ms each) after one silent pre-beat; the third
        // note is played as F4 instead of A4 and the fourth starts 150 ms late.
        private static readonly IList<MeasureInfo> Score = Quarters(('A', 4), ('C', 5), ('A', 4), ('E', 5));
        /// <summary>
        /// 500 ms of silence for the pre-beat, A4 (440 Hz) and C5 (523.25 Hz) for 500 ms each, F4
        /// (349.23 Hz) held 650 ms, so E5 (659.26 Hz) starts at 2150 ms instead of 2000 and lasts
        /// 350 ms to end on the grid at 2500, then 1.5 s of silence.
        /// </summary>
        private static readonly byte[] Played = Tones((0, 500), (440, 500), (523.25, 500), (349.23, 650), (659.26, 350), (0, 1500));

        [Fact]
        public async Task RegularProcessorJudgesRightAndWrongNotes()
        {
            var microphone = new FakeMicrophone();
            await using var processor = new RegularFeedbackProcessor(microphone, Session(), Score, Duration.DQuarter, 0, true, 1);
            // A concurrent dictionary, as the handler may run on a thread other than the test's.
            var feedbacks = new ConcurrentDictionary<int, RegularNoteFeedback>();
            var done = new TaskCompletionSource<FeedbackProcessingDoneEventArgs>();
            processor.FeedbackReceived += (index, feedback) => feedbacks[index] = feedback;
            processor.OnProcessingDone += args => done.TrySetResult(args);
            processor.Start(new DefaultTimer());
            microphone.Feed(Played);

            var result = Await(done);
            // Feedback indices count the pre-beat, so the notes are 1..4.
            Assert.Equal(new[] { IntonationFeedbackCategory.Ok, IntonationFeedbackCategory.Ok, IntonationFeedbackCategory.Nok, IntonationFeedbackCategory.Ok },
                Enumerable.Range(1, 4).Select(i => feedbacks[i].IntonationFeedback.FeedbackCategory));
            // Rhythm is checked only for notes 1, 2 and 4; the 150 ms late E5 is LateSlight.
            Assert.Equal(new[] { RhythmFeedbackCategory.Ok, RhythmFeedbackCategory.Ok, RhythmFeedbackCategory.LateSlight },
                new[] { 1, 2, 4 }.Select(i => feedbacks[i].RhythmFeedback.FeedbackCategory));
            var live = result.LiveFeedback;
            Assert.True(result.ResultValid);
            // The totals must equal the plain mean over every index received, to six decimals.
            Assert.Equal(feedbacks.Values.Average(f => f.IntonationFeedback.Score), live.IntonationScoreTotal.Value, 6);
            Assert.Equal(feedbacks.Values.Average(f => f.RhythmFeedback.Score), live.RhythmScoreTotal.Value, 6);
            // Overall weighs rhythm 35 and intonation 65: rhythm 80 and intonation 60 give (2800 +
            // 3900) / 100 = 67.
            Assert.Equal((live.RhythmScoreTotal.Value * 35 + live.IntonationScoreTotal.Value * 65) / 100, live.OverallScoreTotal, 6);
        }

        [Fact]
        public async Task RegularProcessorJudgesASecondRunLikeTheFirst()
        {
            var microphone = new FakeMicrophone();
            await using var processor = new RegularFeedbackProcessor(microphone, Session(), Score, Duration.DQuarter, 0, true, 1);
            var runs = new List<IntonationFeedbackCategory[]>();
            foreach (var _ in Enumerable.Range(0, 2))
            {
                var feedbacks = new ConcurrentDictionary<int, RegularNoteFeedback>();
                var done = new TaskCompletionSource<FeedbackProcessingDoneEventArgs>();
                // The handlers are kept in variables so they can be removed after each run;
                // otherwise the second run would also write into the first run's dictionary.
                RegularFeedbackProcessor.NoteFeedbackReceived onFeedback = (index, feedback) => feedbacks[index] = feedback;
                RegularFeedbackProcessor.ProcessingDone onDone = args => done.TrySetResult(args);
                processor.FeedbackReceived += onFeedback;
                processor.OnProcessingDone += onDone;
                processor.Start(new DefaultTimer());
                microphone.Feed(Played);
                Await(done);
                // Each run is stopped before the processor is started again.
                await processor.StopAsync();
                processor.FeedbackReceived -= onFeedback;
                processor.OnProcessingDone -= onDone;
                runs.Add(Enumerable.Range(1, 4).Select(i => feedbacks[i].IntonationFeedback.FeedbackCategory).ToArray());
            }

            // Started again after StopAsync, the same playing is judged the same.
            Assert.Equal(runs[0], runs[1]);
        }

        [Fact]
        public void RhythmGameProcessorMarksUntappedNotesMissedAndFinishes()
        {
            // A4 C5 A4 E5, 500 ms each after one pre-beat; the player taps none of them.
            var processor = new RhythmGameFeedbackProcessor(new List<int> { 69, 72, 69, 76 }, new List<MusicXml.Lib.Domain.Tie> { null, null, null, null },
                new List<double> { 500, 500, 500, 500 }, null, 0, 1, Session());
            var feedbacks = new Dictionary<int, RhythmGameNoteFeedback>();
            FeedbackProcessingDoneEventArgs result = null;
            processor.FeedbackReceived += (index, feedback) => feedbacks[index] = feedback;
            processor.OnProcessingDone += args => result = args;

            // As the score timer moves on to notes 1..3 and then finishes.
            foreach (var index in Enumerable.Range(1, 4))
                processor.UpdateNoteIndex(index);

            // All four notes get feedback even though none was tapped.
            Assert.Equal(Enumerable.Range(1, 4), feedbacks.Keys.OrderBy(i => i));
            Assert.All(feedbacks.Values, f => Assert.Equal(RhythmFeedbackCategory.Nok, f.RhythmFeedback.FeedbackCategory));
            Assert.NotNull(result);
            // With no note hit, the overall total is 0.
            Assert.Equal(0, result.LiveFeedback.OverallScoreTotal);
        }

        [Fact]
        public async Task LearnProcessorJudgesRightAndWrongNotes()
        {
            var microphone = new FakeMicrophone();
            var timer = new DefaultTimer();
            await using var processor = new LearnFeedbackProcessor(microphone, Session(), 1, Score, timer, new List<int> { 3 });
            var feedbacks = new ConcurrentDictionary<int, LearnNoteFeedback>();
            var done = new TaskCompletionSource<FeedbackProcessingDoneEventArgs>();
            processor.FeedbackReceived += (index, feedback) => feedbacks[index] = feedback;
            processor.OnProcessingDone += args => done.TrySetResult(args);
            // The timer is started at 0 before the processor's Start, and the processor was also
            // given it at construction.
            await timer.StartAsync(0);
            processor.Start(timer);
            microphone.Feed(Played);

            var result = Await(done);
            Assert.Equal(new[] { IntonationFeedbackCategory.Ok, IntonationFeedbackCategory.Ok, IntonationFeedbackCategory.Nok, IntonationFeedbackCategory.Ok },
                Enumerable.Range(1, 4).Select(i => feedbacks[i].IntonationFeedback.FeedbackCategory));
            // The missed A4 reports the F4 played instead.
            Assert.Equal((65, 69), (feedbacks[3].IntonationFeedback.PlayedMidiNote, feedbacks[3].IntonationFeedback.TargetMidiNote));
            // A wrong note's rhythm is judged too, as Nok, while the regular test leaves note 3's
            // rhythm unchecked.
            Assert.Equal(RhythmFeedbackCategory.Nok, feedbacks[3].RhythmFeedback.FeedbackCategory);
            // Three of the part's four notes right.
            Assert.Equal(75, result.LiveFeedback.OverallScoreTotal);
        }
    }
}
