using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Welrito.ScoresParser.Lib;
using Welrito.Mobile.Common;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.CanvasComponents.SkiaScroller;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using Xamarin.Forms;
using Welrito.LiveFeedback.Lib;
using Welrito.Common.SharedDomain;

namespace Welrito.Mobile.CanvasComponents
{
    public partial class CanvasScoreSheet : ContentView, IDisposable, IHasSkia
    {
        public ICommand OnScoreSheetStoppedCommand
        {
            get => (ICommand)GetValue(OnScoreSheetStoppedCommandProperty);
            set => SetValue(OnScoreSheetStoppedCommandProperty, value);
        }

        public ICommand OnMinZoomReachedCommand
        {
            get => (ICommand)GetValue(OnMinZoomReachedCommandProperty);
            set => SetValue(OnMinZoomReachedCommandProperty, value);
        }

        public ICommand OnMaxZoomReachedCommand
        {
            get => (ICommand)GetValue(OnMaxZoomReachedCommandProperty);
            set => SetValue(OnMaxZoomReachedCommandProperty, value);
        }

        private void ClearAnnotations()
		{
			foreach (var entry in _entries)
			{
				entry.ClearAnnotation();
			}
		}

        #region private/protected fields

        private readonly object _lockObject = new object();
        private readonly IList<ITouchAware> _touchAwareUIElements = new List<ITouchAware>();
        private readonly SemaphoreSlim _startStopSemaphore = new SemaphoreSlim(1);
        private readonly SemaphoreSlim _stopAudioPlayersSemaphore = new SemaphoreSlim(1);
        private readonly IList<(CanvasMeasure Measure, DescriptiveCanvasMeasure DescriptiveMeasure)> _canvasMeasureAndDescriptiveMeasuresPair = new List<(CanvasMeasure Measure, DescriptiveCanvasMeasure DescriptiveMeasure)>();
        private readonly IList<CanvasScoreLine> _scoreLines = new List<CanvasScoreLine>();
        private readonly IList<Exception> _exceptions = new List<Exception>();
        private readonly IDictionary<long, FingerInfo> _fingerInfos = new Dictionary<long, FingerInfo>();
        private readonly List<Exception> _collectedExceptions = new List<Exception>();
        private CanvasScoreLine[] _scoreLineSnapshot = new CanvasScoreLine[0];

        #endregion

        #region public fields

        public CanvasEntry[] _entries = new CanvasEntry[0];
        public float _canvasViewPortHeight = -1f;
        public float _canvasViewPortWidth = -1f;

        #endregion

        public CanvasScoreSheet(ISKViewWrapper skViewWrapper, ISKResources skResources)
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Padding = (Thickness)0;
            Margin = (Thickness)0;

            skiaView = skViewWrapper;
            SKResources = skResources;
            skiaView.View.HorizontalOptions = LayoutOptions.FillAndExpand;
            skiaView.View.VerticalOptions = LayoutOptions.FillAndExpand;
            skiaView.EnableTouchEvents = true;
            skiaView.Touch += OnTouch;
            skiaView.PaintSurface += _canvasView_PaintSurface;

            // canvasScroller calls UpdateScrollOffset for every offset it computes, so all scrolling passes
            // through the bounds check.
            canvasScroller = new SkiaScroller.SkiaScroller(UpdateScrollOffset, true);

            Content = skiaView.View;

            // The button takes Height at construction, which may not be laid out yet.
            // OnOrientationChanged sets it again.
            startStopButton = new CanvasStartStopButton(this)
            {
                DrawingSurfaceFormsHeight = (float)Height,
                IsStart = true
            };

            // The button goes in the touch list so OnTouch offers it each touch before the
            // scroller.
            _touchAwareUIElements.Add(startStopButton);

            Initialize();
        }

        public void OnOrientationChanged(object sender, PageOrientationEventArgs pageOrientationEventArgs)
        {
            // The canvas drawing object must be resized. The Measure method in this content view triggers
            // the surface to be drawn. As soon as a page is loaded in portrait mode and changes to landscape
            // the canvas is resized. When the start/stop button is not yet instantiated, this
            // resize will not happen. Once a page has been loaded in landscape mode, this call will
            // never happen and the drawing surface will never be resized!
            if (startStopButton != null)
            {
                startStopButton.DrawingSurfaceFormsHeight = (float)Height;
            }

            // The lines are laid out again for the new width.
            ResetScoreSheet();
        }

