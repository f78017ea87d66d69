// Stand-in for Plugin.MediaManager.Forms' VideoView (not served): a view that hands its Source to
// CrossMediaManager.Current, which starts playing it. Nothing is drawn, and with no decoder the
// video's length stays unknown (Duration zero).
using System;
using Xamarin.Forms;

namespace MediaManager.Forms
{
    public class VideoView : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(object), typeof(VideoView),
                propertyChanged: (b, o, n) => CrossMediaManager.Player.Play(n?.ToString()));

        public static readonly BindableProperty ShowControlsProperty =
            BindableProperty.Create(nameof(ShowControls), typeof(bool), typeof(VideoView), true);

        public static readonly BindableProperty VideoAspectProperty =
            BindableProperty.Create(nameof(VideoAspect), typeof(Video.VideoAspectMode), typeof(VideoView), Video.VideoAspectMode.AspectFit);

        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(TimeSpan), typeof(VideoView), TimeSpan.Zero);

        public object Source
        {
            get => GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool ShowControls
        {
            get => (bool)GetValue(ShowControlsProperty);
            set => SetValue(ShowControlsProperty, value);
        }

        public Video.VideoAspectMode VideoAspect
        {
            get => (Video.VideoAspectMode)GetValue(VideoAspectProperty);
            set => SetValue(VideoAspectProperty, value);
        }

        public TimeSpan Duration
        {
            get => (TimeSpan)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }
    }
}

namespace MediaManager.Video
{
    public enum VideoAspectMode
    {
        /// <summary>
        /// Only AspectFit is defined here; MediaManager's VideoAspectMode also has AspectFill.
        /// </summary>
        AspectFit,
    }
}
