/*
 * Checks the live-feedback scoring rules directly, without audio. It covers intonation and rhythm
 * scores from a deviation and a sensitivity, and the categories those scores fall into. It also
 * covers session totals over a few note feedbacks, smoothing of single outliers in a series, and
 * how the pitch tracker stamps its records. Each test asserts on worked numbers rather than on
 * ranges.
 */
using System.Collections.Generic;
using System.Linq;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;
using Welrito.PitchDetector.Lib.Pitch;
using Xunit;
using static Welrito.Tests.LiveFeedback.LiveFeedbackTestAudio;

namespace Welrito.Tests.LiveFeedback
{
    public class FeedbackRulesTests
    {
        [Fact]
        public void IntonationScoreFallsFasterWithSensitivityAndCategoriesFollowSign()
        {
            // A zero deviation scores 100 (within six decimals), and 50 cents already scores 0 at
            // sensitivity 0.5.
            Assert.Equal(100, IntonationFeedback.GetIntonationScoreFromDeviation(0, 0.5), 6);
            Assert.Equal(0, IntonationFeedback.GetIntonationScoreFromDeviation(50, 0.5));
            // The same 10-cent deviation is scored at sensitivity 0 and at 1. The lenient score
            // still counts as Ok, while the harsh one lands in the severe band.
            var lenient = IntonationFeedback.GetIntonationScoreFromDeviation(10, 0);
            var harsh = IntonationFeedback.GetIntonationScoreFromDeviation(10, 1);
            Assert.Equal(IntonationFeedbackCategory.Ok, IntonationFeedback.GetIntonationFeedbackCategoryFromScore(lenient, true));
            Assert.Equal(IntonationFeedbackCategory.LowSevere, IntonationFeedback.GetIntonationFeedbackCategoryFromScore(harsh, true));
            // The boolean picks the side: true maps to the Low categories and false to the High
            // ones, while a score of 0 is Nok on either side.
            Assert.Equal(IntonationFeedbackCategory.HighSlight, IntonationFeedback.GetIntonationFeedbackCategoryFromScore(90, false));
            Assert.Equal(IntonationFeedbackCategory.Nok, IntonationFeedback.GetIntonationFeedbackCategoryFromScore(0, false));
        }

        [Fact]
        public void RhythmScoreIsPiecewiseLinearInOnsetDeviation()
        {
            // At sensitivity 0.5, 125 ms scores 90 and 375 ms scores 40, a slope of -50 over 250
            // ms, i.e. 0.2 points per ms. At 600 ms the score has reached 0.
            Assert.Equal(new[] { 90.0, 40, 0 }, new[] { 125.0, 375, 600 }.Select(d => RhythmFeedback.GetRhythmScoreFromOnsetDeviation(d, 0.5)));
            // For rhythm the boolean picks Early (true) or Late (false), and a score of 0 is Nok
            // either way.
            Assert.Equal(
                new[] { RhythmFeedbackCategory.Ok, RhythmFeedbackCategory.EarlySlight, RhythmFeedbackCategory.LateSevere, RhythmFeedbackCategory.Nok },
                new[] { (90.0, false), (85, true), (40, false), (0, true) }.Select(s => RhythmFeedback.GetRhythmFeedbackCategoryFromScore(s.Item1, s.Item2)));
        }

        [Fact]
        public void SessionTotalsSkipUndefinedNotesAndRecommendTuning()
        {
            var live = new RegularLiveFeedback(440);
            // Two notes: intonation 80 and 100, rhythm 100 and NaN. The NaN rhythm is marked
            // Undefined, so only the first note counts toward the rhythm total.
            foreach (var (intonation, rhythm) in new[] { (80.0, 100.0), (100, double.NaN) })
            {
                var note = new RegularNoteFeedback(new List<double> { 445.1 }, 440, 1, 0, 0, Session());
                note.IntonationFeedback.Score = intonation;
                note.RhythmFeedback.Score = rhythm;
                note.RhythmFeedback.FeedbackCategory = double.IsNaN(rhythm) ? RhythmFeedbackCategory.Undefined : RhythmFeedbackCategory.Ok;
                // 445.1 Hz is about 20 cents above A4.
                note.IntonationFeedback.CalculateInstrumentTuningDeviation(note.EstimatedFrequenciesCurrent, 440);
                note.WasTonePlayed = true;
                live.AddNoteFeedback(note);
            }

            live.CalculateScores(Session());
            // Rhythm averages only the defined 100, and intonation averages (80 + 100) / 2 = 90.
            Assert.Equal((100.0, 90.0), (live.RhythmScoreTotal.Value, live.IntonationScoreTotal.Value));
            // The overall score weighs rhythm 35 % and intonation 65 %: (3500 + 5850) / 100 =
            // 93.5.
            Assert.Equal((100 * 35 + 90 * 65) / 100.0, live.OverallScoreTotal, 6);
            // Both notes played 445.1 Hz, so the recommended tuning is that frequency, compared to
            // one decimal.
            Assert.Equal(445.1, live.RecommendedInstrumentTuning.Value, 1);
        }

        /// <summary>
        /// The lone 5 at index 2 between 1s becomes 1. The 5 at index 5 starts a run of four and
        /// stays.
        /// </summary>
        [Fact]
        public void SingleOutliersAreReplacedByTheirNeighbours()
            => Assert.Equal(new double[] { 1, 1, 1, 1, 1, 5, 5, 5, 5 }, new double[] { 1, 1, 5, 1, 1, 5, 5, 5, 5 }.ReplaceSingleOutliers());

        [Fact]
        public void TrackerStampsRecordsByBufferOrBySampleAndIgnoresTonesBelowRange()
        {
            var stamps = new[] { true, false }.Select(ownTimestamps =>
            {
                // An 80 Hz tone lies below MinDetectFrequency 100, so every record must carry
                // pitch 0.
                var tracker = new PitchTracker { UsePitchTrackerTimestamps = ownTimestamps, SampleRate = SampleRate, PitchRecordsPerSecond = 100, MinDetectFrequency = 100, MaxDetectFrequency = 1500 };
                var records = new List<PitchTracker.PitchRecord>();
                tracker.PitchDetected += (_, record) => records.Add(record);
                var tone = Tones((80, 100));
                // 100 ms at 44100 Hz is 4410 samples (8820 bytes), stamped from a buffer time of
                // 1000 ms.
                tracker.ProcessBuffer(tone, tone.Length, 1000, 0);
                Assert.All(records, r => Assert.Equal(0f, r.Pitch));
                return records.Select(r => r.TimestampInMillis).ToList();
            }).ToList();

            // With its own timestamps the tracker spaces ten records 10 ms apart (100 per second),
            // giving 1010 to 1100. Rounding absorbs floating-point drift.
            Assert.Equal(Enumerable.Range(1, 10).Select(i => 1000 + i * 10.0), stamps[0].Select(t => System.Math.Round(t, 6)));
            // Without its own timestamps, every record takes the buffer's 1000 ms.
            Assert.All(stamps[1], t => Assert.Equal(1000, t));
        }
    }
}