        private void Initialize()
		{
			PlayCurrentNotePickerNoteCommand = new Command(Play_OnClick);
		}

        private void OnDeactivate()
        {
            // Clearing StyleCache under the lock stops drawing from reading styles that are
            // dropped or sized for another surface.
            lock (_lockObject)
            {
                StyleCache.ClearCache();
            }
        }

        private void OnTouch(object s, SKTouchEventArgs e)
        {
            SKTouchEventArgs eNew;
            var (_, skTouchEventArgs) = (s, e);
            long? previousPointerId = null;

            switch (skTouchEventArgs.ActionType)
            {
                case SKTouchAction.Entered:
                case SKTouchAction.Pressed:
                    // A new finger resets lastPinchScrollDistance, so the next pinch measures from its own start spread
                    // and not from the previous pinch.
                    lastPinchScrollDistance = 0;

                    _fingerInfos[skTouchEventArgs.Id] = new FingerInfo(skTouchEventArgs.Location);

                    break;

                case SKTouchAction.Moved:
                    if (_fingerInfos.TryGetValue(skTouchEventArgs.Id, out var fingerInfo))
                    {
                        fingerInfo.CurrentLocation = skTouchEventArgs.Location;
                    }

                    break;

                case SKTouchAction.Released:
                case SKTouchAction.Cancelled:
                case SKTouchAction.Exited:
                    lastPinchScrollDistance = 0;
                    _fingerInfos.Remove(skTouchEventArgs.Id);

                    // When one finger remains after a pinch, it is passed on below as a fresh
                    // press so the scroller starts a new drag from its current spot instead of
                    // jumping.
                    if (_fingerInfos.Count == 1)
                    {
                        previousPointerId = _fingerInfos.Single().Key;
                    }

                    break;
            }

            // With two or more fingers down nothing reaches the buttons or the scroller. Only an
            // exact pair drives zoom; three or more fingers are ignored.
            if (_fingerInfos.Count > 1)
            {
                if (_fingerInfos.Count == 2)
                {
                    HandleGestures(_fingerInfos.Values.ToArray());
                    skTouchEventArgs.Handled = true;
                }

                return;
            }

            // On-screen buttons get the touch first and stop it going further. A finger left over
            // from a pinch skips them, so lifting one finger cannot press a button.
            if (!previousPointerId.HasValue)
            {
                // Any stops at the first element that claims the touch, so list order sets
                // priority.
                if (_touchAwareUIElements.Any(ui => HandleTouch(ui, s, skTouchEventArgs)))
                {
                    skTouchEventArgs.Handled = true;

                    return;
                }
            }

            if (previousPointerId.HasValue)
            {
                // The remaining finger continues as a newly pressed pointer
                eNew = new SKTouchEventArgs(
                    previousPointerId.Value,
                    SKTouchAction.Pressed,
                    skTouchEventArgs.MouseButton,
                    skTouchEventArgs.DeviceType,
                    _fingerInfos[previousPointerId.Value].CurrentLocation,
                    true);
            }
            else
            {
                eNew = skTouchEventArgs;
            }

            if (HandleSKTouch(eNew))
            {
                skTouchEventArgs.Handled = true;
            }
        }

        private bool HandleGestures(
            FingerInfo[] fingerInfos)
        {
            // While customScaleFactorDirty is set, pinches never change the zoom.
            if (customScaleFactorDirty)
            {
                return false;
            }

            var fingerInfo0 = fingerInfos[0];
            var fingerInfo1 = fingerInfos[1];

            var startDistance = GetDistance(fingerInfo0.StartLocation, fingerInfo1.StartLocation);
            var currentDistance = GetDistance(fingerInfo0.CurrentLocation, fingerInfo1.CurrentLocation);

            // lastPinchScrollDistance holds the spread change already turned into zoom steps, so only the part past the
            // last step counts. Example: spread grows 100 to 250 with lastPinchScrollDistance at 0; if the threshold
            // scales to 100, one step fires and lastPinchScrollDistance becomes 150, so a further step needs the spread
            // to pass 250 or fall below 50.
            var distanceDelta = currentDistance - startDistance - lastPinchScrollDistance;

            // The threshold runs through ScalingInfo so a zoom step needs about the same physical
            // finger travel on every screen density.
            if (!(MathF.Abs(distanceDelta) > ScalingInfo.ScaleWithoutAdaption(100)))
            {
                return false;
            }

            if (distanceDelta > 0)
            {
                ChangeScaleFactor(0.05f);
            }
            else
            {
                ChangeScaleFactor(-0.05f);
            }

            // valid pinch gesture happened
            lastPinchScrollDistance = currentDistance - startDistance;

            return true;
        }

