/*
 * Turns taps on a plain content view into ToneStarted events, gated by two bindable flags. The
 * constructor attaches one tap recognizer whose handler calls OnTapped. OnTapped raises the event
 * only while IsRhythmUpdateInProgress is true and IsPlayingInListenMode is false, and drops every
 * other tap without a trace. The IHasSkia members do no drawing of their own: invalidating the
 * surface only asks Forms to measure the view again.
 */
using System;
using System.Windows.Input;
using Welrito.Mobile.Common;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.CustomContentView
{
    /// <summary>
    /// The area the player taps in the rhythm game: while a rhythm session runs (and it is not a
    /// listen-mode run) each tap raises ToneStarted, which the play page hands to the score sheet.
    /// </summary>
    public class RhythmGameTapArea : ContentView, IHasSkia
    {
        /// <summary>
        /// Defaults to false, so taps are ignored until the page binds a running session to true.
        /// </summary>
        public static readonly BindableProperty IsRhythmUpdateInProgressProperty =
            BindableProperty.Create(nameof(IsRhythmUpdateInProgress), typeof(bool), typeof(RhythmGameTapArea), false);

        /// <summary>
        /// Also defaults to false; when true it blocks the event even during a session, so a
        /// listen-mode run records no taps.
        /// </summary>
        public static readonly BindableProperty IsPlayingInListenModeProperty =
            BindableProperty.Create(nameof(IsPlayingInListenMode), typeof(bool), typeof(RhythmGameTapArea), false);

        public static readonly BindableProperty ErrorOccuredInScoreSheetCommandProperty =
            BindableProperty.Create(nameof(ErrorOccuredInScoreSheetCommand), typeof(ICommand), typeof(RhythmGameTapArea));

        public static readonly BindableProperty MinZoomReachedInScoreSheetCommandProperty =
            BindableProperty.Create(nameof(MinZoomReachedInScoreSheetCommand), typeof(ICommand), typeof(RhythmGameTapArea));

        public static readonly BindableProperty MaxZoomReachedInScoreSheetCommandProperty =
            BindableProperty.Create(nameof(MaxZoomReachedInScoreSheetCommand), typeof(ICommand), typeof(RhythmGameTapArea));

        public RhythmGameTapArea()
        {
            // A single recognizer with the default tap count of one, so each single tap reaches
            // OnTapped.
            var tap = new TapGestureRecognizer();
            // Sender and arguments are discarded; OnTapped reads the flag values as they are at
            // the moment of the tap, not any tap data.
            tap.Tapped += (_, __) => OnTapped();
            GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Carries no arguments, so subscribers get no position or time of the tap, only the fact
        /// that one happened while the gate was open.
        /// </summary>
        public event Action ToneStarted;

        public bool IsRhythmUpdateInProgress
        {
            get => (bool)GetValue(IsRhythmUpdateInProgressProperty);
            set => SetValue(IsRhythmUpdateInProgressProperty, value);
        }

        public bool IsPlayingInListenMode
        {
            get => (bool)GetValue(IsPlayingInListenModeProperty);
            set => SetValue(IsPlayingInListenModeProperty, value);
        }

        public ICommand ErrorOccuredInScoreSheetCommand
        {
            get => (ICommand)GetValue(ErrorOccuredInScoreSheetCommandProperty);
            set => SetValue(ErrorOccuredInScoreSheetCommandProperty, value);
        }

        public ICommand MinZoomReachedInScoreSheetCommand
        {
            get => (ICommand)GetValue(MinZoomReachedInScoreSheetCommandProperty);
            set => SetValue(MinZoomReachedInScoreSheetCommandProperty, value);
        }

        public ICommand MaxZoomReachedInScoreSheetCommand
        {
            get => (ICommand)GetValue(MaxZoomReachedInScoreSheetCommandProperty);
            set => SetValue(MaxZoomReachedInScoreSheetCommandProperty, value);
        }

        /// <summary>
        /// The tap area draws no canvas of its own; its content is redrawn by Forms.
        /// </summary>
        public void InvalidateSurface() => InvalidateMeasure();

        public void SkiaComponentRegistered()
        {
        }

        private void OnTapped()
        {
            // Both flags are read at tap time, e.g. a running session (true) in listen mode (true)
            // gives true && false, and the tap is dropped.
            if (IsRhythmUpdateInProgress && !IsPlayingInListenMode)
            {
                // Null-conditional, so a tap with no subscriber attached does nothing instead of
                // throwing.
                ToneStarted?.Invoke();
            }
        }
    }
}
