/*
 * Builds a fixed-height row that holds a text label and an icon label, both exposed read-only so
 * callers fill in their content after construction.
 */
using Welrito.Mobile.Common.Helpers;
using Welrito.Mobile.CustomControls.IconFontControls.Controls;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.CustomContentView
{
    internal class DefaultView : Grid
    {
        public DefaultView()
        {
            DefaultTextLabel = new Label
            {
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, true),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Start, true),
                HorizontalTextAlignment = TextAlignment.Center
            };
            DefaultIconIdentifierLabel = new IconFontLabel
            {
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, true),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Start, true)
            };
            // The icon gets a fixed 40-unit column and the star column takes the rest; on a
            // 360-wide row, the 20-unit padding on each side leaves 360 - 40 - 40 = 280 for the
            // star column.
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition {Width = new GridLength(40)},
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
            };
            HeightRequest = DeviceInfo.IsPhone
                ? 45
                : 90;
            VerticalOptions = new LayoutOptions(LayoutAlignment.Start, true);
            Padding = new Thickness(20, 0, 20, 0);
                // Spanning both columns centres the text across the full width instead of only the
                // star column; because it is added after the icon, it sits above the icon in the
                // shared cell.
                Grid.SetColumnSpan(DefaultTextLabel, 2);
            Children.Add(DefaultIconIdentifierLabel);
            Children.Add(DefaultTextLabel);
        }

        public Label DefaultTextLabel { get; }
        public IconFontLabel DefaultIconIdentifierLabel { get; }
    }
}
