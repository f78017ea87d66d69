/*
 * Horizontal row of dot indicators for a carousel. Setting Number rebuilds the row as that many
 * 10x10 rounded Frames. Setting CurrentIndex recolors them so the dot at that index uses
 * ActiveHexColor and the others use InactiveHexColor. Changing either color reapplies the coloring
 * at the current index, and changing IndicatorBorderColor updates the border of each Frame child.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Welrito.Mobile.CustomControls
{
    public class CarouselIndicator : StackLayout
    {
        public CarouselIndicator()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 10;
            HorizontalOptions = LayoutOptions.CenterAndExpand;
        }

        /// <summary>
        /// Used for every dot except the active one; newly created dots start with this color.
        /// </summary>
        public static readonly BindableProperty InactiveHexColorProperty = BindableProperty.Create(
            nameof(InactiveHexColor), typeof(Color), typeof(CarouselIndicator),
            Color.FromHex("#ffffff"), propertyChanged: InactiveHexColorPropertyChanged);

        public Color InactiveHexColor
        {
            get => (Color)GetValue(InactiveHexColorProperty);
            set => SetValue(InactiveHexColorProperty, value);
        }

        private static void InactiveHexColorPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var currentObj = (CarouselIndicator)bindable;

            // The current index is reapplied so the new color shows at once rather than on the
            // next index change.
            currentObj.SetActiveColor(currentObj.CurrentIndex);
        }

        public static readonly BindableProperty ActiveHexColorProperty = BindableProperty.Create(
            nameof(ActiveHexColor), typeof(Color), typeof(CarouselIndicator),
            Color.FromHex("#21242d"), propertyChanged: ActiveHexColorPropertyChanged);

        public Color ActiveHexColor
        {
            get => (Color)GetValue(ActiveHexColorProperty);
            set => SetValue(ActiveHexColorProperty, value);
        }

        private static void ActiveHexColorPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var currentObj = (CarouselIndicator)bindable;

            currentObj.SetActiveColor(currentObj.CurrentIndex);
        }


        public static readonly BindableProperty IndicatorBorderColorProperty = BindableProperty.Create(
            nameof(IndicatorBorderColor), typeof(Color), typeof(CarouselIndicator),
            Color.Transparent, propertyChanged: IndicatorBorderColorPropertyChanged);

        public Color IndicatorBorderColor
        {
            get => (Color)GetValue(IndicatorBorderColorProperty);
            set => SetValue(IndicatorBorderColorProperty, value);
        }

        private static void IndicatorBorderColorPropertyChanged(BindableObject bindable, object oldvalue,
            object newvalue)
        {
            var currentObj = (CarouselIndicator)bindable;
            currentObj.SetIndicatorBorderColor();
        }

        /// <summary>
        /// Each change clears and recreates all dots, so their colors come from the current
        /// property values rather than from earlier dots.
        /// </summary>
        public static readonly BindableProperty NumberProperty = BindableProperty.Create(
            nameof(Number), typeof(int), typeof(CarouselIndicator), null,
            propertyChanged: NumberPropertyChanged);

        private static void NumberPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var currentObj = (CarouselIndicator)bindable;
            var number = (int) newvalue;

            // Clearing first means a lower Number removes dots instead of leaving extra ones; a
            // Number of 0 leaves the row empty.
            currentObj.Children.Clear();

            for (int i = 0; i < number; i++)
            {
                // A CornerRadius of 5 on a 10x10 frame makes each dot a circle.
                var indicator = new Frame
                {
                    CornerRadius = 5,
                    HeightRequest = 10,
                    WidthRequest = 10,
                    Padding = 0,
                    HasShadow = false,
                    BackgroundColor = currentObj.InactiveHexColor,
                    BorderColor = currentObj.IndicatorBorderColor,
                    HorizontalOptions = LayoutOptions.Center
                };

                currentObj.Children.Add(indicator);
            }

            // New dots are created inactive, so the active color is reapplied for the current
            // index after rebuilding.
            currentObj.SetActiveColor(currentObj.CurrentIndex);
        }

        public int Number
        {
            get => (int)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }

        public static readonly BindableProperty CurrentIndexProperty = BindableProperty.Create(
            nameof(CurrentIndex), typeof(int), typeof(CarouselIndicator), null,
            propertyChanged: CurrentIndexPropertyChanged);

        //respond to the index changed event of cv
        private static void CurrentIndexPropertyChanged(
            BindableObject bindable, object oldvalue, object newvalue)
        {
            var currentObj = (CarouselIndicator)bindable;
            var index = (int) newvalue;

            currentObj.SetActiveColor(index);
        }

        public int CurrentIndex
        {
            get => (int)GetValue(CurrentIndexProperty);
            set => SetValue(CurrentIndexProperty, value);
        }

        /// <summary>
        /// Out-of-range indices are ignored and leave the previous coloring in place. With 3 dots,
        /// an index of 3 or -1 changes nothing, while an index of 1 paints all three inactive and
        /// then the middle one active.
        /// </summary>
        private void SetActiveColor(int activeIndex)
        {
            if (activeIndex >= 0 && Children.Count > 0 && activeIndex < Children.Count)
            {
                Children.ForEach(c => c.BackgroundColor = InactiveHexColor);

                Children.ElementAt(activeIndex).BackgroundColor = ActiveHexColor;
            }
        }

        private void SetIndicatorBorderColor()
        {
            Children.ForEach(c =>
            {
                // Only Frame children have a border, so any other child is skipped.
                if (!(c is Frame f))
                {
                    return;
                }

                f.BorderColor = IndicatorBorderColor;
            });
        }
    }
}
