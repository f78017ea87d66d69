/*
 * Glue between the score sheet's UI and its feedback and audio parts: clicks and timer callbacks
 * come in here and are handed to the note-picker, regular and rhythm-game feedback processors or
 * the audio players. Calibration results change the regular processor's delay, and the rhythm
 * game's note index is set only after play mode is finalized.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using MusicXml.Lib.Domain;
using NLog;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Calibrator;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.NotePicker;
using Welrito.LiveFeedback.Lib.RhythmGame;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Common;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Math = System.Math;
using ScoreLine = Welrito.Mobile.CanvasComponents.CanvasScoreLine;

namespace Welrito.Mobile.CanvasComponents
{
    public partial class CanvasScoreSheet : ContentView, IDisposable, IHasSkia
    {
        public void SkiaComponentRegistered()
        {
            skiaView.SkiaComponentRegistered();
        }

        private void Play_OnClick()
        {
            // With no note-picker processor set, the click does nothing.
            notePickerFeedbackProcessor?.PlayCurrentNote();
        }

        private SKPaint GetPaint()
        {
            // Each call makes a new red paint with text size 20.
            return new SKPaint
            {
                Color = SKResources.SKColors.Red,
                TextSize = 20
            };
        }

        private void OnPrebeatCalibrationMeasurementDone(CalibrationStatus calibrationStatus, double meanOffset)
        {
            // Only a successful calibration changes the delay; on failure the previous delay stays
            // in effect.
            if (calibrationStatus == CalibrationStatus.Successful)
            {
                log.Info("Prebeat calibration successful. Updating delay to: {0} ms.", meanOffset);
                regularFeedbackProcessor.UpdateDelayValue(meanOffset);
            }
            else
            {
                log.Info("Prebeat calibration failed.");
            }
        }

        private void StopPlaying()
        {
            IsPlaying = false;
        }

        private void UpdateRhythmGameNoteIndex()
        {
            // Play mode is finalized before the rhythm game index is set, and it still runs when
            // there is no rhythm game processor.
            FinalizePlayMode();
            // The index is counted from the end of the entries. For example, with 10 entries and
            // countInEntryCount at 3, the index is 7.
            rhythmGameFeedbackProcessor?.UpdateNoteIndex(_entries.Length - countInEntryCount);
        }

        private void StartAudioPlayers(object state)
        {
            // All three players go through one helper call, so they start together rather than one
            // after another.
            AudioSyncHelper.StartMultiplePlayers(new IAudioPlayer[] { soloTrackPlayer, backingTrackPlayer, metronomePlayer });
            // The timer is disposed after the players start, so this callback only starts playback
            // once.
            audioStartTimer?.Dispose();
        }
    }
}
