/*
 * Builds and tears down the audio and feedback machinery behind the score sheet's playing modes.
 * InitListenMode maps the score, builds a note player from the score's note ids, and wires a
 * NotePickerFeedbackProcessor's events to this control's handlers. InitPlayMode creates the audio
 * players, and CreateFeedbackProcessor builds a RegularFeedbackProcessor with a calibrated audio
 * delay. FinalizePlayMode stops every player under a semaphore, and OnFinalizationCompleted hands
 * the stored processing-done results to OnScoreSheetStoppedCommand. Errors while resetting or
 * stopping are logged and added to _collectedExceptions rather than thrown.
 */
using MusicXml.Lib.Domain;
using NLog;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Calibrator;
using Welrito.LiveFeedback.Lib.NotePicker;
using Welrito.Mobile.CanvasComponents.Drawers;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.Common;
using Welrito.ScoresParser.Lib.Processing;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Linq;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents
{
    public partial class CanvasScoreSheet : ContentView, IDisposable, IHasSkia
    {
        private void InitListenMode(WelritoSessionInfo sessionInfo)
        {
            // Count of leading entries without a note, less countInEntryCount; this is the starting position
            // handed to SetCurrentNote. Example: 3 leading empty entries and countInEntryCount of 1 give 2.
            var currentNote = _entries.TakeWhile(x => x.Note == null).Count() - countInEntryCount;
            // Holds the index of every entry that carries a note, in entry order, not a count of
            // measures. For example, entries [empty, empty, note, note] give [2, 3].
            var measures = _entries.Select((x, index) => new
            {
                Entry = x,
                Index = index
            }).Where(x => x.Entry.Note != null).Select(x => x.Index).ToList();

            var measureInfo = ScoreMapper.FromMusicXmlModel(ScoreSheet);

            // Keeps only note ids that parse as integers, then removes duplicates and sorts them
            // in ascending order. For example, ids "64", "60", "x" and "60" give [60, 64], and a
            // null id is skipped before parsing.
            var notes = measureInfo
                .SelectMany(x => x.Notes)
                .Where(n => n.Id != null)
                .Select(n => int.TryParse(n.Id, out int result) ? result : (int?) null)
                .OfType<int>()
                .ToList()
                .Distinct()
                .OrderBy(x => x).ToList();

            // The same player instance is passed to the processor below, so the processor and this
            // control share it.
            notePlayer = NotePlayerProvider.CreateNotePlayer(sessionInfo.InstrumentGroup, notes);

            // Gets the same mapped score and the entry indices from above, so its positions line
            // up with _entries.
            notePickerFeedbackProcessor = new NotePickerFeedbackProcessor(
                SKResources.MicrophoneInterface, sessionInfo, measureInfo, measures, notePlayer);

            notePickerFeedbackProcessor.FeedbackReceived += SetFeedback;
            notePickerFeedbackProcessor.OnNoteHintChanged += OnNoteHint;
            notePickerFeedbackProcessor.OnNoteProgressUpdated += OnNotePickerProgress;
            notePickerFeedbackProcessor.OnNoteFailed += OnNotePickerFailed;
            notePickerFeedbackProcessor.OnPositionReset += OnNotePickerReset;
            notePickerFeedbackProcessor.OnNotePassed += OnNotePickerSuccess;
            notePickerFeedbackProcessor.OnSpotlightEnabled += OnNotePickerSpotlightShown;
            notePickerFeedbackProcessor.OnSpotlightDisabled += OnNotePickerSpotlightHidden;
            // The fade-out duration is ignored here; the start of a fade-out only triggers a
            // redraw.
            notePickerFeedbackProcessor.OnFadeoutStarted += duration => InvalidateSurface();
            notePickerFeedbackProcessor.OnFadeoutReset += InvalidateSurface;
            notePickerFeedbackProcessor.OnProcessingDone += OnFeedbackProcessingDone;

            // Runs last, after the processor exists and every handler is attached.
            SetCurrentNote(currentNote);
        }

        private void InitPlayMode(WelritoSessionInfo sessionInfo)
        {
            // In this branch only solo and backing players are made, both at volume 1.0, with no
            // prebeat or metronome. If there is no solo data, no player is created at all, even
            // when backing data exists.
            if (IsPlayingInListenMode)
            {
                if (sessionInfo.SoloTrackData == null)
                {
                    return;
                }

                soloTrackPlayer = AudioPlayerProvider.CreateMusicPlayer(
                    sessionInfo.PlaybackRate, 1.0f, sessionInfo.SoloTrackData);

                if (sessionInfo.BackingTrackData != null)
                {
                    backingTrackPlayer = AudioPlayerProvider.CreateMusicPlayer(
                        sessionInfo.PlaybackRate, 1.0f, sessionInfo.BackingTrackData);
                }

                return;
            }

            // Gives the prebeat a volume floor of 0.2. A MetronomeVolume of 0.05 gives 0.2, and
            // 0.7 stays 0.7.
            var prebeatVolume = MathF.Max(0.2f, sessionInfo.MetronomeVolume);

            // A prebeat player is created only when there is no backing track data.
            if (sessionInfo.BackingTrackData == null)
            {
                prebeatPlayer = AudioPlayerProvider.CreatePrebeatPlayer(
                    sessionInfo.Bpm, prebeatVolume);
            }

            // metronome
            metronomePlayer = AudioPlayerProvider.CreateMetronomePlayer(
                sessionInfo.Bpm,
                beatsPerMeasure,
                sessionInfo.MetronomeVolume);

            // Here the solo and backing players depend on their Active flags, each with its own
            // volume, rather than on whether data is present.
            if (sessionInfo.SoloTrackActive)
            {
                soloTrackPlayer = AudioPlayerProvider.CreateMusicPlayer(
                    sessionInfo.PlaybackRate, sessionInfo.SoloTrackVolume, sessionInfo.SoloTrackData);
            }

            if (sessionInfo.BackingTrackActive)
            {
                backingTrackPlayer = AudioPlayerProvider.CreateMusicPlayer(
                    sessionInfo.PlaybackRate, sessionInfo.BackingTrackVolume, sessionInfo.BackingTrackData);
            }
        }

        private void CreateFeedbackProcessor(WelritoSessionInfo sessionInfo)
        {
            var audioDelay = FeedbackProcessorConstants.DefaultTimeDelayInMilliseconds;
            // A null AudioDelay keeps the default constant; any other value replaces it, and the
            // log message shows which source was used.
            switch (sessionInfo.AudioDelay)
            {
                case null:
                    log.Info("Calibration value not found in session info. Using fixed default value of {0} ms.",
                        FeedbackProcessorConstants.DefaultTimeDelayInMilliseconds);
                    break;
                default:
                    audioDelay = sessionInfo.AudioDelay.Value;
                    log.Info("Calibration value read from session info. Using value of {0} ms.",
                        audioDelay);
                    break;
            }

            // Maps the score again on its own, separately from InitListenMode's mapping.
            var measureInfo = ScoreMapper.FromMusicXmlModel(ScoreSheet);

            // Takes the beat duration, the resolved delay, a literal true and countInEntryCount,
            // so the count-in offset matches the one used in InitListenMode.
            regularFeedbackProcessor = new RegularFeedbackProcessor(
                SKResources.MicrophoneInterface, sessionInfo, measureInfo,
                sessionInfo.BeatDuration, audioDelay, true, countInEntryCount);

            regularFeedbackProcessor.FeedbackReceived += SetFeedback;
            regularFeedbackProcessor.OnProcessingDone += OnFeedbackProcessingDone;
            // Calibration results from the processor's own Calibrator are sent to
            // OnPrebeatCalibrationMeasurementDone.
            regularFeedbackProcessor.Calibrator.ResultReceived += OnPrebeatCalibrationMeasurementDone;
        }

        /// <summary>
        /// Failures are logged and collected in _collectedExceptions instead of thrown, so the caller carries on.
        /// </summary>
        private void ResetScorePosition(WelritoSessionInfo sessionInfo)
        {
            try
            {
                // Both indices go back to zero before the indicator is updated with position 0. If
                // there is no indicator drawer, only the indices are reset.
                currentEntryIndex = 0;
                scrollLineIndex = 0;

                canvasPositionIndicatorDrawer?.UpdateScoreParameters(sessionInfo, 0);
            }
            catch (Exception e)
            {
                log.Error(e, "Error while resetting score position");
                _collectedExceptions.Add(e);
            }
        }

        /// <summary>
        /// Sends the stored processing-done results together with the mode flag. A failure is shown
        /// through HandleDrawingException with a localised message instead of being rethrown.
        /// </summary>
        private void OnFinalizationCompleted()
        {
            try
            {
                // feedbackProcessingDoneEventArgs is assumed to be set by the time finalization completes.
                OnScoreSheetStoppedCommand?.Execute(new OnScoreSheetStoppedCommandParameter
                {
                    FeedbackProcessingDoneEventArgs = feedbackProcessingDoneEventArgs!,
                    IsListenMode = IsPlayingInListenMode
                });
            }
            catch (Exception e)
            {
                HandleDrawingException(e, "Something went wrong executing OnCompletedCommand", SKResources.Texts.CanvasScoreSheetStopPlayingFailed);
            }
            finally
            {
                // Clearing this in finally means the stored results are dropped whether or not the
                // command succeeded.
                feedbackProcessingDoneEventArgs = null;
            }
        }

        private void FinalizePlayMode()
        {
            // _stopAudioPlayersSemaphore serialises player shutdown; the release in finally keeps it free even if a stop
            // throws.
            _stopAudioPlayersSemaphore.Wait();
            try
            {
                // Players stop in a fixed order: prebeat, metronome, solo, backing. Each stop
                // method catches its own errors, so one failing player does not keep the later
                // ones from stopping.
                StopPrebeatPlayer();
                StopMetronomePlayer();
                StopSoloTrackPlayer();
                StopBackingTrackPlayer();
            }
            finally
            {
                _stopAudioPlayersSemaphore.Release();
            }
        }

        /// <summary>
        /// Same pattern as the other stop methods: stop, dispose, then null the field. The null
        /// check makes a repeat call do nothing. If Stop or Dispose throws, the field keeps its
        /// reference and the exception is collected.
        /// </summary>
        private void StopSoloTrackPlayer()
        {
            try
            {
                if (soloTrackPlayer != null)
                {
                    soloTrackPlayer.Stop();
                    soloTrackPlayer.Dispose();
                    soloTrackPlayer = null;
                }
            }
            catch (Exception e)
            {
                log.Error(e, "Error while stopping solo track player");
                _collectedExceptions.Add(e);
            }
        }

        private void StopBackingTrackPlayer()
        {
            try
            {
                if (backingTrackPlayer != null)
                {
                    backingTrackPlayer.Stop();
                    backingTrackPlayer.Dispose();
                    backingTrackPlayer = null;
                }
            }
            catch (Exception e)
            {
                log.Error(e, "Error while stopping backing track player");
                _collectedExceptions.Add(e);
            }
        }

        private void StopMetronomePlayer()
        {
            try
            {
                if (metronomePlayer != null)
                {
                    metronomePlayer.Stop();
                    metronomePlayer.Dispose();
                    metronomePlayer = null;
                }
            }
            catch (Exception e)
            {
                log.Error(e, "Error while stopping metronome player");
                _collectedExceptions.Add(e);
            }
        }

        private void StopPrebeatPlayer()
        {
            try
            {
                if (prebeatPlayer != null)
                {
                    prebeatPlayer.Stop();
                    prebeatPlayer.Dispose();
                    prebeatPlayer = null;
                }

                // audioStartTimer is disposed but not nulled, so a second call disposes it again.
                if (audioStartTimer != null)
                {
                    audioStartTimer.Dispose();
                }
            }
            catch (Exception e)
            {
                log.Error(e, "Error while stopping prebeat player");
                _collectedExceptions.Add(e);
            }
        }

        /// <summary>
        /// Asks the Skia view to redraw. The fade-out events from the note-picker processor are
        /// wired to this.
        /// </summary>
        public void InvalidateSurface()
        {
            skiaView.InvalidateSurface();
        }
    }
}
