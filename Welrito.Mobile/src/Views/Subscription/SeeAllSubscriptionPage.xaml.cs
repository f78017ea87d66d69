/*
 * Builds, in code, a radio-style check indicator: a 35 by 35 grid that stacks three centred
 * ellipses and carries a visual state group that switches their opacity between "Checked" and
 * "Unchecked". The setters reach the ellipses by name through a name scope attached to the grid.
 * Brushes are looked up by key in the page's resources, then in the application's.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;

public partial class SeeAllSubscriptionPage : PrismPageBase
{
    /// <summary>
    /// Until a state named "Checked" or "Unchecked" is applied to the returned grid, no setter runs
    /// and all three ellipses keep their default opacity.
    /// </summary>
    private View CreateCheckIndicator()
    {
        var uncheck = new Ellipse
        {
            StyleId = "Uncheck",
            Fill = Brush.White,
            HeightRequest = 24,
            HorizontalOptions = LayoutOptions.Center,
            Stroke = GetBrushResource("Primary20Color"),
            StrokeThickness = 2,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 24,
        };

        var outerCheck = new Ellipse
        {
            StyleId = "OuterCheck",
            Fill = Brush.White,
            HeightRequest = 24,
            HorizontalOptions = LayoutOptions.Center,
            Stroke = GetBrushResource("ColorPurple"),
            StrokeThickness = 2,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 24,
        };

        var check = new Ellipse
        {
            StyleId = "Check",
            Fill = GetBrushResource("ColorPurple"),
            HeightRequest = 14,
            HorizontalOptions = LayoutOptions.Center,
            StrokeThickness = 0,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 14,
        };

        var grid = new Grid
        {
            HeightRequest = 35,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 35,
        };

        // Setters that use TargetName resolve it through the grid's name scope, so each ellipse
        // must be registered under the exact name its setters use.
        var nameScope = new NameScope();
        NameScope.SetNameScope(grid, nameScope);
        ((INameScope)nameScope).RegisterName("Uncheck", uncheck);
        ((INameScope)nameScope).RegisterName("OuterCheck", outerCheck);
        ((INameScope)nameScope).RegisterName("Check", check);

        // "Checked" hides the Primary20Color ring and shows the purple ring with its 14-unit inner
        // dot. "Unchecked" does the reverse.
        var checkedStates = new VisualStateGroup
        {
            Name = "CheckedStates",
            States =
            {
                new VisualState
                {
                    Name = "Checked",
                    Setters =
                    {
                        new Setter { TargetName = "Uncheck", Property = VisualElement.OpacityProperty, Value = 0d },
                        new Setter { TargetName = "Check", Property = VisualElement.OpacityProperty, Value = 1d },
                        new Setter { TargetName = "OuterCheck", Property = VisualElement.OpacityProperty, Value = 1d },
                    }
                },
                new VisualState
                {
                    Name = "Unchecked",
                    Setters =
                    {
                        new Setter { TargetName = "Uncheck", Property = VisualElement.OpacityProperty, Value = 1d },
                        new Setter { TargetName = "OuterCheck", Property = VisualElement.OpacityProperty, Value = 0d },
                        new Setter { TargetName = "Check", Property = VisualElement.OpacityProperty, Value = 0d },
                    }
                }
            }
        };

        VisualStateManager.SetVisualStateGroups(grid, new VisualStateGroupList { checkedStates });

        // The order of children sets drawing order. The dot is added last, so it is drawn on top
        // of the two 24-unit rings in the same cell.
        grid.Children.Add(uncheck);
        grid.Children.Add(outerCheck);
        grid.Children.Add(check);

        return grid;
    }

    /// <summary>
    /// Returns null if the key is in neither dictionary, if Application.Current is null, or if the
    /// value found is not a Brush.
    /// </summary>
    private Brush GetBrushResource(string key)
    {
        object value = null;
        if (!Resources.TryGetValue(key, out value))
            Application.Current?.Resources.TryGetValue(key, out value);
        return value as Brush;
    }
}