        private float CustomScaleFactorPlayTypeAware
        {
            get
            {
                var welritoSessionInfo = SessionInfo;

                // A null SessionInfo counts as not RhythmGame, so the unscaled factor is used.
                var playCategory = welritoSessionInfo?.PlayType == PlayType.RhythmGame;

                // The 1.3 factor comes from the fact that we chose a font size that
                // fits the games play category.
                return playCategory
                    ? CustomScaleFactor * 1.3f
                    : CustomScaleFactor;
            }
        }

        private void ChangeScaleFactor(float stepSize)
        {
            var scaleFactor = CustomScaleFactor + stepSize;

            // The limits sit just past 0.9 and 0.3 so that repeated 0.05 float steps still reach
            // those ends despite rounding. A step that would cross a limit leaves the factor
            // unchanged.
            if (scaleFactor > 0.901f)
            {
                // Clearing the fingers ends the pinch, so the limit command runs once per gesture
                // and not on every later move. Further moves from those fingers find no entry
                // until they press again.
                _fingerInfos.Clear();

                OnMaxZoomReachedCommand?.Execute(null);

                return;
            }

            if (scaleFactor < 0.29900002f)
            {
                _fingerInfos.Clear();

                OnMinZoomReachedCommand?.Execute(null);

                return;
            }

            CustomScaleFactor = scaleFactor;
        }

        private static float GetDistance(SKPoint point0, SKPoint point1) => MathF.Sqrt(Square(point0.X - point1.X) + Square(point0.Y - point1.Y));

        private static float Square(float value) => value * value;

        private bool HandleSKTouch(
            SKTouchEventArgs skTouchEventArgs)
        {
            try
            {
                // A touch cancels the pending cancelAnim work. A source that is already disposed is
                // ignored so touch handling still runs.
                if (cancelAnim != null)
                {
                    cancelAnim.Cancel();
                }
            }
            catch (ObjectDisposedException)
            {
            }

            switch (skTouchEventArgs.ActionType)
            {
                case SKTouchAction.Pressed:

                    // Any press stops playback so the user can scroll by hand.
                    IsPlaying = false;

                    break;
            }

            return canvasScroller.HandleSKTouch(skTouchEventArgs);
        }

        private float CheckScrollBounds(float currentScrollOffset)
        {
            // A sheet shorter than the viewport is pinned at offset 0 and cannot scroll.
            if (_canvasViewPortHeight > ScoreSheetHeight)
            {
                scrollOffset = 0.0f;
                return scrollOffset;
            }

            // Offsets grow as the sheet scrolls down: the lower limit is one line above the top,
            // the upper one line past the end.
            var minScrollOffset = GetMinimumScrollOffset();

            if (currentScrollOffset < minScrollOffset)
            {
                currentScrollOffset = minScrollOffset;
            }
            else
            {
                var maxScrollOffset = GetMaximumScrollOffset();

                if (currentScrollOffset >= maxScrollOffset)
                {
                    currentScrollOffset = maxScrollOffset;
                }
            }

            // scrollOffset keeps the last clamped offset for later use.
            scrollOffset = currentScrollOffset;

            return scrollOffset;
        }

        private float UpdateScrollOffset(float currentScrollOffset)
        {
            // Touch scrolling applies only when not playing and the sheet is ready for the current
            // viewport height. Otherwise the offset is reset to 0, clamped, and handed to the
            // scroller as an offset that did not come from a gesture.
            if (!IsPlaying && CheckIfNotInited(_canvasViewPortHeight))
            {
                return CheckScrollBounds(currentScrollOffset);
            }

            return UpdateScrollOffsetAwayFromTouchGestures(0);
        }

        private float UpdateScrollOffsetAwayFromTouchGestures(float currentScrollOffset) => canvasScroller.UpdateCurrentScrollOffsetAwayFromTouchGestures(CheckScrollBounds(currentScrollOffset));
    }
}
