/*
 * Builds, in code, the item template for the page's list of benefit rows, where each row is a
 * check icon followed by a label showing the item. The icon's font, glyph, size and color come
 * from FindResource, which looks in the page's resources first and then in the application's.
 */
namespace Welrito.Mobile.Views.Onboarding;

using CommunityToolkit.Maui.Core.Primitives;
using global::Welrito.Mobile.Abstractions;
using global::Welrito.Mobile.Resources;
using global::Welrito.Mobile.Resources.Styles;
using global::Welrito.Mobile.Services;
using global::Welrito.Mobile.ViewModels.Onboarding;
using global::Welrito.Mobile.Views.Base;
using Microsoft.Maui;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using static Microsoft.Maui.ApplicationModel.Permissions;

/// <summary>
/// <see cref="OptInFreeTrialNewSubscriptionPage"/>.
/// </summary>
public partial class OptInFreeTrialNewSubscriptionPage : PrismPageBase
{
    /// <summary>
    /// Creates the template for a single benefit row: a check icon followed by the bound text.
    /// </summary>
    private DataTemplate CreateCheckedItemTemplate()
    {
        // The factory delegate runs for each row the list creates, so every row gets its own
        // layout, icon and label instead of sharing instances.
        return new DataTemplate(() =>
        {
            var layout = new StackLayout
            {
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                Spacing = 12d,
            };
            // Marking the stack headless lets MAUI leave it out of the native view tree, since it
            // only arranges its two children and draws nothing itself.
            CompressedLayout.SetIsHeadless(layout, true);

            var icon = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                Source = new FontImageSource
                {
                    FontFamily = (string)FindResource("FontAwesomeSolid"),
                    Glyph = (string)FindResource("fa-check"),
                    Size = (double)FindResource("FontSizeNormal"),
                    Color = (Color)FindResource("ColorPurple"),
                },
            };
            layout.Children.Add(icon);

            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            // The "." path binds to the whole item, so each item in the list becomes the label's
            // text.
            label.SetBinding(Label.TextProperty, new Binding("."));
            layout.Children.Add(label);

            return layout;
        });
    }

    /// <summary>
    /// Looks up a resource on the page first, then in the application resources.
    /// </summary>
    private object FindResource(string key)
    {
        // A key defined on the page overrides the same key in application resources.
        if (Resources != null && Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        // Reached only when neither dictionary has the key.
        return null;
    }
}
