/*
 * Turns Skia touch events into a scroll offset along one axis and plays a fling animation after
 * release. A press cancels any running fling, records the start point and clears the samples. Each
 * move adds the finger delta to the offset, negated in reverse mode, and routes it through the
 * delegate. Each move also records a distance sample in a five-entry buffer. On release a final
 * sample is taken, and if the recent samples are quick and long enough, a BackgroundAnimationF
 * runs from the current offset to a computed target. One shared CancellationTokenSource lets new
 * touches and external offset changes stop that animation.
 */
using System;
using System.Linq;
using System.Threading;
using Welrito.Mobile.Common;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace Welrito.Mobile.CanvasComponents.SkiaScroller;

public class SkiaScroller
{
    /// <summary>
    /// Receives the proposed offset and returns the offset to keep, which becomes the current
    /// offset.
    /// </summary>
    public delegate float UpdateScrollOffsetDelegate(float v);

    #region Public

    /// <param name="horizontalMode">Scrolls with horizontal drags (X) instead of vertical ones.</param>
    public SkiaScroller(UpdateScrollOffsetDelegate updateScrollOffsetDelegated, bool reverseMode = false, bool horizontalMode = false)
    {
        _updateScrollOffsetDelegate = updateScrollOffsetDelegated;
        _reverseMode = reverseMode;
        _horizontalMode = horizontalMode;
    }

    /// <summary>
    /// Cancels any fling and adopts the given offset without passing it through the delegate.
    /// </summary>
    public float UpdateCurrentScrollOffsetAwayFromTouchGestures(float newCurrentScrollOffset)
    {
        _cancellationTokenSource?.Cancel();
        _currentScrollOffset = newCurrentScrollOffset;

        return newCurrentScrollOffset;
    }

    public void StopScrollAnimation()
    {
        _cancellationTokenSource?.Cancel();
    }

    /// <summary>
    /// Returns true for press, move and end-type actions, and false for any other action.
    /// </summary>
    public bool HandleSKTouch(SKTouchEventArgs e)
    {
        switch (e.ActionType)
        {
            case SKTouchAction.Pressed:
                HandleTouchDown(e.Location);
                return true;
            case SKTouchAction.Moved:
                HandleTouchMove(e.Location);
                return true;
            case SKTouchAction.Released or SKTouchAction.Cancelled or SKTouchAction.Exited:
                HandleTouchUp(e.Location);
                return true;
        }

        return false;
    }

    #endregion

    #region Private

    private const float PI_HALF = (float) (Math.PI / 2);
    private readonly UpdateScrollOffsetDelegate _updateScrollOffsetDelegate;
    /// <summary>
    /// Holds only the five latest samples, so the fling speed reflects the end of the drag.
    /// </summary>
    private readonly CircularBuffer<ScrollVelocityEntry> _scrollVelocityEntries = new(5);
    private readonly bool _reverseMode;
    private readonly bool _horizontalMode;
    /// <summary>
    /// Empty marks that no press has been seen; moves and samples are ignored until one arrives.
    /// </summary>
    private SKPoint _lastLocation = SKPoint.Empty;
    private ScrollDirection? _currentScrollDirection;
    private float _currentScrollOffset;

    private CancellationTokenSource _cancellationTokenSource;
    
    private float Along(SKPoint point) => _horizontalMode ? point.X : point.Y;

    private static float Easing(float x) => MathF.Sin(x * PI_HALF);

    private void HandleTouchUp(SKPoint point)
    {
        UpdateScrollVelocity(point);

        CalculateAnimatedScroll();
    }

    /// <summary>
    /// Same curve as Easing; it is handed to the animation as its easing function.
    /// </summary>
    private static float HalfSine(float x) => MathF.Sin(x * MathF.PI * 0.5f);

    private void HandleTouchDown(SKPoint point)
    {
        CancelAnimation();

        _lastLocation = point;
        _scrollVelocityEntries.Clear();
    }

    private void CancelAnimation()
    {
        // A null source makes the condition false, so nothing is cancelled.
        if (!_cancellationTokenSource?.IsCancellationRequested ?? false)
        {
            _cancellationTokenSource?.Cancel();
        }
    }

    private void HandleTouchMove(SKPoint point)
    {
        // Stays Down when the finger did not move along the axis.
        var scrollDirection = ScrollDirection.Down;

        if (_lastLocation == SKPoint.Empty)
        {
            return;
        }

        if (Along(point) > Along(_lastLocation))
        {
            scrollDirection = _reverseMode ? ScrollDirection.Down : ScrollDirection.Up;
        }
        else if (Along(point) < Along(_lastLocation))
        {
            scrollDirection = _reverseMode ? ScrollDirection.Up : ScrollDirection.Down;
        }

        // A reversal clears the samples so the fling measures only the current direction.
        if (_currentScrollDirection.HasValue && _currentScrollDirection.GetValueOrDefault() != scrollDirection)
        {
            _scrollVelocityEntries.Clear();
        }

        UpdateScrollVelocity(point);
        _lastLocation = point;
        _currentScrollDirection = scrollDirection;
    }

