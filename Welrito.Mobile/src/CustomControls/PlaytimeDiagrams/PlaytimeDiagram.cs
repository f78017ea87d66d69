/*
 * Rebuilds a grid of bars from scratch whenever ItemsSource is set to a different value. Build
 * clears the old children and columns, then adds one star-width column per entry, with a bar cell
 * in the top row and a label in the bottom row. Each bar is itself a two-row grid whose star
 * heights split the column between empty space and a coloured box.
 */
using System;
using Welrito.Mobile.Model.UserStats;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.PlaytimeDiagrams
{
    /// <summary>
    /// A bar chart of playtime: one column per entry of ItemsSource, the bar filling the entry's share
    /// of the goal (at most all of it) in the entry's colour, its label below.
    /// </summary>
    public class PlaytimeDiagram : Grid
    {
        /// <summary>
        /// Build runs only from this change callback, so edits made inside the same model object
        /// after it is assigned do not redraw the chart.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(PlaytimeBarModel), typeof(PlaytimeDiagram),
            propertyChanged: (bindable, _, newValue) => ((PlaytimeDiagram)bindable).Build((PlaytimeBarModel)newValue));

        public PlaytimeBarModel ItemsSource
        {
            get => (PlaytimeBarModel)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        private void Build(PlaytimeBarModel model)
        {
            // Clearing comes first, so a null model leaves an empty grid rather than stale bars.
            Children.Clear();
            ColumnDefinitions.Clear();
            if (model == null)
            {
                return;
            }

            // The top row takes the remaining height for the bars, and the bottom row sizes to the
            // labels.
            RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star }, new RowDefinition { Height = GridLength.Auto } };
            for (var column = 0; column < model.Entries.Count; column++)
            {
                var entry = model.Entries[column];
                // Negative values count as zero and the share is capped at 1, so a value over the
                // goal fills the column; a goal of zero or less gives every bar a share of 0.
                var share = model.Goal > 0 ? Math.Min(Math.Max(entry.Value, 0) / model.Goal, 1) : 0;
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var bar = new Grid
                {
                    RowSpacing = 0,
                    RowDefinitions = { new RowDefinition { Height = new GridLength(1 - share, GridUnitType.Star) }, new RowDefinition { Height = new GridLength(share, GridUnitType.Star) } },
                };
                // The box goes in row 1, so with share s it fills s of the height from the bottom,
                // e.g. a share of 1 makes the empty row 0* and the box the full height.
                bar.Children.Add(new BoxView { Color = entry.Color, CornerRadius = 4 }, 0, 1);
                Children.Add(bar, column, 0);
                // The label uses the same column index, so entry n's bar and label line up.
                Children.Add(new Label { Text = entry.Label, HorizontalTextAlignment = TextAlignment.Center }, column, 1);
            }
        }
    }
}
