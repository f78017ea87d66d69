/*
 * Turns parsed score measures into per-note durations in milliseconds for a given tempo and beat
 * unit. It also formats one note feedback's scores, onsets, offsets and frequencies into debug
 * text, which it logs, optionally prints and returns. GetNoteDurationsInMilliseconds works out
 * each note's fraction of a whole note, and NoteDurationToMilliseconds turns that fraction into
 * time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MusicXml.Lib.Domain;
using NLog;
using Welrito.ScoresParser.Lib.Domain;

namespace Welrito.LiveFeedback.Lib.Helper
{
    public static class NoteProcessor
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static double NoteDurationToMilliseconds(double ratioOfNoteToFullNote, Duration beatDuration, int bpm)
        {
            // Holds whole notes per second: at bpm 120 with a quarter-note beat (0.25), 2 beats/s
            // × 0.25 = 0.5, so a half note (0.5) lasts 0.5/0.5×1000 = 1000 ms.
            var beatsPerSecond = bpm / 60.0 * beatDuration.RatioToFullNote;
            var noteDurationInMilliSeconds = ratioOfNoteToFullNote / beatsPerSecond * 1000;
            return noteDurationInMilliSeconds;
        }
        /// <summary>
        /// calculates note durations in milliseconds
        /// </summary>
        public static List<double> GetNoteDurationsInMilliseconds(IList<MeasureInfo> measures,
            int bpm, Duration beatDuration)
        {
            var res = new List<double>();
            // Carried across measures, so the last announced time signature keeps applying to
            // later measures that have none.
            BarInfo barInfo = null;
            foreach (var measure in measures)
            {
                if (measure.BarInfo != null)
                    barInfo = measure.BarInfo;

                // calculate duration for each note
                foreach (var note in measure.Notes)
                {
                    double noteDuration;
                    // Regular notes take their length from type, dots and tuplet ratio; without
                    // time modifications, nulls are passed for the tuplet counts.
                    if (!note.IsMeasureRest)
                    {
                        noteDuration =
                            Duration.ValueOf(note.Type, note.NumberOfDots, note.TimeModifications?.ActualNotes,
                                    note.TimeModifications?.NormalNotes)
                                .RatioToFullNote;
                    }
                    else
                    {
                        // measure rest default duration from bar info
                        if (barInfo == null)
                            throw new NullReferenceException("no barinfo found");

                        // NOTE: using the bar info on this position means that if a measure forgot to announce change in the middle, possibly many alignments will subsequently randomly fail to find any region candidate
                        noteDuration = (double) barInfo.Numerator / barInfo.Denominator;
                    }

                    // One entry per note in score order, so list indexes line up with notes
                    // counted across all measures.
                    res.Add(NoteDurationToMilliseconds(noteDuration, beatDuration, bpm));
                }
            }

            return res;
        }

        public static string GetFeedbackDebugInfo(RegularNoteFeedback noteFeedback, int noteFeedbackCount, bool printToConsole)
        {
            var debugMessage = new StringBuilder();
            // Any failure while reading the feedback is logged here, and the text built up to that
            // point is still logged and returned.
            try
            {
                debugMessage
                    .Append("=================== (")
                    .Append("est. freq. count: ").Append(noteFeedback.EstimatedFrequenciesCurrent.Count)
                    .Append(", noteFeedbackCount: ").Append(noteFeedbackCount)
                    .Append(", rhythm score: ").Append(noteFeedback.RhythmFeedback.Score)
                    .Append(", intonation score: ").Append(noteFeedback.IntonationFeedback.Score)
                    .AppendLine();
                // When FinalCandidate is null the boxed value is null, and Append adds nothing
                // after the label.
                debugMessage
                    .Append("ESTIMATED_ONSET ").Append((object) noteFeedback.FinalCandidate?.EstimatedOnset).AppendLine()
                    .Append("ESTIMATED_OFFSET ").Append((object) noteFeedback.FinalCandidate?.EstimatedOffset).AppendLine();
                debugMessage
                    .Append("TARGET_ONSET ").Append(noteFeedback.RhythmFeedback.TargetOnset).AppendLine()
                    .Append("TARGET_OFFSET ").Append(noteFeedback.RhythmFeedback.TargetOffset).AppendLine();
                debugMessage
                    .Append("TARGET_FREQUENCY ").Append(Math.Round(noteFeedback.CurrentTargetFrequency, 2)).AppendLine();

                // One "R" line per estimated frequency, rounded to two decimals.
                foreach (var frequency in noteFeedback.EstimatedFrequenciesCurrent)
                {
                    debugMessage.Append("R ").Append(Math.Round(frequency, 2)).AppendLine();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while getting debug info for logging.");
            }

            // Runs even after a caught failure, so partial debug text still reaches the log.
            Logger.Debug(debugMessage);
            if (printToConsole)
                Console.WriteLine(debugMessage);
            return debugMessage.ToString();
        }
    }
}
