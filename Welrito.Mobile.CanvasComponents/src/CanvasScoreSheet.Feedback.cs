/*
 * Turns live playing feedback into annotations on the score's notes, and builds the rhythm game
 * processor that produces that feedback. FillEntries maps the score, gathers MIDI notes, ties and
 * millisecond durations, creates a note player, and subscribes SetFeedback to the processor's
 * FeedbackReceived event. SetFeedback then either moves the current note forward in wait mode or
 * colours the entry at the reported index by intonation and rhythm category. The file also handles
 * disposal, passing the allocated height on, starting the tap tone and counting beats per bar.
 */
using System;
using System.Linq;
using MusicXml.Lib.Domain;
using Welrito.Common.SharedDomain;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;
using Welrito.LiveFeedback.Lib.RhythmGame;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.Common;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using Xamarin.Forms;
using BarInfo = Welrito.ScoresParser.Lib.Domain.BarInfo;
namespace Welrito.Mobile.CanvasComponents
{
  public partial class CanvasScoreSheet : ContentView, IDisposable, IHasSkia
  {
    /// <summary>
    /// Counts beats per bar from the time signature and the session's beat duration. For example,
    /// 6/8 with a dotted quarter beat gives 6 / 3 = 2, 12/8 with a dotted half beat gives 12 / 6 =
    /// 2, and 3/4 gives 3. Any denominator other than 2, 4 or 8 yields 4.
    /// </summary>
    private int GetTimeStampsPerMeasure(BarInfo measure)
    {
      switch (measure.Denominator)
      {
        case 4:
          // A dotted beat in quarter time groups three quarters, so 9/4 gives 3. Integer division
          // truncates, so 4/4 with a dotted beat gives 1.
          if (SessionInfo.BeatDuration.NumberOfDots == 1)
            return measure.Numerator / 3;
          return measure.Numerator;
        case 2:
          return measure.Numerator;
        case 8:
          if (SessionInfo.BeatDuration.NumberOfDots == 1)
          {
            if (SessionInfo.BeatDuration.Type == "half" && measure.Numerator % 6 == 0)
              return measure.Numerator / 6;
            return measure.Numerator / 3;
          }
          // An undotted quarter beat in eighth time gives 6/8 → 3. An odd numerator such as 7/8
          // falls through and counts eighths, giving 7.
          if (SessionInfo.BeatDuration.Type == "quarter" && measure.Numerator % 2 == 0)
            return measure.Numerator / 2;
          return measure.Numerator;
        default:
          return 4;
      }
    }
    /// <summary>
    /// In wait mode the feedback is not drawn; the current note moves to the first CanvasNote after
    /// index, skipping other entry types. If no note follows, nothing changes.
    /// </summary>
    private void SetFeedback(int index, INoteFeedback feedback)
    {
      if (SessionInfo.PlayType == PlayType.WaitMode)
      {
        var nextIndex = index + 1;
        for (; nextIndex < _entries.Length; nextIndex++)
        {
          if (_entries[nextIndex] is CanvasNote)
          {
            SetCurrentNote(nextIndex);
            return;
          }
        }
      }
      else
      {
        CalculateAndColorizeNotes(index, feedback);
      }
    }
    /// <summary>
    /// A null feedback, or a missing intonation or rhythm part, gives a null category that matches
    /// no case, so that part is left unannotated. Entries that are not CanvasNote are ignored.
    /// </summary>
    private void CalculateAndColorizeNotes(int index, INoteFeedback feedback)
    {
      var canvasNote = _entries[index] as CanvasNote;
      var intonationCategory = feedback?.IntonationFeedback?.FeedbackCategory;
      var rhythmCategory = feedback?.RhythmFeedback?.FeedbackCategory;
      if (canvasNote == null)
      {
        return;
      }
      switch (intonationCategory)
      {
        case IntonationFeedbackCategory.Ok:
          canvasNote.AnnotateIntonationCorrect();
          break;
        case IntonationFeedbackCategory.LowSevere:
          canvasNote.AnnotateLowSevereWrongIntonation();
          break;
        case IntonationFeedbackCategory.LowSlight:
          canvasNote.AnnotateLowSlightWrongIntonation();
          break;
        case IntonationFeedbackCategory.HighSlight:
          canvasNote.AnnotateHighSlightWrongIntonation();
          break;
        case IntonationFeedbackCategory.HighSevere:
          canvasNote.AnnotateHighSevereWrongIntonation();
          break;
        case IntonationFeedbackCategory.Nok:
          canvasNote.AnnotateIntonationFailed();
          break;
      }
      // Rhythm is annotated independently of intonation, so a note can show both results.
      switch (rhythmCategory)
      {
        case RhythmFeedbackCategory.Ok:
          canvasNote.AnnotateRhythmCorrect();
          break;
        case RhythmFeedbackCategory.EarlySlight:
          canvasNote.AnnotateRhythmEarlySlight();
          break;
        case RhythmFeedbackCategory.EarlySevere:
          canvasNote.AnnotateRhythmEarlySevere();
          break;
        case RhythmFeedbackCategory.LateSlight:
          canvasNote.AnnotateRhythmLateSlight();
          break;
        case RhythmFeedbackCategory.LateSevere:
          canvasNote.AnnotateRhythmLateSevere();
          break;
        case RhythmFeedbackCategory.Nok:
          canvasNote.AnnotateRhythmFailed();
          break;
        default:
          break;
      }
    }
    /// <summary>
    /// Deactivate runs before skiaView is disposed.
    /// </summary>
    public void Dispose()
    {
      // Playback is stopped and the view deactivated before skiaView is disposed.
      IsPlaying = false;
      Deactivate();
      skiaView.Dispose();
    }
    protected override void OnSizeAllocated(double width, double height)
    {
      base.OnSizeAllocated(width, height);
      // The size can be allocated before startStopButton exists; the height is then not passed on.
      if (startStopButton == null) return;
      startStopButton.DrawingSurfaceFormsHeight = (float)height;
    }
    public void StartTapTone()
    {
      // Without scoreTimer the tap tone starts at time 0.
      var elapsedTime = scoreTimer?.GetElapsedTimeWithDelayInMilliseconds() ?? 0;
      rhythmGameFeedbackProcessor?.StartTapTone(elapsedTime);
    }
    /// <summary>
    /// Both providers are read from SKResources on every access.
    /// </summary>
    private IAudioPlayerProvider AudioPlayerProvider => SKResources.AudioPlayerProvider;
    private INotePlayerProvider NotePlayerProvider => SKResources.NotePlayerProvider;
    public bool DurationBasedNoteWidthEnabled
    {
      get => durationBasedNoteWidthEnabled;
      set => durationBasedNoteWidthEnabled = value;
    }
    public bool NotePickerFeedbackEnabled
    {
      get => notePickerFeedbackEnabled;
      set => notePickerFeedbackEnabled = value;
    }


