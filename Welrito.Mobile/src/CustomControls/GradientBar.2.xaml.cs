/*
 * Builds a horizontal bar chart as a Grid. Each GradientBarEntry becomes a row with a styled label
 * in an auto-width column and a GradientBar in a star-width column. A legend of icons with
 * vertical guide lines is overlaid across the bar column. Changing ItemsSource or
 * LegendItemsSource clears the grid and rebuilds the rows, then the legend, then the bars, and
 * nothing is drawn unless both collections are non-empty. The legend places each marker at its
 * fraction of the bar column's width once it is sized, matching how each bar fills its fraction of
 * the same column. Skia invalidation and registration calls are forwarded to every bar kept in
 * _gradientBars.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Common;

namespace Welrito.Mobile.CustomControls
{
    public class GradientBarChart : Grid, IHasSkia
    {
        #region BindableProperties
        /// <summary>
        /// Assigning either source rebuilds the whole chart through Draw. Editing items inside the
        /// same collection does not, because the callback only runs when the property value itself
        /// changes.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(ICollection<GradientBarEntry>),
            typeof(GradientBarChart),
            null,
            BindingMode.OneWay,
            propertyChanged: Draw);

        public static readonly BindableProperty LegendItemsSourceProperty = BindableProperty.Create(
            nameof(LegendItemsSource),
            typeof(ICollection<GradientBarLegendEntry>),
            typeof(GradientBarChart),
            null,
            BindingMode.OneWay,
            propertyChanged: Draw);
        #endregion

        public ICollection<GradientBarEntry> ItemsSource
        {
            get => (ICollection<GradientBarEntry>) GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public ICollection<GradientBarLegendEntry> LegendItemsSource
        {
            get => (ICollection<GradientBarLegendEntry>) GetValue(LegendItemsSourceProperty);
            set => SetValue(LegendItemsSourceProperty, value);
        }

        /// <summary>
        /// Bars created by DrawItems, kept so InvalidateSurface and SkiaComponentRegistered can
        /// reach them after they have been added to the grid.
        /// </summary>
        readonly IList<GradientBar> _gradientBars = new List<GradientBar>();
        /// <summary>
        /// Records that SkiaComponentRegistered has run, so bars built by a later rebuild are
        /// registered at once instead of waiting for another call.
        /// </summary>
        bool _skiaComponentRegistered;

        /// <summary>
        /// Children are cleared first so a rebuild does not stack new views over the old ones. Rows
        /// must exist before the legend spans them through RowDefinitions.Count. Row setup runs
        /// even when IsInitialized is false, so the grid still reserves 20 units per item when the
        /// drawing steps bail out.
        /// </summary>
        private static void Draw(BindableObject bindable, object oldvalue, object newvalue)
        {
            var self = (GradientBarChart)bindable;

            self.Children.Clear();

            self.SetColumnAndRowDefinition();

            self.DrawLegend();

            self.DrawItems();
        }

        private void DrawLegend()
        {
            if (!IsInitialized())
                return;
            var gradientBarLegendLayout = new GradientBarLegendLayout(LegendItemsSource);
            // Spans column 1 only, from row 0 down through every row, so the legend is exactly as
            // wide as the bar column and its guide lines run past every bar.
            Children.Add(gradientBarLegendLayout, 1, 2, 0, RowDefinitions.Count);
        }

        /// <summary>
        /// True only when both collections are non-null and non-empty; a null Count makes the
        /// lifted comparison false.
        /// </summary>
        bool IsInitialized()
        {
            return LegendItemsSource?.Count > 0 &&
                   ItemsSource?.Count > 0;
        }

        void DrawItems()
        {
            if (!IsInitialized())
                return;
            // Holds the row index for the next entry. After the IsInitialized guard a legend is
            // always present, so bars start at row 1 and row 0 stays free for the legend icons.
            int columnDefinition = LegendItemsSource?.Count > 0 ? 1 : 0;
            foreach (var gradientBarEntry in ItemsSource)
            {
                var label = new Label
                {
                    Text = gradientBarEntry.Label,
                    Style = gradientBarEntry.Style,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var gradientBar = new GradientBar
                {
                    StartColor = gradientBarEntry.StartColor,
                    EndColor = gradientBarEntry.EndColor,
                    Percentage = gradientBarEntry.Percentage,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 10
                };

                // SkiaComponentRegistered only walks the bars that exist when it is called, so a
                // bar created afterwards would otherwise never receive it.
                if (_skiaComponentRegistered)
                {
                    gradientBar.SkiaComponentRegistered();
                }

                _gradientBars.Add(gradientBar);

                Children.Add(label, 0, columnDefinition);
                Children.Add(gradientBar, 1, columnDefinition);

                columnDefinition++;
            }
        }

        void SetColumnAndRowDefinition()
        {
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star }
            };

            var rowDefinitions = new RowDefinitionCollection();
            // One 20-unit row per entry plus one for the legend: 3 entries with a legend give 4
            // rows, 80 units tall. A null ItemsSource leaves max null, so i < max is false and no
            // rows are added.
            var max = ItemsSource?.Count;
            if (LegendItemsSource?.Count > 0) max = max + 1;
            for (int i = 0; i < max; i++)
            {
                rowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(20, GridUnitType.Absolute)
                });
            }

            RowDefinitions = rowDefinitions;

            ColumnSpacing = 20;
        }

        public void InvalidateSurface()
        {
            foreach (var gradientBar in _gradientBars)
            {
                gradientBar.InvalidateSurface();
            }
        }

        public void SkiaComponentRegistered()
        {
            foreach (var gradientBar in _gradientBars)
            {
                gradientBar.SkiaComponentRegistered();
            }

            _skiaComponentRegistered = true;
        }
    }

    public class GradientBarEntry
    {
        /// <summary>
        /// Label for this GradientBar
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// 0 to 1
        /// </summary>
        public float Percentage { get; set; }

        public Xamarin.Forms.Color StartColor { get; set; }
        public Xamarin.Forms.Color EndColor { get; set; }
        public Style Style { get; set; }
    }

    public class GradientBarLegendEntry
    {
        /// <summary>
        /// 0 to 1
        /// </summary>
        public double Percentage { get; set; }

        public ImageSource IconSource { get; set; }
    }

    /// <summary>
    /// Overlays one icon and one thin grey vertical line per legend entry, each centred on the
    /// point width × Percentage of this layout.
    /// </summary>
    public class GradientBarLegendLayout : AbsoluteLayout
    {
        private readonly ICollection<GradientBarLegendEntry> _legendEntries;
        private readonly ICollection<(View icon, double percentage)> _icons;
        private readonly ICollection<(View line, double percentage)> _lines;
        const double IconSize = 20;

        /// <summary>
        /// Children are created here but only positioned in OnSizeAllocated, once the width is
        /// known. legendEntries must be non-null because Draw enumerates it; the chart only builds
        /// this layout when the legend is non-empty.
        /// </summary>
        public GradientBarLegendLayout(ICollection<GradientBarLegendEntry> legendEntries)
        {
            _legendEntries = legendEntries;
            _icons = new List<(View icon, double percentage)>();
            _lines = new List<(View line, double percentage)>();

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            Draw();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // A zero width would put every child at minus half its own width, so positioning waits
            // for a real size and runs again on each resize.
            if (width > 0)
            {
                ResetIconsLayoutBounds(width);
                ResetLinesLayoutBounds(width, height);
            }
        }

        void ResetIconsLayoutBounds(double width)
        {
            foreach (var (icon, percentage) in _icons)
            {
                var x = GetHorizontalPosition(width, percentage, icon.Width);
                // Icons sit at the top edge, and the height of -1 is the AbsoluteLayout auto-size
                // value.
                AbsoluteLayout.SetLayoutBounds(icon,
                    new Rectangle(
                        x, 
                        0, 
                        icon.Width, 
                        -1));

                AbsoluteLayout.SetLayoutFlags(icon, AbsoluteLayoutFlags.None);
            }
        }

        void ResetLinesLayoutBounds(double width, double height)
        {
            foreach (var (line, percentage) in _lines)
            {
                var x = GetHorizontalPosition(width, percentage, line.Width);
                // Lines start 10 units down, at the vertical centre of the 20-unit icon, and are
                // as tall as the whole layout, so each one runs from behind its icon down past the
                // rows below.
                AbsoluteLayout.SetLayoutBounds(line,
                    new Rectangle(
                        x, 
                        10, 
                        line.Width, 
                        height));

                AbsoluteLayout.SetLayoutFlags(line, AbsoluteLayoutFlags.None);
            }
        }

        /// <summary>
        /// Centres the element on its fraction of the width: width 200, percentage 0.25 and a
        /// 20-wide icon give 50 - 10 = 40.
        /// </summary>
        static double GetHorizontalPosition(double width, double percentage, double widthOfElement)
        {
            var x = (width * percentage) - (widthOfElement / 2);
            return x;
        }

        void Draw()
        {
            foreach (var gradientBarLegendEntry in _legendEntries)
            {
                var icon = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    Source = gradientBarLegendEntry.IconSource,
                    HeightRequest = IconSize,
                    WidthRequest = IconSize,
                    BackgroundColor = Color.White
                    
                };

                var line = new BoxView
                {
                    BackgroundColor = Color.FromHex("c6c6c6"),
                    WidthRequest = 1
                };

                // The line is added before the icon, so the icon with its white background is
                // drawn on top and hides the line's upper end.
                AddLine(line, gradientBarLegendEntry.Percentage);
                AddIcon(icon, gradientBarLegendEntry.Percentage);
            }
        }

        void AddIcon(View view, double percentage)
        {
            AddChild(view, percentage, _icons);
        }

        void AddLine(View view, double percentage)
        {
            AddChild(view, percentage, _lines);
        }

        /// <summary>
        /// Besides adding the view, records it with its percentage so OnSizeAllocated can
        /// reposition it after every resize.
        /// </summary>
        void AddChild(View view, double percentage, ICollection<(View, double)> collection)
        {
            Children.Add(view);
            collection.Add((view, percentage));
        }
    }
}
