/*
 * A horizontal stack with no spacing that draws a segmented progress bar. Number rebuilds the
 * segments: a curved left end, a curved right end, and plain gradient views between them, each
 * joined by a thin grey separator. CurrentIndex gives segments 0 through CurrentIndex the active
 * colour and the rest the inactive colour. Changing either colour, CurrentIndex or Number runs
 * SetActiveColor again. Skia registration is remembered, so segments built after
 * SkiaComponentRegistered are registered as they are created.
 */
using System.Collections.Generic;
using System.Linq;
using Welrito.Mobile.CustomControls.CustomContentView;
using Welrito.Mobile.CustomControls.CustomContentView.Enums;
using Welrito.Mobile.Common;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Welrito.Mobile.CustomControls
{
    public class ProgressStepper : StackLayout, IHasSkia
    {
        /// <summary>
        /// Set by SkiaComponentRegistered. NumberPropertyChanged reads it so that segments built
        /// later are registered right away.
        /// </summary>
        private bool _skiaComponentRegistered;

        public static readonly BindableProperty InactiveHexColorProperty =
            BindableProperty.Create(
                "InactiveHexColor",
                typeof(Color),
                typeof(ProgressStepper),
                Color.FromHex("#ededed"),
                BindingMode.OneWay,
                propertyChanged: InactiveHexColorPropertyChanged);

        /// <summary>
        /// Recolours using the current index, so the new inactive colour appears at once.
        /// </summary>
        private static void InactiveHexColorPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var progressStepper = (ProgressStepper)bindable;
            progressStepper.SetActiveColor(progressStepper.CurrentIndex);
        }

        public Color InactiveHexColor
        {
            get => (Color)GetValue(InactiveHexColorProperty);
            set => SetValue(InactiveHexColorProperty, value);
        }

        public static readonly BindableProperty ActiveHexColorProperty =
            BindableProperty.Create(
                "ActiveHexColor",
                typeof(Color),
                typeof(ProgressStepper),
                Color.FromHex("#611dea"),
                BindingMode.OneWay,
                propertyChanged: ActiveHexColorPropertyChanged);

        /// <summary>
        /// Recolours using the current index, so the new active colour appears at once.
        /// </summary>
        private static void ActiveHexColorPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var progressStepper = (ProgressStepper)bindable;
            progressStepper.SetActiveColor(progressStepper.CurrentIndex);
        }

        public Color ActiveHexColor
        {
            get => (Color)GetValue(ActiveHexColorProperty);
            set => SetValue(ActiveHexColorProperty, value);
        }

        /// <summary>
        /// Segment count. Each change clears all children and builds them again.
        /// </summary>
        public static readonly BindableProperty NumberProperty =
            BindableProperty.Create(
                "Number",
                typeof(int),
                typeof(ProgressStepper),
                null,
                BindingMode.OneWay,
                propertyChanged: NumberPropertyChanged);

        /// <summary>
        /// Children are replaced by the segments; a negative Number adds nothing. Number 3 gives five
        /// children: left curve, separator, middle, separator, right curve.
        /// </summary>
        private static void NumberPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var progressStepper = (ProgressStepper)bindable;
            var number = (int)newvalue;

            if (number < 0)
            {
                return;
            }

            progressStepper.Children.Clear();

            for (var i = 0; i < number; i++)
            {
                GradientContentView gradientContentView;

                // The first segment is always the left curve and starts in the active colour. With
                // Number 1 it is the only child; with Number 2 the children are left curve,
                // separator, right curve.
                if (i == 0)
                {
                    gradientContentView = new GradientCurveContentView
                    {
                        CurvePosition = CurvePosition.Left,
                        StartColor = progressStepper.ActiveHexColor,
                        EndColor = progressStepper.ActiveHexColor,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Angle= 150,
                    };

                    progressStepper.Children.Add(gradientContentView);
                }else if (i == number - 1)
                {
                    // The last segment gets a separator before it, like the middle ones, so no
                    // separator ever comes before the first segment.
                    gradientContentView = new GradientCurveContentView
                    {
                        CurvePosition = CurvePosition.Right,
                        StartColor = progressStepper.InactiveHexColor,
                        EndColor = progressStepper.InactiveHexColor,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Angle = 150,
                    };

                    progressStepper.Children.Add(CreateSeperator());
                    progressStepper.Children.Add(gradientContentView);
                }
                else
                {
                    gradientContentView = new GradientContentView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        StartColor = progressStepper.InactiveHexColor,
                        EndColor = progressStepper.InactiveHexColor
                    };

                    progressStepper.Children.Add(CreateSeperator());
                    progressStepper.Children.Add(gradientContentView);
                }

                // Without this step, segments built after registration would never be registered,
                // because SkiaComponentRegistered only reaches the children that existed when it
                // ran.
                if (progressStepper._skiaComponentRegistered)
                {
                    gradientContentView.SkiaComponentRegistered();
                }
            }

            // Applies the current index to the new segments. For example, Number 4 with
            // CurrentIndex 1 colours the first two segments active.
            progressStepper.SetActiveColor(progressStepper.CurrentIndex);
        }

        /// <summary>
        /// A 1-unit-wide grey box. It is not a GradientContentView, so it is never coloured and is
        /// not counted as a segment.
        /// </summary>
        private static BoxView CreateSeperator()
        {
            return new BoxView
            {
                WidthRequest = 1,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#b7b7b7")
            };
        }

        public int Number
        {
            get => (int)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }

        /// <summary>
        /// Index of the last active segment.
        /// </summary>
        public static readonly BindableProperty CurrentIndexProperty =
            BindableProperty.Create(
                "CurrentIndex",
                typeof(int),
                typeof(ProgressStepper),
                null,
                BindingMode.OneWay,
                propertyChanged: CurrentIndexPropertyChanged);

        private static void CurrentIndexPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var progressStepper = (ProgressStepper)bindable;
            var value = (int)newvalue;
            progressStepper.SetActiveColor(value);
        }

        public int CurrentIndex
        {
            get => (int)GetValue(CurrentIndexProperty);
            set => SetValue(CurrentIndexProperty, value);
        }

        private void SetActiveColor(int activeIndex)
        {
            // An index outside 0..Number-1 leaves the colours as they are. After a rebuild, that
            // means the left curve stays active and all other segments stay inactive.
            if (activeIndex >= 0 && activeIndex < Number)
            {
                // Separators are left out, so the index counts segments only. With Number 3 and
                // activeIndex 1, the left curve and the middle segment become active and the right
                // curve stays inactive.
                var gradientContentViews = GetGradientContentViews();

                gradientContentViews.ForEach(gcv =>
                {
                    gcv.StartColor = InactiveHexColor;
                    gcv.EndColor = InactiveHexColor;
                });

                // All segments are reset to inactive first, so the first activeIndex + 1 segments
                // in child order end up active and the rest stay inactive.
                gradientContentViews.Take(activeIndex + 1).ForEach(gcv =>
                {
                    gcv.StartColor = ActiveHexColor;
                    gcv.EndColor = ActiveHexColor;
                });
            }
        }

        /// <summary>
        /// Horizontal with zero spacing, so segments and separators touch and form one continuous
        /// bar.
        /// </summary>
        public ProgressStepper()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;
        }

        /// <summary>
        /// Forwards the redraw request to each gradient segment. Separators are skipped.
        /// </summary>
        public void InvalidateSurface()
        {
            foreach (var content in GetGradientContentViews())
            {
                content.InvalidateSurface();
            }
        }

        /// <summary>
        /// Registers the segments that already exist, then sets the flag so segments built later by
        /// NumberPropertyChanged are registered too.
        /// </summary>
        public void SkiaComponentRegistered()
        {
            foreach (var content in GetGradientContentViews())
            {
                content.SkiaComponentRegistered();
            }

            _skiaComponentRegistered = true;
        }

        /// <summary>
        /// Keeps child order, which is the left-to-right order of the segments.
        /// </summary>
        private List<GradientContentView> GetGradientContentViews()
        {
            return Children.OfType<GradientContentView>().ToList();
        }
    }
}