    /// <summary>
    /// Relies on ScoreSheet, _entries and countInEntryCount being set before the call.
    /// </summary>
    private void FillEntries(WelritoSessionInfo sessionInfo)
    {
      var measures = ScoreMapper.FromMusicXmlModel(ScoreSheet);

      // Keeps every note in score order, including MIDI values of zero or below, for the
      // processor.
      var midiNotes = measures.SelectMany(m => m.Notes).Select(n => n.MidiNote).ToList();
      // The note player gets only the distinct positive MIDI values, sorted ascending.
      var midiNotesAsList = midiNotes.Distinct().OrderBy(n => n).Where(mn => mn > 0).ToList();

      var inMilliSecNoteDurections = NoteProcessor.GetNoteDurationsInMilliseconds(measures, sessionInfo.Bpm, sessionInfo.BeatDuration);

      notePlayer = NotePlayerProvider.CreateNotePlayer(sessionInfo.InstrumentGroup, midiNotesAsList);

      // Counts the leading rest entries and subtracts countInEntryCount, which is passed to the processor
      // separately.
      var countBars = _entries.TakeWhile(n => n is CanvasRest).Count() - countInEntryCount;
      // Holds one tie per entry, in the same order as _entries, so its positions line up with
      // entry indices.
      var allTies = _entries.Select(n => n.Tie).ToList();

      rhythmGameFeedbackProcessor =
        new RhythmGameFeedbackProcessor(
          midiNotes,
          allTies,
          inMilliSecNoteDurections,
          notePlayer,
          countBars,
          countInEntryCount,
          sessionInfo);
      // The index that FeedbackReceived reports is used directly as an index into _entries.
      rhythmGameFeedbackProcessor.FeedbackReceived += SetFeedback;
      rhythmGameFeedbackProcessor.OnProcessingDone += OnFeedbackProcessingDone;
    }
  }
}
