using MusicXml.Lib.Domain;
using NLog;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Calibrator;
using Welrito.LiveFeedback.Lib.NotePicker;
using Welrito.LiveFeedback.Lib.Regular;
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
            // Count of leading entries without a note, less a2; this is the starting position
            // handed to InitScrollState. Example: 3 leading empty entries and a2 of 1 give 2.
            var currentNote = _entries.TakeWhile(x => x.Note == null).Count() - a2;
            // Indexes into _entries of every entry that carries a note, in order; empty entries
            // are skipped but still count toward the index.
            var measures = _entries.Select((x, index) => new
            {
                Entry = x,
                Index = index
            }).Where(x => x.Entry.Note != null).Select(x => x.Index).ToList();

            var measureInfo = ScoreMapper.FromMusicXmlModel(ScoreSheet);

            // Sorted distinct numeric note ids; ids that are null or not integers are dropped, so
            // the player is built only for parseable ids.
            var notes = measureInfo
                .SelectMany(x => x.Notes)
                .Where(n => n.Id != null)
                .Select(n => int.TryParse(n.Id, out int result) ? result : (int?) null)
                .OfType<int>()
                .ToList()
                .Distinct()
                .OrderBy(x => x).ToList();

            // The note player must exist before the processor, which receives it as an argument.
            av = NotePlayerProvider.CreateNotePlayer(sessionInfo.InstrumentGroup, notes);

            a0 = new NotePickerFeedbackProcessor(
                SKResources.MicrophoneInterface, sessionInfo, measureInfo, measures, av);

            a0.FeedbackReceived += OnFeedbackReceived;
            // Processor events are wrapped in GlobalSettings.SafeExecutor before they touch the
            // canvas or scroll position.
            a0.OnNoteHintChanged += (oldNote, newNote) =>
                GlobalSettings.SafeExecutor(() => canvasAnimationView.InvalidateSurface());
            a0.OnNoteProgressUpdated += (progress) =>
                GlobalSettings.SafeExecutor(() => canvasAnimationView.InvalidateSurface());
            a0.OnNoteFailed += (measure, note) =>
                GlobalSettings.SafeExecutor(() => canvasAnimationView.InvalidateSurface());
            a0.OnPositionReset += (measure, note) =>
                GlobalSettings.SafeExecutor(() => ScrollToMeasureAndRest(measure));
            a0.OnNotePassed += (measure, note) =>
                GlobalSettings.SafeExecutor(() => ScrollToNoteAndRest(note));
            // ak may be null here, in which case spotlight changes are ignored.
            a0.OnSpotlightEnabled += (measure, note) =>
                GlobalSettings.SafeExecutor(() => ak?.JumpToNote(note));
            a0.OnSpotlightDisabled += (measure, note) =>
                GlobalSettings.SafeExecutor(() => ak?.ResetPosition());
            a0.OnFadeoutStarted += (measure) =>
                GlobalSettings.SafeExecutor(() => canvasAnimationView.InvalidateSurface());
            a0.OnFadeoutReset += () =>
                GlobalSettings.SafeExecutor(() => canvasAnimationView.InvalidateSurface());
            a0.OnProcessingDone += (progress) =>
                GlobalSettings.SafeExecutor(() => canvasAnimationView.InvalidateSurface());

            InitScrollState(currentNote);
        }

        private void InitPlayMode(WelritoSessionInfo sessionInfo)
        {
            // Listen mode needs only the solo track, at full volume; with no solo data nothing is
            // created, not even the backing player.
            if (IsPlayingInListenMode)
            {
                if (sessionInfo.SoloTrackData == null)
                {
                    return;
                }

                ar = AudioPlayerProvider.CreateMusicPlayer(
                    sessionInfo.PlaybackRate, 1.0f, sessionInfo.SoloTrackData);

                if (sessionInfo.BackingTrackData != null)
                {
                    @as = AudioPlayerProvider.CreateMusicPlayer(
                        sessionInfo.PlaybackRate, 1.0f, sessionInfo.BackingTrackData);
                }

                return;
            }

            // The count-in volume never drops below 0.2, so it still sounds when the metronome
            // volume is zero or very low.
            var prebeatVolume = MathF.Max(0.2f, sessionInfo.MetronomeVolume);

            // The count-in player is created only when there is no backing track.
            if (sessionInfo.BackingTrackData == null)
            {
                at = AudioPlayerProvider.CreatePrebeatPlayer(
                    sessionInfo.Bpm, prebeatVolume);
            }

            // metronome
            au = AudioPlayerProvider.CreateMetronomePlayer(
                sessionInfo.Bpm,
                a3,
                sessionInfo.MetronomeVolume);

            // Solo and backing players are created only when their track is active; inactive
            // tracks leave the field untouched.
            if (sessionInfo.SoloTrackActive)
            {
                ar = AudioPlayerProvider.CreateMusicPlayer(
                    sessionInfo.PlaybackRate, sessionInfo.SoloTrackVolume, sessionInfo.SoloTrackData);
            }

            if (sessionInfo.BackingTrackActive)
            {
                @as = AudioPlayerProvider.CreateMusicPlayer(
                    sessionInfo.PlaybackRate, sessionInfo.BackingTrackVolume, sessionInfo.BackingTrackData);
            }
        }

        private void CreateFeedbackProcessor(WelritoSessionInfo sessionInfo)
        {
            var audioDelay = FeedbackProcessorConstants.DefaultTimeDelayInMilliseconds;
            // A null calibration value falls back to the default delay; any other value, including
            // zero, is used as given.
            switch (sessionInfo.AudioDelay)
            {
                case null:
                    dk.Info("Calibration value not found in session info. Using fixed default value of {0} ms.",
                        FeedbackProcessorConstants.DefaultTimeDelayInMilliseconds);
                    break;
                default:
                    audioDelay = sessionInfo.AudioDelay.Value;
                    dk.Info("Calibration value read from session info. Using value of {0} ms.",
                        audioDelay);
                    break;
            }

            var measureInfo = ScoreMapper.FromMusicXmlModel(ScoreSheet);

            // A fresh score mapping is built from ScoreSheet for this processor rather than shared
            // with listen mode.
            ay = new RegularFeedbackProcessor(
                SKResources.MicrophoneInterface, sessionInfo, measureInfo,
                sessionInfo.BeatDuration, audioDelay, true, a2);

            ay.FeedbackReceived += OnFeedbackReceived;
            ay.OnProcessingDone += OnFeedbackProcessingDone;
            ay.Calibrator.ResultReceived += OnCalibrationResultReceived;
        }

        /// <summary>
        /// Failures are logged and collected in ei instead of thrown, so the caller carries on.
        /// </summary>
        private void ResetScorePosition(WelritoSessionInfo sessionInfo)
        {
            try
            {
                ai = 0;
                ao = 0;

                ak?.UpdateScoreParameters(sessionInfo, 0);
            }
            catch (Exception e)
            {
                dk.Error(e, "Error while resetting score position");
                ei.Add(e);
            }
        }

        private void OnFinalizationCompleted()
        {
            try
            {
                // a5 is assumed to be set by the time finalization completes.
                OnScoreSheetStoppedCommand?.Execute(new OnScoreSheetStoppedCommandParameter
                {
                    FeedbackProcessingDoneEventArgs = a5!,
                    IsListenMode = IsPlayingInListenMode
                });
            }
            catch (Exception e)
            {
                LogException(e, "Something went wrong executing OnCompletedCommand", SKResources.Texts.CanvasScoreSheetStopPlayingFailed);
            }
            finally
            {
                // Cleared even when the command throws, so a later session does not report stale
                // results.
                a5 = null;
            }
        }

        private void FinalizePlayMode()
        {
            // eb serialises player shutdown; the release in finally keeps it free even if a stop
            // throws.
            eb.Wait();
            try
            {
                // Each stop method catches its own errors, so one failing player does not keep the
                // rest running.
                StopPrebeatPlayer();
                StopMetronomePlayer();
                StopSoloPlayerPlayer();
                StopBackingPlayerPlayer();
            }
            finally
            {
                eb.Release();
            }
        }

        private void StopSoloPlayerPlayer()
        {
            try
            {
                // Stop, dispose, then null the field, so a repeated call does nothing.
                if (ar != null)
                {
                    ar.Stop();
                    ar.Dispose();
                    ar = null;
                }
            }
            catch (Exception e)
            {
                dk.Error(e, "Error while stopping solo track player");
                ei.Add(e);
            }
        }

        private void StopBackingPlayerPlayer()
        {
            try
            {
                if (@as != null)
                {
                    @as.Stop();
                    @as.Dispose();
                    @as = null;
                }
            }
            catch (Exception e)
            {
                dk.Error(e, "Error while stopping backing track player");
                ei.Add(e);
            }
        }

        private void StopMetronomePlayer()
        {
            try
            {
                if (au != null)
                {
                    au.Stop();
                    au.Dispose();
                    au = null;
                }
            }
            catch (Exception e)
            {
                dk.Error(e, "Error while stopping metronome player");
                ei.Add(e);
            }
        }

        private void StopPrebeatPlayer()
        {
            try
            {
                if (at != null)
                {
                    at.Stop();
                    at.Dispose();
                    at = null;
                }

                // aw is disposed but not nulled, so a second call disposes it again.
                if (aw != null)
                {
                    aw.Dispose();
                }
            }
            catch (Exception e)
            {
                dk.Error(e, "Error while stopping prebeat player");
                ei.Add(e);
            }
        }

        public void InvalidateSurface()
        {
            dy.InvalidateSurface();
        }
    }
}
