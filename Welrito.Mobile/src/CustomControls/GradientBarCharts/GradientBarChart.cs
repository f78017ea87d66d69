/*
 * Shows a two-column grid with one row per ItemsSource entry: a styled label on the left and a
 * 10-unit-high GradientBar on the right that fills the remaining width. Each ItemsSource change
 * runs Draw, which clears the children, rebuilds the column and row definitions, then adds the
 * label and bar pairs. Created bars are kept in a list so that InvalidateSurface and
 * SkiaComponentRegistered can be passed on to them.
 */
using System.Collections.Generic;
using Welrito.Mobile.Common;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.GradientBarCharts
{
    public class GradientBarChart : Grid, IHasSkia
    {
        private readonly IList<GradientBar> _gradientBars = new List<GradientBar>();
        /// <summary>
        /// Set by SkiaComponentRegistered and read by DrawItems, so bars built by a later redraw
        /// are registered as soon as they are created instead of waiting for another call.
        /// </summary>
        private bool _skiaComponentRegistered;

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(ICollection<GradientBarEntry>),
            typeof(GradientBarChart),
            default(ICollection<GradientBarEntry>),
            BindingMode.OneWay,
            propertyChanged: Draw);

        public ICollection<GradientBarEntry> ItemsSource
        {
            get => (ICollection<GradientBarEntry>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Static because BindableProperty callbacks receive the owning control as bindable, and
        /// the cast recovers this chart instance.
        /// </summary>
        private static void Draw(BindableObject bindable, object oldvalue, object newvalue)
        {
            var gradientBarChart = (GradientBarChart)bindable;
            gradientBarChart.Children.Clear();
            gradientBarChart.SetColumnAndRowDefinition();
            gradientBarChart.DrawItems();
        }

        private bool IsInitialized()
        {
            // A null ItemsSource makes the lifted comparison false, so a null collection and an
            // empty one both count as not initialized and draw nothing.
            return ItemsSource?.Count > 0;
        }

        private void DrawItems()
        {
            if (!IsInitialized()) return;

            var row = 0;

            foreach (var entry in ItemsSource)
            {
                var label = new Label
                {
                    Text = entry.Label,
                    Style = entry.Style,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var gradientBar = new GradientBar
                {
                    StartColor = entry.StartColor,
                    EndColor = entry.EndColor,
                    Percentage = entry.Percentage,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 10
                };

                if (_skiaComponentRegistered)
                {
                    gradientBar.SkiaComponentRegistered();
                }

                _gradientBars.Add(gradientBar);

                // The row index follows the entry's position, so the third entry puts its label in
                // column 0, row 2 and its bar in column 1, row 2.
                Children.Add(label, 0, row);
                Children.Add(gradientBar, 1, row);

                row++;
            }
        }

        private void SetColumnAndRowDefinition()
        {
            var columnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = GridLength.Star
                }
            };

            ColumnDefinitions = columnDefinitions;

            var rowDefinitions = new RowDefinitionCollection();
            // A null ItemsSource makes this condition false at once, which leaves zero rows while
            // the two columns are still set.
            for (var i = 0; i < ItemsSource?.Count; i++)
                rowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });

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
}
