/*
 * Code-behind for an onboarding page that loads its XAML and can build a list-item template
 * pairing a check icon with bound feature text. The icon's font, glyph, size and color are looked
 * up by key, first in the page's resources and then in the application's.
 */
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Onboarding;

public partial class OptInFreeTrialNewSubscriptionPage : PrismPageBase
{
    public OptInFreeTrialNewSubscriptionPage()
    {
        InitializeComponent();
    }

    private DataTemplate CreateFeatureItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var itemLayout = new StackLayout
            {
                Padding = new Thickness(0, 7),
                Orientation = StackOrientation.Horizontal,
                Spacing = 12
            };
            CompressedLayout.SetIsHeadless(itemLayout, true);

            var checkIcon = new Image
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20,
                Source = new FontImageSource
                {
                    FontFamily = (string)FindResource("FontAwesomeSolid"),
                    Glyph = (string)FindResource("fa-check"),
                    Size = (double)FindResource("FontSizeNormal"),
                    Color = (Color)FindResource("ColorPurple")
                }
            };
            itemLayout.Children.Add(checkIcon);

            var featureLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path "." binds the label to the item itself, so each item should be the feature
            // text.
            featureLabel.SetBinding(Label.TextProperty, ".");
            itemLayout.Children.Add(featureLabel);

            return itemLayout;
        });
    }

    /// <summary>
    /// If there is no current application this yields null, and a key absent from both dictionaries
    /// makes the indexer throw.
    /// </summary>
    private object FindResource(string key) =>
        Resources.TryGetValue(key, out var value) ? value : Application.Current?.Resources[key];
}
