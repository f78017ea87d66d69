/*
 * Builds the row template for the free-trial description list, where each item becomes a
 * horizontal row holding a themed check glyph and a label showing the item. Styling values come
 * from GetStaticResource, which checks the page's resources before the application's.
 */
using Xamarin.Forms;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Welrito.Mobile.ViewModels.Onboarding;
using Syncfusion.XForms.Buttons;
using Welrito.LiveFeedback.Lib;

namespace Welrito.Mobile.Views.Onboarding
{
    public partial class OptInFreeTrialSubscriptionPage : PrismPageBase
    {
        // Each description row: a check icon followed by the description text.
        private DataTemplate CreateDescriptionItemTemplate()
        {
            // The factory runs once per row, so every row gets its own icon and label views.
            return new DataTemplate(() =>
            {
                // Resources are looked up for every row; a missing size or colour key yields null,
                // and the unboxing cast then throws.
                var checkIcon = new FontImageSource
                {
                    FontFamily = (string)GetStaticResource("FontAwesomeSolid"),
                    Glyph = (string)GetStaticResource("fa-check"),
                    Size = (double)GetStaticResource("FontSizeNormal"),
                    Color = (Color)GetStaticResource("ColorPurple")
                };

                var icon = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    Source = checkIcon
                };

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Binding to "." displays the bound item itself as the row text.
                label.SetBinding(Label.TextProperty, ".");

                var layout = new StackLayout
                {
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 12
                };
                // A headless layout gets no native view of its own, which flattens each row's view
                // tree.
                CompressedLayout.SetIsHeadless(layout, true);
                layout.Children.Add(icon);
                layout.Children.Add(label);

                return layout;
            });
        }

        private object GetStaticResource(string key)
        {
            // Page resources take precedence over application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
