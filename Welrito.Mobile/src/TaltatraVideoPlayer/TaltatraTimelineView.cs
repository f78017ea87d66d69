/*
 * Draws a row of progress bars, one per video in VideosSource, and fills the bar of the current
 * video as playback advances. Each grid column takes a star width equal to its video's share of
 * the total duration. Each bar is an inner Frame clipped inside a container Frame and slid left by
 * TranslationX: minus the container width shows it empty and 0 shows it full. Position changes
 * move only the current bar. Size changes re-round the corners, set later bars empty and earlier
 * bars full, and then place the current bar. A change of index holds back position updates until
 * the reported position falls below one second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Prism.Navigation;
using Xamarin.Forms;

namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public class TaltatraTimelineView : Grid, IDestructible
    {
        /// <summary>
        /// Last size that triggered a redraw, so that sub-pixel layout passes can be skipped.
        /// </summary>
        private double _previousWidth;
        private double _previousHeight;
        /// <summary>
        /// Set when the index moves from a valid index to a different one; cleared by the first
        /// position under one second.
        /// </summary>
        private bool _isChangingVideo;

        public Color BarBackgroundColor { get; set; }
        public Color BarColor { get; set; }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each new source rebuilds every column, container and bar from scratch.
        /// </summary>
        public static readonly BindableProperty VideosSourceProperty =
            BindableProperty.Create(nameof(VideosSource), typeof(IEnumerable<VideoInfo>),
                typeof(TaltatraTimelineView),
            null,
            propertyChanged: OnVideosSourceChanged);

        private static void OnVideosSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            TaltatraTimelineView view = bindable as TaltatraTimelineView;
            if (view == null) return;

            try
            {
                // Batching groups the clear and the re-adds into one layout update; the finally
                // block commits even after an early return or an exception.
                view.BatchBegin();

                view.ColumnDefinitions.Clear();
                view.Children.Clear();
                // Reset before the null and empty checks so that no stale bars from the previous
                // source survive.
                view._bars = new List<Frame>();

                IEnumerable<VideoInfo> value = newvalue as IEnumerable<VideoInfo>;
                if (value == null)
                {
                    // A null source leaves _bars empty, so the position and size handlers find no bars.
                    return;
                }

                List<VideoInfo> videos = value.ToList();

                if (videos.Count == 0) return;

                // Videos without a Duration count as 0 ms here. For example, 30 s and 90 s give
                // 120000 ms in total, and so column widths of 0.25* and 0.75*.
                double totalDuration = videos.Sum(x => x.Duration?.TotalMilliseconds ?? 0);

                List<Frame> bars = new List<Frame>();
                for (int i = 0; i < videos.Count; i++)
                {
                    VideoInfo video = videos[i];

                    Frame bar = new Frame()
                    {
                        BackgroundColor = view.BarColor,
                        HorizontalOptions = LayoutOptions.Fill,
                        Padding = new Thickness(0),
                        IsClippedToBounds = true,
                        HasShadow = false,
                    };

                    Frame container = new Frame()
                    {
                        BackgroundColor = view.BarBackgroundColor,
                        Padding = new Thickness(0),
                        IsClippedToBounds = true,
                        HasShadow = false,
                        Content = bar,
                    };

                    double videoDuration = video.Duration?.TotalMilliseconds ?? 0;
                    // Default of 1* is kept when the total or this video's duration is 0, so the
                    // column still shows.
                    ColumnDefinition column = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };
                    if (totalDuration > 0 && videoDuration > 0)
                    {
                        column.Width = new GridLength(videoDuration / totalDuration, GridUnitType.Star);
                    }
                    else
                    {
                        Logger.Warn(
                            $"Either total duration is 0 or current duration is 0. Total Duration is {totalDuration}. Current duration is {videoDuration}");
                    }

                    view.ColumnDefinitions.Add(column);
                    // The container goes in column i, so Children[i] is the container for
                    // _bars[i]; the other handlers index both lists this way.
                    view.Children.Add(container, i, 0);

                    bars.Add(bar);
                }

                view._bars = bars;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                view.BatchCommit();
            }
        }

        public IEnumerable<VideoInfo> VideosSource
        {
            get => (IEnumerable<VideoInfo>)GetValue(VideosSourceProperty);
            set => SetValue(VideosSourceProperty, value);
        }

        public static readonly BindableProperty CurrentVideoPositionProperty =
            BindableProperty.Create(nameof(CurrentVideoPosition),
                typeof(TimeSpan?),
                typeof(TaltatraTimelineView),
            default(TimeSpan?),
            propertyChanged: OnCurrentVideoPositionChanged);

        private static void OnCurrentVideoPositionChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            TaltatraTimelineView view = bindable as TaltatraTimelineView;
            // Returns when either the old or the new value is null, so the first position after a
            // null is not drawn; it also returns when the index is outside the bars.
            if (view == null || oldvalue is not TimeSpan oldSpan || newvalue is not TimeSpan newSpan || oldSpan == newSpan || view.CurrentVideoIndex < 0 ||
                view.CurrentVideoIndex >= view._bars.Count) return;

            if (view._isChangingVideo)
            {
                // While the index is changing, positions of one second or more are ignored; the
                // first position under one second clears the flag and is drawn.
                if (newSpan >= TimeSpan.FromSeconds(1))
                    return;

                if (newSpan < TimeSpan.FromSeconds(1))
                    view._isChangingVideo = false;
            }

            Frame current = view._bars[view.CurrentVideoIndex];
            double currentBarWidth = view.Children[view.CurrentVideoIndex].Width;
            // Width 200 at 40 % gives -200 + 80 = -120, so 80 px of the bar shows. The result is
            // capped at 0 so the bar never slides past full.
            double currentTranslation = (-(currentBarWidth) + (currentBarWidth * view.GetCurrentPercentage()));
            if (currentTranslation > 0) currentTranslation = 0;
            current.TranslationX = currentTranslation;
        }

        public TimeSpan? CurrentVideoPosition
        {
            get => (TimeSpan?)GetValue(CurrentVideoPositionProperty);
            set => SetValue(CurrentVideoPositionProperty, value);
        }

        public static readonly BindableProperty CurrentVideoDurationProperty =
            BindableProperty.Create(nameof(CurrentVideoDuration),
                typeof(TimeSpan?),
                typeof(TaltatraTimelineView),
            default(TimeSpan?));

        public TimeSpan? CurrentVideoDuration
        {
            get => (TimeSpan?)GetValue(CurrentVideoDurationProperty);
            set => SetValue(CurrentVideoDurationProperty, value);
        }

        public static readonly BindableProperty CurrentVideoIndexProperty =
            BindableProperty.Create(nameof(CurrentVideoIndex),
                typeof(int),
                typeof(TaltatraTimelineView),
                -1,
                propertyChanged: OnCurrentVideoIndexChanged);

        private static void OnCurrentVideoIndexChanged(BindableObject bindable,
            object oldvalue,
            object newvalue)
        {
            TaltatraTimelineView view = bindable as TaltatraTimelineView;
            // The flag is not set on the first assignment from the default -1, nor when the index
            // stays the same.
            if (view == null || newvalue is not int newIndex || oldvalue is not int oldIndex || oldIndex == newIndex || oldIndex < 0) return;

            view._isChangingVideo = true;
        }

        public int CurrentVideoIndex
        {
            get => (int)GetValue(CurrentVideoIndexProperty);
            set => SetValue(CurrentVideoIndexProperty, value);
        }

        /// <summary>
        /// Kept in the same order as the grid children, one bar per container.
        /// </summary>
        private IReadOnlyList<Frame> _bars = new List<Frame>();

        public TaltatraTimelineView()
        {
            // Gap between the bars.
            ColumnSpacing = 8;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Redraw runs when width or height changes by at least 1. A change in just
            // one dimension also redraws.
            if (width < 1 || height < 1 || (Math.Abs(width - _previousWidth) < 1 && Math.Abs(height - _previousHeight) < 1)) return;

            _previousHeight = height;
            _previousWidth = width;

            // Half the height gives each container and bar pill-shaped ends.
            double currentCornerRadius = height / 2;
            foreach (Frame item in Children.Where(x => x is Frame).Cast<Frame>())
            {
                item.CornerRadius = (float)currentCornerRadius;
            }

            foreach (Frame item in _bars)
            {
                item.CornerRadius = (float)currentCornerRadius;
            }

            // With an index of -1 every bar is emptied, and the second loop in ResetOthersBar does
            // not run.
            if (VideosSource != null) ResetOthersBar(CurrentVideoIndex);

            if (CurrentVideoIndex < 0 || CurrentVideoIndex >= _bars.Count) return;
            Frame current = _bars[CurrentVideoIndex];
            double currentPercentage = GetCurrentPercentage();
            double currentBarWidth = Children[CurrentVideoIndex].Width;
            // Unlike the position handler, this value is not capped at 0.
            current.TranslationX = (-(currentBarWidth) + (currentBarWidth * currentPercentage));
        }

        /// <summary>
        /// Bars after the current index are set empty and bars before it are set full; the current
        /// bar is left for the caller. The loop bound comes from VideosSource, which is expected to
        /// have as many items as _bars.
        /// </summary>
        private void ResetOthersBar(int currentVideoIndex)
        {
            List<VideoInfo> videos = VideosSource.ToList();
            for (int i = currentVideoIndex + 1; i < videos.Count; i++)
            {
                _bars[i].TranslationX = -(Children[i].Width);
            }

            if (currentVideoIndex <= 0) return;
            for (int i = currentVideoIndex - 1; i >= 0; i--)
            {
                _bars[i].TranslationX = 0;
            }
        }

        /// <summary>
        /// Fraction of the current video played, clamped to 0..1. A null position gives 0 and a
        /// null duration gives 1; 30 s of 60 s gives 0.5.
        /// </summary>
        private double GetCurrentPercentage()
        {
            if (CurrentVideoPosition == null) return 0;
            if (CurrentVideoDuration == null) return 1;

            return Math.Max(Math.Min(CurrentVideoPosition.Value.TotalMilliseconds / CurrentVideoDuration.Value.TotalMilliseconds, 1), 0);
        }

        public void Destroy()
        {
            // Drops the bar references when the view is destroyed through Prism's IDestructible.
            _bars = null;
        }
    }
}
