/*
 * Draws a two-staff piano score on a SkiaSharp surface inside a Xamarin.Forms view, scrolls it
 * horizontally while playback time advances, and runs audio playback and feedback scoring. Setting
 * ScoreSheet maps the score into a GrandStaff, and the paint callback draws it on every frame,
 * shifted left by _scrollingCanvasXOffset; while the playback timer runs, that same callback
 * pushes the offset forward by the elapsed time. Toggling IsPlaying runs StartPlayingAsync or
 * StopPlayingAsync one at a time under a semaphore; these create or stop the audio players, the
 * playback timer and a one-shot song-duration timer that ends the session. One-finger touches go
 * to the touch handlers or the scroller, and two-finger touches change CustomScaleFactor. Painting
 * does nothing until Activate has started the draw loop and a score has been provided.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MusicXml.Lib.Domain;
using NLog;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Piano;
using Welrito.LiveFeedback.Lib.Timers;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.SkiaScroller;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Common;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Welrito.Mobile.CanvasComponents.Piano
{
    /// <summary>
    /// Keeps every member of this view from being removed by the Xamarin linker, because the
    /// bindable properties are reached by reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CanvasPianoScoreSheet : ContentView, IDisposable, IHasSkia
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Default zoom and the centre of the allowed zoom range. With 8 steps of 0.05 on either
        /// side, phones allow about 0.2 to 1.0 and tablets about 0.6 to 1.4.
        /// </summary>
        private static readonly float CustomScaleFactorBase = Device.Idiom == TargetIdiom.Tablet ? 1f : 0.6f;

        /// <summary>
        /// Held while painting and while clearing StyleCache, so the cache is never cleared halfway
        /// through a frame.
        /// </summary>
        private readonly object _scoreSheetLock = new object();
        private readonly ISKViewWrapper _skiaSharpView;
        private readonly IList<ITouchAware> _touchAwareEventHandlers = new List<ITouchAware>();
        private readonly SkiaScroller.SkiaScroller _skiaScroller;
        /// <summary>
        /// A count of one lets only one start or stop sequence run at a time; the flag _started
        /// decides whether the next one has any work to do.
        /// </summary>
        private readonly SemaphoreSlim _startStopSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// StopAudioPlayers can be reached from the song-duration timer's thread and from
        /// StopPlayingAsync, so this keeps the two from stopping the same players at once.
        /// </summary>
        private readonly SemaphoreSlim _stopAudioPlayersSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Paint failures are collected here and reported only once three have piled up, so a
        /// single bad frame does not stop the view.
        /// </summary>
        private readonly IList<Exception> _dirtyErrorAggregator = new List<Exception>();
        /// <summary>
        /// Active touch points keyed by touch id; the count decides between scrolling (one finger)
        /// and zooming (two fingers).
        /// </summary>
        private readonly IDictionary<long, FingerInfo> _fingers = new Dictionary<long, FingerInfo>();
        /// <summary>
        /// Failures from stopping players and the timer; StopPlayingAsync throws them together at
        /// its end and clears the list in its finally block.
        /// </summary>
        private readonly List<Exception> _stopExceptions = new List<Exception>();

        /// <summary>
        /// A source that exists and is not cancelled means the draw loop is running; see IsDrawing.
        /// </summary>
        private CancellationTokenSource _drawingCancellationToken;
        private float _scrollingCanvasYOffset;
        
        /// <summary>
        /// Horizontal scroll in canvas pixels. SetScrollOffset clamps it at zero, and the paint
        /// callback advances it directly during playback.
        /// </summary>
        private float _scrollingCanvasXOffset;

        /// <summary>
        /// Canvas pixels per Forms unit, recomputed on every paint.
        /// </summary>
        private float _displayScaleFactor;
        private volatile bool _started;
        /// <summary>
        /// Spread change already turned into zoom steps during the current pinch, so each further
        /// step needs a fresh change past the threshold.
        /// </summary>
        private float _lastPinchScrollDistance;

        /// <summary>
        /// Used with the tempo and beats per measure to work out how long the song-duration timer
        /// waits.
        /// </summary>
        private int _numberOfMeasures;
        private Timer _songDurationTimer;
        /// <summary>
        /// Timer reading at the last paint that moved the sheet, so each frame moves only by the
        /// time since then.
        /// </summary>
        private float _previousTimerValue;

        private GrandStaff _grandStaff;
        private const float ZoomStepSize = 0.05F;
        private const int MaxNumberOfZooms = 8;
        /// <summary>
        /// Marks a viewport size that is not known yet, before the first successful paint.
        /// </summary>
        private const float InvalidValue = -1f;
        /// <summary>
        /// Smallest gap above the staff in Forms units, scaled before use.
        /// </summary>
        private const float MinimumTopSystemPadding = 24f;

        /// <summary>
        /// Filled in by each paint; until then SetScrollOffsetOnTouch refuses touch scrolling.
        /// </summary>
        private float _canvasViewPortHeight = InvalidValue;
        private float _canvasViewPortWidth = InvalidValue;

        /// <summary>
        /// Wires touch and paint events of the wrapped Skia view and builds the scroller, which
        /// reports drag offsets back through SetScrollOffsetOnTouch.
        /// </summary>
        public CanvasPianoScoreSheet(ISKViewWrapper skViewWrapper, ISKResources skResources)
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            Padding = new Thickness(0);
            Margin = new Thickness(0);

            _skiaSharpView = skViewWrapper;
            SKResources = skResources;

            _skiaSharpView.View.HorizontalOptions = LayoutOptions.FillAndExpand;
            _skiaSharpView.View.VerticalOptions = LayoutOptions.FillAndExpand;
            _skiaSharpView.EnableTouchEvents = true;

            _skiaSharpView.Touch += SkiaSharpView_Touch;

            _skiaSharpView.PaintSurface += SkiaSharpView_PaintSurface;

            _skiaScroller = new SkiaScroller.SkiaScroller(SetScrollOffsetOnTouch, true, true);

            Content = (View)_skiaSharpView.View; //performs the SkiaSharpView_PaintSurface callbacks
        }

        private static bool CheckIfValueIsValid(float value)
        {
            return value != InvalidValue;
        }

        /// <summary>
        /// Rebuilt on every paint from the display and custom scale factors; it stays null until
        /// the first paint.
        /// </summary>
        public ScalingInfo ScalingInfo { get; private set; }
        public readonly ISKResources SKResources;
        /// <summary>
        /// When true, HandleException rethrows after it has stopped playback and notified
        /// OnErrorOccuredCommand.
        /// </summary>
        public bool RethrowDrawingExceptions { get; set; }

        /// <summary>
        /// Clears StyleCache under the paint lock. It is called on deactivation, on zoom change and
        /// before a new score is provided.
        /// </summary>
        private void ClearCache()
        {
            lock (_scoreSheetLock)
            {
                StyleCache.ClearCache();
            }
        }

        /// <summary>
        /// Keeps _fingers up to date, then sends the event to the touch handlers or the scroller
        /// when at most one finger is down, or to the zoom logic when exactly two are down.
        /// </summary>
        private void SkiaSharpView_Touch(object sender, SKTouchEventArgs e)
        {
            long? handledId = null;

            switch (e.ActionType)
            {
                case SKTouchAction.Entered:
                case SKTouchAction.Pressed:
                    // A new finger starts a new gesture, so the pinch progress is measured from
                    // scratch.
                    _lastPinchScrollDistance = 0;
                    _fingers[e.Id] = new FingerInfo(e.Location);
                    break;
                case SKTouchAction.Moved:
                    if (_fingers.TryGetValue(e.Id, out var finger))
                    {
                        finger.CurrentLocation = e.Location;
                    }
                    break;

                case SKTouchAction.Exited:
                case SKTouchAction.Released:
                case SKTouchAction.Cancelled:
                    // Lifting a finger ends any pinch in progress.
                    _lastPinchScrollDistance = 0;
                    _fingers.Remove(e.Id);

                    // When one of two fingers lifts, the finger that remains is remembered so the
                    // scroller can restart a drag from its current spot instead of jumping.
                    if (_fingers.Count == 1)
                    {
                        handledId = _fingers.Single().Key;
                    }
                    break;
            }

            if (_fingers.Count <= 1)
            {
                // The touch handlers are skipped on the switch from two fingers to one; only the
                // scroller sees that event.
                if (!handledId.HasValue)
                {
                    var wasHandled = _touchAwareEventHandlers.Any(handler => handler.HandleEvent(sender, e));
                    if (wasHandled)
                    {
                        e.Handled = true;
                        return;
                    }
                }

                var effectiveTouchEvent = e;
                if (handledId.HasValue)
                {
                    // A synthetic Pressed at the remaining finger's current location starts a
                    // fresh drag in the scroller.
                    effectiveTouchEvent = new SKTouchEventArgs(handledId.Value, SKTouchAction.Pressed, e.MouseButton, e.DeviceType,
                        _fingers[handledId.Value].CurrentLocation, e.InContact);
                }

                // Any Pressed that reaches this point also stops playback (see
                // HandleManualScrolling).
                var handled = HandleManualScrolling(effectiveTouchEvent);
                if (handled)
                {
                    e.Handled = true;
                }
            }
            else if(_fingers.Count == 2)
            {
                HandlePinchOrZoom(_fingers.Values.ToArray());
                e.Handled = true;
            }
        }

        /// <summary>
        /// Zooms by one step each time the change in finger spread, counted from the start of the
        /// pinch minus the part already used, goes past 100 units scaled by ScalingInfo. Example:
        /// start distance 200, current 330 and nothing used yet gives a delta of 130, so the view
        /// zooms in one step and 130 is stored; at 400 the delta is 200 - 130 = 70, too small for
        /// another step.
        /// </summary>
        private bool HandlePinchOrZoom(FingerInfo[] fingers)
        {
            // While a scale change is being applied, pinch input is ignored.
            if (_customScaleFactorDirty)
            {
                return false;
            }

            var (fingerA, fingerB) = (fingers[0], fingers[1]);
            var startDistance = GetDistance(fingerA.StartLocation, fingerB.StartLocation);
            var currentDistance = GetDistance(fingerA.CurrentLocation, fingerB.CurrentLocation);
            var distanceDelta = (currentDistance - startDistance) - _lastPinchScrollDistance;
            if (Math.Abs(distanceDelta) > ScalingInfo.ScaleWithoutAdaption(100))
            {
                if (distanceDelta > 0)
                {
                    IncreaseDecreaseScaleFactor(ZoomStepSize);
                }
                else
                {
                    IncreaseDecreaseScaleFactor(-ZoomStepSize);
                }

                _lastPinchScrollDistance = currentDistance - startDistance;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies one zoom step inside base ± 8 steps, with a small epsilon against float
        /// rounding. Example on a phone: the base is 0.6, so the maximum is 1.001; from 1.0 a +0.05
        /// step gives 1.05, which fires OnMaxZoomReachedCommand and leaves the scale at 1.0.
        /// </summary>
        private void IncreaseDecreaseScaleFactor(float value)
        {
            var newSize = CustomScaleFactor;
            newSize += value;
            const float epsilon = 0.001f;
            var maxSize = CustomScaleFactorBase + MaxNumberOfZooms * ZoomStepSize + epsilon;
            var minSize = CustomScaleFactorBase - MaxNumberOfZooms * ZoomStepSize - epsilon;
            if (newSize > maxSize)
            {
                // Forgetting all fingers ends the pinch, so Moved events are ignored until the
                // fingers are pressed again.
                _fingers.Clear();
                OnMaxZoomReachedCommand?.Execute(null);
                return;
            }

            if (newSize < minSize)
            {
                _fingers.Clear();
                OnMinZoomReachedCommand?.Execute(null);
                return;
            }

            CustomScaleFactor = newSize;
        }

        private static float GetDistance(SKPoint a, SKPoint b)
        {
            return MathF.Sqrt(Square(a.X - b.X) + Square(a.Y - b.Y));
        }

        private static float Square(float a)
        {
            return a * a;
        }

        /// <summary>
        /// Pressing the sheet stops playback before the scroller handles the drag.
        /// </summary>
        private bool HandleManualScrolling(SKTouchEventArgs e)
        {
            if (e.ActionType == SKTouchAction.Pressed)
            {
                IsPlaying = false;
            }

            return _skiaScroller.HandleSKTouch(e);
        }

        /// <summary>
        /// Clamps at zero on the left only; there is no upper bound here.
        /// </summary>
        private float SetScrollOffset(float newScrollOffset)
        {
            if (newScrollOffset < 0)
            {
                _scrollingCanvasXOffset = 0;
            }
            else
            {
                _scrollingCanvasXOffset = newScrollOffset;
            }

            return _scrollingCanvasXOffset;
        }

        /// <summary>
        /// Callback from the scroller for drag offsets. While playing, or before the first paint,
        /// the offset is reset to zero and the scroller is told so, instead of taking the dragged
        /// value.
        /// </summary>
        private float SetScrollOffsetOnTouch(float newScrollOffset)
        {
            if (IsPlaying || !CheckIfValueIsValid(_canvasViewPortHeight))
            {
                return SetScrollOffsetAwayFromTouchGestures(0);
            }

            return SetScrollOffset(newScrollOffset);
        }

        /// <summary>
        /// Sets the offset outside a drag and passes the clamped result to the scroller, so its
        /// next drag continues from the same place.
        /// </summary>
        private float SetScrollOffsetAwayFromTouchGestures(float newScrollOffset)
        {
            var resultingScrollOffset = SetScrollOffset(newScrollOffset);
            return _skiaScroller.UpdateCurrentScrollOffsetAwayFromTouchGestures(resultingScrollOffset);
        }

        /// <summary>
        /// Starts the draw loop with a fresh token, but only if one is not already running.
        /// </summary>
        public void Activate()
        {
            if (!IsDrawing())
            {
                _drawingCancellationToken = new CancellationTokenSource();
                _skiaSharpView.RunDrawLoop(_drawingCancellationToken.Token);
            }
        }

        /// <summary>
        /// Cancelling makes later paint callbacks return at once; the style cache is then cleared
        /// under the paint lock.
        /// </summary>
        public void Deactivate()
        {
            _drawingCancellationToken?.Cancel();
            ClearCache();
        }

        private bool IsDrawing()
        {
            return _drawingCancellationToken is {IsCancellationRequested: false};
        }

        /// <summary>
        /// Draws one frame under the paint lock, then, if the playback timer is running, moves the
        /// scroll offset forward for the next frame.
        /// </summary>
        private void SkiaSharpView_PaintSurface(object sender, PaintSurfaceEventArgs args)
        {
            lock (_scoreSheetLock)
            {
                if (!IsDrawing())
                {
                    return;
                }

                if (_grandStaff == null)
                {
                    // A score that has not been provided, or that had no measures, leaves nothing
                    // to draw.
                    Logger.Warn("_lines is null or empty, skipping paint method");
                    return;
                }

                try
                {
                    _canvasViewPortHeight = args.CanvasSize.Height;
                    _canvasViewPortWidth = args.CanvasSize.Width;
                    var canvas = args.Canvas;
                    canvas.Clear(Color.White.ToSKColor());

                    // Example: a canvas 1080 pixels wide in a view 360 units wide gives 3.
                    _displayScaleFactor = (float) args.CanvasSize.Width / (float) Width;
                    ScalingInfo = new ScalingInfo(_displayScaleFactor, CustomScaleFactor);

                    var left = ScalingInfo.ScaleWithoutAdaption(20);
                    var groupHeight = ScalingInfo.ScaleWithoutAdaption(_grandStaff.FormsHeight);
                    // Centres the grand staff vertically, but never closer to the top than the
                    // scaled minimum padding.
                    var top = (args.CanvasSize.Height / 2.0f) - groupHeight / 2;

                    var scaledMinimumTopSystemPadding = ScalingInfo.ScaleWithoutAdaption(MinimumTopSystemPadding);
                    if (top < scaledMinimumTopSystemPadding)
                    {
                        top = scaledMinimumTopSystemPadding;
                    }
                    var measureX = _scrollingCanvasXOffset;
                    // The content is drawn from a fixed left margin of 20 scaled units and shifted
                    // left by the scroll offset.
                    float offsetX = left - measureX;

                    var drawInfo = new DrawInfo(offsetX, top, _displayScaleFactor, CustomScaleFactor, canvas, false);
                    _grandStaff.Draw(drawInfo, this, left);

                    // Example: 120 bpm gives 500 ms per beat; a scaled measure of 400 pixels with
                    // 4 beats gives 100 pixels per beat, so 250 ms of elapsed time moves the sheet
                    // 50 pixels.
                    var msPerBeat = 60000.0f / SessionInfo.Bpm;
                    var scaledMeasureWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(_grandStaff.FormsMeasureWidth);
                    var pixelsPerBeat = scaledMeasureWidth / _beatsPerMeasure;

                    // The timer is null when not playing, so the offset stays still.
                    var currentTime = _timer?.GetElapsedTimeWithDelayInMilliseconds() ?? 0;
                    if (currentTime > 0)
                    {
                        // The offset moves after the draw, so the change shows on the next frame.
                        var elapsedTime = currentTime - _previousTimerValue;
                        var pixelToMove = elapsedTime / msPerBeat * pixelsPerBeat;

                        _scrollingCanvasXOffset += pixelToMove;
                        _previousTimerValue = currentTime;
                    }
                }
                catch (Exception e)
                {
                    // Monitor locks are reentrant, so HandleException can call Deactivate and
                    // ClearCache here while this thread still holds the paint lock.
                    _dirtyErrorAggregator.Add(e);
                    if (_dirtyErrorAggregator.Count >= 3)
                    {
                        var aggregateException = new AggregateException(_dirtyErrorAggregator);
                        HandleException(aggregateException, "Error while painting surface.", SKResources.Texts.CanvasScoreSheetActivatingFailed);
                        _dirtyErrorAggregator.Clear();
                    }
                }
            }
        }
        
        /// <summary>
        /// Milliseconds to wait at the start of StartPlayingAsync before the timers and audio are
        /// set up.
        /// </summary>
        [Preserve(AllMembers = true)]
        public static readonly BindableProperty UIAnimationDelayProperty = BindableProperty.Create(nameof(UIAnimationDelay), typeof(uint), typeof(CanvasPianoScoreSheet));

        [Preserve(AllMembers = true)]
        public uint UIAnimationDelay
        {
            get => (uint) GetValue(UIAnimationDelayProperty);
            set => SetValue(UIAnimationDelayProperty, value);
        }
        
        /// <summary>
        /// Stops playback, halts drawing and passes the error to OnErrorOccuredCommand; it rethrows
        /// only when RethrowDrawingExceptions is set.
        /// </summary>
        private void HandleException(Exception ex, string logText, string errorMessage)
        {
            IsPlaying = false;
            Deactivate();
            OnErrorOccuredCommand?.Execute(new OnScoreSheetErrorOccuredCommandParameter
            {
                Exception = ex,
                ErrorMessage = errorMessage,
                LogText = logText
            });

            if (RethrowDrawingExceptions)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Defaults to CustomScaleFactorBase; changes go through
        /// SpamProtectionBindingDelegateWrapper before CustomScaleFactorPropertyChanged runs.
        /// </summary>
        [Preserve(AllMembers = true)]
        public static readonly BindableProperty CustomScaleFactorProperty = BindableProperty.Create(
            nameof(CustomScaleFactor),
            typeof(float),
            typeof(CanvasPianoScoreSheet),
            CustomScaleFactorBase,
            BindingMode.TwoWay,
            propertyChanged: new SpamProtectionBindingDelegateWrapper(CustomScaleFactorPropertyChanged).Handler);

        /// <summary>
        /// Scales the scroll offset with the zoom so the same part of the score stays in view.
        /// Example: offset 300 at scale 0.6 becomes 300 / 0.6 * 0.8 = 400 at scale 0.8. The dirty
        /// flag blocks pinch zooming until the handler finishes.
        /// </summary>
        private static void CustomScaleFactorPropertyChanged(BindableObject bindable, object oldObject, object newObject)
        {
            var canvasPianoScoreSheet = (CanvasPianoScoreSheet) bindable;

            try
            {
                canvasPianoScoreSheet._customScaleFactorDirty = true;

                if (newObject != null)
                {
                    var customScaleFactor = (float) newObject;

                    if (oldObject != null)
                    {
                        var oldCustomScaleFactor = (float) oldObject;
                        var scrollOffset =
                            canvasPianoScoreSheet._scrollingCanvasXOffset / oldCustomScaleFactor * customScaleFactor;
                        canvasPianoScoreSheet.SetScrollOffsetAwayFromTouchGestures(scrollOffset);
                    }
                }

                canvasPianoScoreSheet.ClearCache();
            }
            finally
            {
                canvasPianoScoreSheet._customScaleFactorDirty = false;
            }
        }

        [Preserve(AllMembers = true)]
        public float CustomScaleFactor
        {
            get
            {
                // Values below 0.00001, such as an unset zero, are read as 1.
                var result = (float) GetValue(CustomScaleFactorProperty);
                return result < 0.00001 ? 1 : result;
            }
            set => SetValue(CustomScaleFactorProperty, value);
        }

        [Preserve(AllMembers = true)]
        public static readonly BindableProperty ScoreSheetProperty = BindableProperty.Create(
            nameof(ScoreSheet),
            typeof(Score),
            typeof(CanvasPianoScoreSheet),
            null,
            BindingMode.TwoWay,
            propertyChanged: ScoreSheetPropertyChanged);

        /// <summary>
        /// Values that are not a Score, including null, are ignored, so the last grand staff stays
        /// in place.
        /// </summary>
        private static void ScoreSheetPropertyChanged(
            BindableObject bindable,
            object oldValue,
            object newValue)
        {
            if (!(newValue is Score score))
            {
                return;
            }

            var canvasPianoScoreSheet = (CanvasPianoScoreSheet) bindable;

            try
            {
                canvasPianoScoreSheet.ClearCache();
                canvasPianoScoreSheet.ProvideScore(score);
            }
            catch (Exception e)
            {
                var errorMessage = canvasPianoScoreSheet.SKResources.Texts.CanvasScoreSheetActivatingFailed;
                // Mapping failures, such as a score whose measures hold no notes, are reported
                // through HandleException.
                canvasPianoScoreSheet.HandleException(e, "Error while providing/activating score.", errorMessage);
            }
        }

        [Preserve(AllMembers = true)]
        public Score ScoreSheet
        {
            get => (Score) GetValue(ScoreSheetProperty);
            set => SetValue(ScoreSheetProperty, value);
        }
        
        /// <summary>
        /// Invoked by ExecuteOnCompletedCommand whenever a running session stops, with the feedback
        /// result if one was produced.
        /// </summary>
        [Preserve(AllMembers = true)]
        public static readonly BindableProperty PianoScoreSheetStoppedCommandProperty = BindableProperty.Create(
            nameof(PianoScoreSheetStoppedCommand),
            typeof(ICommand),
            typeof(CanvasScoreSheet),
            null,
            BindingMode.OneTime);

        [Preserve(AllMembers = true)]
        public ICommand PianoScoreSheetStoppedCommand
        {
            get => (ICommand) GetValue(PianoScoreSheetStoppedCommandProperty);
            set => SetValue(PianoScoreSheetStoppedCommandProperty, value);
        }
        
        [Preserve(AllMembers = true)]
        public static readonly BindableProperty IsPlayingProperty = BindableProperty.Create(
            nameof(IsPlaying),
            typeof(bool),
            typeof(CanvasPianoScoreSheet),
            false,
            BindingMode.TwoWay,
            propertyChanged: IsPlayingPropertyChanged);

        /// <summary>
        /// async void handler: true runs the start sequence and false runs the stop sequence, each
        /// with a new WelritoSessionInfo built from the current SessionInfo; both catch their own
        /// errors.
        /// </summary>
        private static async void IsPlayingPropertyChanged(
            BindableObject bindable,
            object oldValue,
            object newValue)
        {
            if (newValue is bool playing)
            {
                var canvasPianoScoreSheet = (CanvasPianoScoreSheet) bindable;

                if (playing)
                {
                    var sessionInfo = new WelritoSessionInfo(canvasPianoScoreSheet.SessionInfo);
                    await canvasPianoScoreSheet.StartPlayingAsync(sessionInfo);
                }
                else
                {
                    var sessionInfo = new WelritoSessionInfo(canvasPianoScoreSheet.SessionInfo);
                    await canvasPianoScoreSheet.StopPlayingAsync(sessionInfo);
                }
            }
        }

        [Preserve(AllMembers = true)]
        public bool IsPlaying
        {
            get => (bool) GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }

        /// <summary>
        /// Chooses the audio setup in PrepareAudioPlayers and what happens when the song duration
        /// runs out.
        /// </summary>
        [Preserve(AllMembers = true)]
        public static readonly BindableProperty IsPlayingInListenModeProperty = BindableProperty.Create(
            nameof(IsPlayingInListenMode),
            typeof(bool),
            typeof(CanvasPianoScoreSheet),
            false);

        [Preserve(AllMembers = true)]
        public bool IsPlayingInListenMode
        {
            get => (bool) GetValue(IsPlayingInListenModeProperty);
            set => SetValue(IsPlayingInListenModeProperty, value);
        }

        /// <summary>
        /// Tempo, track data, volumes and beat duration come from here; it defaults to
        /// CreateEmptySessionInfo.
        /// </summary>
        [Preserve(AllMembers = true)]
        public static readonly BindableProperty SessionInfoProperty = BindableProperty.Create(
            nameof(SessionInfo),
            typeof(WelritoSessionInfo),
            typeof(CanvasPianoScoreSheet),
            WelritoSessionInfo.CreateEmptySessionInfo(),
            BindingMode.TwoWay);

        [Preserve(AllMembers = true)]
        public WelritoSessionInfo SessionInfo
        {
            get => (WelritoSessionInfo) GetValue(SessionInfoProperty);
            set => SetValue(SessionInfoProperty, value);
        }

        /// <summary>
        /// Receives the exception, message and log text from HandleException.
        /// </summary>
        [Preserve(AllMembers = true)]
        public static readonly BindableProperty OnErrorOccuredCommandProperty = BindableProperty.Create(
            nameof(OnErrorOccuredCommand),
            typeof(ICommand),
            typeof(CanvasPianoScoreSheet),
            null,
            BindingMode.TwoWay);

        [Preserve(AllMembers = true)]
        public ICommand OnErrorOccuredCommand
        {
            get => (ICommand) GetValue(OnErrorOccuredCommandProperty);
            set => SetValue(OnErrorOccuredCommandProperty, value);
        }

        /// <summary>
        /// Fired when a pinch would go below the zoom range; the scale is left unchanged.
        /// </summary>
        [Preserve(AllMembers = true)]
        public static readonly BindableProperty OnMinZoomReachedCommandProperty = BindableProperty.Create(
            nameof(OnMinZoomReachedCommand),
            typeof(ICommand),
            typeof(CanvasPianoScoreSheet),
            null,
            BindingMode.TwoWay);

        [Preserve(AllMembers = true)]
        public ICommand OnMinZoomReachedCommand
        {
            get => (ICommand) GetValue(OnMinZoomReachedCommandProperty);
            set => SetValue(OnMinZoomReachedCommandProperty, value);
        }

        /// <summary>
        /// Fired when a pinch would go above the zoom range; the scale is left unchanged.
        /// </summary>
        [Preserve(AllMembers = true)]
        public static readonly BindableProperty OnMaxZoomReachedCommandProperty = BindableProperty.Create(
            nameof(OnMaxZoomReachedCommand),
            typeof(ICommand),
            typeof(CanvasPianoScoreSheet),
            null,
            BindingMode.TwoWay);

        [Preserve(AllMembers = true)]
        public ICommand OnMaxZoomReachedCommand
        {
            get => (ICommand) GetValue(OnMaxZoomReachedCommandProperty);
            set => SetValue(OnMaxZoomReachedCommandProperty, value);
        }

        /// <summary>
        /// Created in PrepareAudioPlayers; each Stop*Player method stops, disposes and nulls its
        /// player, so a second stop does nothing.
        /// </summary>
        private IAudioPlayer _soloTrackPlayer;
        private IAudioPlayer _backingTrackPlayer;
        private IAudioPlayer _metronomePlayer;

        /// <summary>
        /// Playback clock read by the paint callback; null when no session is running.
        /// </summary>
        private ITimer _timer;
        /// <summary>
        /// Derived from the first measure's time signature; it sets the scroll speed, the metronome
        /// and the song length.
        /// </summary>
        private int _beatsPerMeasure;

        /// <summary>
        /// Set only while CustomScaleFactorPropertyChanged runs; volatile because the flag is read
        /// from the touch handler.
        /// </summary>
        private volatile bool _customScaleFactorDirty;
        /// <summary>
        /// Produced when a practice session reaches its end and consumed once by
        /// ExecuteOnCompletedCommand, which nulls it.
        /// </summary>
        private FeedbackProcessingDoneEventArgs _feedbackProcessingDoneEventArgs;

        private IAudioPlayerProvider AudioPlayerProvider => SKResources.AudioPlayerProvider;

        /// <summary>
        /// In listen mode only recorded tracks play. Otherwise the metronome, solo track and
        /// backing track are each created from their own session settings.
        /// </summary>
        private void PrepareAudioPlayers(WelritoSessionInfo sessionInfo)
        {
            if (IsPlayingInListenMode)
            {
                if (sessionInfo.SoloTrackData != null)
                {
                    _soloTrackPlayer = AudioPlayerProvider.CreateMusicPlayer(sessionInfo.PlaybackRate, 1f, sessionInfo.SoloTrackData);
                    
                    // The backing track joins only when a solo track exists and the play type is
                    // not Listen30Full.
                    if (sessionInfo.BackingTrackData != null && sessionInfo.PlayType != Welrito.Common.SharedDomain.PlayType.Listen30Full)
                    {
                        _backingTrackPlayer =  AudioPlayerProvider.CreateMusicPlayer(sessionInfo.PlaybackRate, 1f, sessionInfo.BackingTrackData);
                    }
                }
            }
            else
            {
                // A metronome with zero volume is not created at all.
                if (sessionInfo.MetronomeVolume > 0)
                {
                    _metronomePlayer = AudioPlayerProvider.CreateMetronomePlayer(
                        sessionInfo.Bpm,
                        _beatsPerMeasure,
                        sessionInfo.MetronomeVolume);
                }

                if (sessionInfo.SoloTrackActive)
                {
                    _soloTrackPlayer = AudioPlayerProvider.CreateMusicPlayer(
                        sessionInfo.PlaybackRate,
                        sessionInfo.SoloTrackVolume,
                        sessionInfo.SoloTrackData);
                }

                if (sessionInfo.BackingTrackActive )
                {
                    _backingTrackPlayer = AudioPlayerProvider.CreateMusicPlayer(
                        sessionInfo.PlaybackRate,
                        sessionInfo.BackingTrackVolume,
                        sessionInfo.BackingTrackData);
                }
            }
        }

        /// <summary>
        /// Arms the session in order: optional UI delay, offset reset, timer and players,
        /// song-duration timer, audio start, and finally the playback timer that drives scrolling.
        /// </summary>
        private async Task StartPlayingAsync(WelritoSessionInfo sessionInfo)
        {
            try
            {
                await _startStopSemaphore.WaitAsync();

                // A second start while a session is running is ignored.
                if (_started)
                {
                    return;
                }

                _started = true;

                var delay = (int) UIAnimationDelay;

                if (UIAnimationDelay > 0)
                {
                    await Task.Delay(delay);
                }

                _scrollingCanvasXOffset = 0;
                _previousTimerValue = 0;

                _timer = new DefaultTimer();
                PrepareAudioPlayers(sessionInfo);
                if (IsPlayingInListenMode)
                {
                    // Created unarmed; Change below schedules the single callback. In listen mode,
                    // reaching the end just sets IsPlaying to false.
                    _songDurationTimer = new Timer(_ =>
                    {
                        IsPlaying = false;
                        _songDurationTimer?.Dispose();
                    });
                }
                else
                {
                    // In practice mode, reaching the end stops the audio, scores the session and
                    // stores the result; setting IsPlaying to false then runs the stop sequence,
                    // which hands the result on.
                    _songDurationTimer = new Timer(_ =>
                    {
                        StopAudioPlayers();
                        var liveFeedbackBase = new PianoLiveFeedback();
                        liveFeedbackBase.CalculateScores(sessionInfo);

                        _feedbackProcessingDoneEventArgs = new FeedbackProcessingDoneEventArgs(
                            liveFeedbackBase,
                            sessionInfo.EntryId,
                            sessionInfo.Bpm);

                        IsPlaying = false;
                        _songDurationTimer?.Dispose();
                    });
                }

                await Task.Delay(FeedbackProcessorConstants.StartDelayForAudioStartInMs);
                AudioSyncHelper.StartMultiplePlayers(_soloTrackPlayer, _backingTrackPlayer, _metronomePlayer);

                // Example: 120 bpm, 4 beats per measure and 16 measures give 500 * 4 * 16 = 32000
                // ms.
                var songDurationInMs = (long)((60000.0f / sessionInfo.Bpm) * _beatsPerMeasure * _numberOfMeasures);
                // Infinite period makes the callback fire once.
                _songDurationTimer.Change(songDurationInMs, Timeout.Infinite);

                // The scroll clock starts after the audio players have been started.
                _timer.Start();
            }

            catch (Exception e)
            {
                HandleException(e, "Error while starting playing.", SKResources.Texts.CanvasScoreSheetStartPlayingFailed);
            }
            finally
            {
                // Released on every path, including the early return when already started.
                _startStopSemaphore.Release();
            }
        }

        /// <summary>
        /// Reports completion first, then tears down the song-duration timer, audio and playback
        /// timer, resets the scroll and throws any collected stop failures so HandleException
        /// reports them.
        /// </summary>
        private async Task StopPlayingAsync(WelritoSessionInfo sessionInfo)
        {
            try
            {
                await _startStopSemaphore.WaitAsync();

                // A stop without a running session does nothing, so the command is not fired
                // twice.
                if (!_started)
                {
                    return;
                }

                ExecuteOnCompletedCommand();

                _started = false;
                // Disposing it keeps a pending end-of-song callback from firing in a later
                // session.
                _songDurationTimer?.DisposeAsync();

                StopAudioPlayers();
                await StopScrollingAndScoreTimerAsync();


                _scrollingCanvasXOffset = 0;
                _previousTimerValue = 0;

                if (_stopExceptions.Count > 0)
                {
                    throw new AggregateException(_stopExceptions);
                }
            }

            catch (Exception e)
            {
                HandleException(e, "Error while stopping playing.", SKResources.Texts.CanvasScoreSheetStopPlayingFailed);
            }
            finally
            {
                _stopExceptions.Clear();
                _startStopSemaphore.Release();
            }
        }

        /// <summary>
        /// Passes the stored feedback, which is null when the session stopped early or ran in
        /// listen mode, and always clears it afterwards.
        /// </summary>
        private void ExecuteOnCompletedCommand()
        {
            try
            {
                PianoScoreSheetStoppedCommand?.Execute(new OnScoreSheetStoppedCommandParameter
                {
                    FeedbackProcessingDoneEventArgs = _feedbackProcessingDoneEventArgs,
                    IsListenMode = IsPlayingInListenMode
                });
            }
            catch (Exception e)
            {
                HandleException(e, "Something went wrong executing OnCompletedCommand",
                    SKResources.Texts.CanvasScoreSheetStopPlayingFailed);
            }
            finally
            {
                _feedbackProcessingDoneEventArgs = null;
            }
        }

        /// <summary>
        /// Stops the metronome, solo and backing players in turn; a failure in one does not skip
        /// the others and is added to _stopExceptions. It blocks synchronously because the timer
        /// thread calls it too.
        /// </summary>
        private void StopAudioPlayers()
        {
            _stopAudioPlayersSemaphore.Wait();

            try
            {
                StopMetronomePlayer();
                StopSoloTrackPlayer();
                StopBackingTrackPlayer();
            }
            finally
            {
                _stopAudioPlayersSemaphore.Release();
            }
        }

        private void StopBackingTrackPlayer()
        {
            try
            {
                _backingTrackPlayer?.Stop();
                _backingTrackPlayer?.Dispose();
                _backingTrackPlayer = null;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while stopping backing track player");
                _stopExceptions.Add(e);
            }
        }

        private void StopSoloTrackPlayer()
        {
            try
            {
                _soloTrackPlayer?.Stop();
                _soloTrackPlayer?.Dispose();
                _soloTrackPlayer = null;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while stopping solo track player");
                _stopExceptions.Add(e);
            }
        }

        private void StopMetronomePlayer()
        {
            try
            {
                _metronomePlayer?.Stop();
                _metronomePlayer?.Dispose();
                _metronomePlayer = null;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while stopping metronome player");
                _stopExceptions.Add(e);
            }
        }

        /// <summary>
        /// Stops and disposes the playback timer and nulls it, so painting no longer advances the
        /// scroll.
        /// </summary>
        private async Task StopScrollingAndScoreTimerAsync()
        {
            try
            {
                if (_timer != null)
                {
                    await _timer.StopAsync();
                    await _timer.DisposeAsync();
                    _timer = null;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while stopping score timer & scrolling");
                _stopExceptions.Add(e);
            }
        }

        /// <summary>
        /// Counts beats per measure from the time signature and the session's beat duration.
        /// Traces: 4/4 gives 4; 12/4 with a dotted beat gives 4; 6/8 with a dotted beat gives 2;
        /// 12/8 with a dotted half gives 2; 6/8 with an undotted quarter gives 3; 3/8 with a
        /// quarter gives 3; any other denominator gives 4.
        /// </summary>
        private int CalculateBeatsPerMeasure(BarInfo barInfo)
        {
            //special cases for triplets and similar
            if (barInfo.Denominator == 4)
            {
                if (SessionInfo.BeatDuration.NumberOfDots == 1)
                {
                    // Integer division, so 4/4 with a dotted beat gives 1.
                    return barInfo.Numerator / 3;
                }

                return barInfo.Numerator;
            }

            //special case for half (2)
            if (barInfo.Denominator == 2)
            {
                return barInfo.Numerator;
            }

            if (barInfo.Denominator == 8)
            {
                if (SessionInfo.BeatDuration.NumberOfDots == 1)
                {
                    if (SessionInfo.BeatDuration.Type == "half" && barInfo.Numerator % 6 == 0)
                    {
                        return barInfo.Numerator / 6;
                    }

                    return barInfo.Numerator / 3;
                }

                if (SessionInfo.BeatDuration.Type == "quarter" && barInfo.Numerator % 2 == 0)
                {
                    return barInfo.Numerator / 2;
                }

                return barInfo.Numerator;
            }

            return 4;
        }

        /// <summary>
        /// Maps the score into measures and builds the grand staff: voice 1 goes on the treble
        /// staff and voice 2 on the bass staff, both sharing the key and time signature of the
        /// first measure and the shortest note duration of the whole score.
        /// </summary>
        private void ProvideScore(Score score)
        {
            var measureInfos = ScoreMapper.FromMusicXmlModel(score);

            // Set before the empty check, so an empty score leaves the count at zero while the
            // previous grand staff remains.
            _numberOfMeasures = measureInfos.Count();
            var notes = measureInfos.SelectMany(m => m.Notes).ToList();

            var firstMeasureInfo = measureInfos.FirstOrDefault();
            if (firstMeasureInfo == null) return;
            var keyInfo = firstMeasureInfo.KeyInfo;
            var barInfo = firstMeasureInfo.BarInfo;
            _beatsPerMeasure = CalculateBeatsPerMeasure(barInfo);

            // First throws when the measures hold no notes; the caller reports that through
            // HandleException.
            var shortestDurationNoteInMeasure = notes.OrderBy(n => n.DurationIn64th).First().DurationIn64th;

            var firstStaffLine = new GrandStaffLine(
                this,
                ClefInfo.Treble,
                keyInfo,
                barInfo,
                notes.Where(n => n.Voice == 1).ToList(),
                shortestDurationNoteInMeasure);
            var secondStaffLine = new GrandStaffLine(
                this,
                ClefInfo.Bass,
                keyInfo,
                barInfo,
                notes.Where(n => n.Voice == 2).ToList(),
                shortestDurationNoteInMeasure);

            _grandStaff = new GrandStaff(firstStaffLine, secondStaffLine, notes, barInfo);
        }

        /// <summary>
        /// Stops playback, halts drawing and then disposes the Skia view.
        /// </summary>
        public void Dispose()
        {
            IsPlaying = false;
            Deactivate();
            _skiaSharpView.Dispose();
        }

        /// <summary>
        /// Asks the Skia view to repaint.
        /// </summary>
        public void InvalidateSurface()
        {
            _skiaSharpView.InvalidateSurface();
        }

        /// <summary>
        /// Passes the registration on to the wrapped Skia view.
        /// </summary>
        public void SkiaComponentRegistered()
        {
            _skiaSharpView.SkiaComponentRegistered();
        }
    }
}