    private void CalculateAnimatedScroll()
    {
        // At least two samples are needed to get a time span.
        if (_scrollVelocityEntries.Items.Count <= 1)
        {
            return;
        }
        
        var fromEntry = _scrollVelocityEntries.Items.OrderBy(e => e.ScrolledTime).ToList()[0];
        var toEntry = _scrollVelocityEntries.Items.OrderBy(e => e.ScrolledTime).ToList()[^1];

        var fromTime = fromEntry.ScrolledTime;
        var timeDiff = (toEntry.ScrolledTime - fromTime);
        var distance = _scrollVelocityEntries.Items.Sum(e => e.Distance);

        // The samples must span 5 to 100 ms, so slow drags and near-instant taps do not fling.
        if (timeDiff.TotalMilliseconds is > 100 or < 5)
        {
            return;
        }

        if (distance < 5)
        {
            return;
        }

        // Example: five samples over 40 ms with distances summing to 60 give 8 ms per entry. The
        // average distance is 12, so the speed is 1.5, well under the cap of 1000.
        var avgTimeBetweenEntries =
            (float) (timeDiff.TotalMilliseconds / _scrollVelocityEntries.Items.Count);
        
        var averagedSpeed = _scrollVelocityEntries.Items.Average(e => e.Distance);
        var averagedSpeedBounded =
            MathF.Min(1000, averagedSpeed / avgTimeBetweenEntries); // property emulate speed of scrolling;

        // Any span of 25 ms or more hits the cap of 250, so the example above gives a totalScroll
        // of 1.5 × 250 = 375.
        var scrollDistance = MathF.Min(250, (float) (timeDiff.TotalMilliseconds * 10));

        var totalScroll = averagedSpeedBounded * scrollDistance;

        if (_currentScrollDirection == null)
        {
            return;
        }

        float newOffset = 0;

        var scrollDirection = _currentScrollDirection.GetValueOrDefault();

        switch (scrollDirection)
        {
            case ScrollDirection.Unknown:
                return;
            case ScrollDirection.Down:
                newOffset = _currentScrollOffset - totalScroll;
                break;
            case ScrollDirection.Up:
                newOffset = _currentScrollOffset + totalScroll;
                break;
        }

        // Here time = 46.875 × Easing(1/46.875), whatever totalScroll is. The last animation
        // argument therefore always works out to about 1178. totalScroll is positive because the
        // distance check passed.
        var maxEntries = 46.875f;
        var oneEntry = totalScroll / maxEntries;
        
        var time = totalScroll * Easing(0.021333333f) / oneEntry;
        
        // Cancels the previous animation before replacing the source, so only one animation drives
        // the offset.
        _cancellationTokenSource?.Cancel();

        _cancellationTokenSource = new CancellationTokenSource();
        // The animation is not awaited; touch handling returns while it runs.
        new BackgroundAnimationF(
                    UpdateScrollOffset, 
                    _currentScrollOffset, 
                    newOffset,
                    HalfSine,
                    16,
                    (int) MathF.Round(750f * time)
                    )
                    .AnimateAsync(_cancellationTokenSource.Token);
    }

    /// <summary>
    /// Measures the move against the last location and then applies it to the offset. On release,
    /// the last location is not advanced afterwards.
    /// </summary>
    private void UpdateScrollVelocity(SKPoint currentPoint)
    {
        if (_lastLocation == SKPoint.Empty)
        {
            return;
        }

        var velocityEntry = new ScrollVelocityEntry
        {
            ScrolledTime = DateTime.Now,
            Distance = MathF.Abs(Along(currentPoint) - Along(_lastLocation))
        };

        _scrollVelocityEntries.Write(velocityEntry);
        UpdateScrollOffset(currentPoint);
    }

    private void UpdateScrollOffset(SKPoint currentPoint)
    {
        if (_reverseMode)
        {
            // In reverse mode the delta is subtracted, so the offset moves opposite to the finger.
            _currentScrollOffset -= Along(currentPoint) - Along(_lastLocation);
        }
        else
        {
            _currentScrollOffset += Along(currentPoint) - Along(_lastLocation);
        }

        _currentScrollOffset = _updateScrollOffsetDelegate(_currentScrollOffset);
    }

    /// <summary>
    /// Animation callback: each animated value is passed through the delegate.
    /// </summary>
    private void UpdateScrollOffset(float offset)
    {
        _currentScrollOffset = _updateScrollOffsetDelegate(offset);
    }

    #endregion
}
