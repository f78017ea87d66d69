// Stand-in for Xamarin.CommunityToolkit.UI.Views.Expander (not served): a header that, when tapped,
// shows or hides the content below it and then raises Tapped. There is no screen here, so the
// animation settings are kept but nothing is animated.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// The header and content are plain children of a StackLayout here, and there is no Direction,
    /// ContentTemplate, Command or CommandParameter, all of which the toolkit's Expander has.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null,
                propertyChanged: (b, o, n) => ((Expander)b).OnHeaderChanged((View)o, (View)n));

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), null,
                propertyChanged: (b, o, n) => ((Expander)b).OnContentChanged((View)o, (View)n));

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((Expander)b).UpdateContentVisibility());

        private readonly TapGestureRecognizer _headerTap = new TapGestureRecognizer();

        public Expander()
        {
            Spacing = 0;
            _headerTap.Tapped += OnHeaderTapped;
        }

        public event EventHandler Tapped;

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>Milliseconds an expand or collapse takes.</summary>
        public uint AnimationLength { get; set; } = 250;

        public Easing ExpandAnimationEasing { get; set; }

        public Easing CollapseAnimationEasing { get; set; }

        private void OnHeaderChanged(View oldHeader, View newHeader)
        {
            if (oldHeader != null)
            {
                oldHeader.GestureRecognizers.Remove(_headerTap);
                Children.Remove(oldHeader);
            }

            if (newHeader != null)
            {
                newHeader.GestureRecognizers.Add(_headerTap);
                Children.Insert(0, newHeader);
            }
        }

        private void OnContentChanged(View oldContent, View newContent)
        {
            if (oldContent != null)
            {
                Children.Remove(oldContent);
            }

            if (newContent != null)
            {
                Children.Add(newContent);
                UpdateContentVisibility();
            }
        }

        private void UpdateContentVisibility()
        {
            if (Content != null)
            {
                Content.IsVisible = IsExpanded;
            }
        }

        /// <summary>
        /// A tap only toggles and raises Tapped; the toolkit's Expander also executes Command with
        /// CommandParameter.
        /// </summary>
        private void OnHeaderTapped(object sender, EventArgs e)
        {
            IsExpanded = !IsExpanded;
            Tapped?.Invoke(this, EventArgs.Empty);
        }
    }
}
