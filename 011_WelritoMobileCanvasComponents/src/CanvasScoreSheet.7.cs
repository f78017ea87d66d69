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
using Welrito.Mobile.CanvasComponents.Extensions;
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
            dy.SkiaComponentRegistered();
        }

        public CanvasScoreSheet()
        {
            // Resources are resolved here so that GetPaint can use their colors later.
            this.SKResources = new SkResourcesResolver(SKCanvasView).Resolve();
        }

        private void Play_OnClick()
        {
            a0?.PlayCurrentNote();
        }

        private SKPaint GetPaint()
        {
            return new SKPaint
            {
                Color = SKResources.SKColors.Red,
                TextSize = 20
            };
        }

        private async void OnFeedbackProcessingDone(FeedbackProcessingDoneEventArgs e)
        {
            dk.Info("Score done.");
            dk.Info("Corrects: {0}, Mistakes: {1}, Missings: {2}.", SessionInfo.Corrects, SessionInfo.Mistakes, SessionInfo.Missings);

            IsPlaying = false;
            // Disable further callbacks before disposing, so the playback timer cannot tick again
            // after the session is marked finished.
            aw?.Change(Timeout.Infinite, Timeout.Infinite);
            aw?.Dispose();

            dk.Info("Current playing timer stopped.");

            // The result is reported only after playback and the timer have stopped.
            OnScoreSheetStoppedCommand.ExecuteIfPossible(SessionInfo.ToFeedbackProcessingDoneDto());
        }

        private void OnPrebeatCalibrationMeasurementDone(CalibrationStatus calibrationStatus, double meanOffset)
        {
            // Only a successful calibration changes the delay. On failure the previous delay value
            // stays in use.
            if (calibrationStatus == CalibrationStatus.Success)
            {
                dk.Info("Prebeat calibration successful. Updating delay to: {0} ms.", meanOffset);
                ay.UpdateDelayValue(meanOffset);
            }
            else
            {
                dk.Info("Prebeat calibration failed.");
            }
        }

        private void StopPlaying()
        {
            IsPlaying = false;
        }

        private void UpdateRhythmGameNoteIndex()
        {
            m();
            // The index is counted from the end of the entries. For example, with 10 entries and
            // a2 at 3, the index is 7.
            az?.UpdateNoteIndex(_entries.Length - a2);
        }

        private void StartAudioPlayers(object state)
        {
            AudioSyncHelper.StartMultiplePlayers(new IAudioPlayer[] { ar, @as, au });
            // The timer only needs to fire once to start the players, so it is disposed inside its
            // own callback to stop it firing again.
            aw?.Dispose();
        }
    }
}
