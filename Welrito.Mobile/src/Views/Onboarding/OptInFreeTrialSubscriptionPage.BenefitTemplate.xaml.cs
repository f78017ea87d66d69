/*
 * Builds the item template for the free-trial page's benefit list. Each item becomes a horizontal
 * row with a check icon followed by a label bound to the item itself. The icon's font, glyph, size
 * and colour are read from the application resource dictionary.
 */
using Welrito.Mobile.Theming;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    public partial class OptInFreeTrialSubscriptionPage : PrismPageBase
    {
        private static DataTemplate CreateBenefitItemTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every row gets
            // its own Image and Label and reads the resources at that moment.
            return new DataTemplate(() =>
            {
                var resources = Application.Current.Resources;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The "." path binds to the row's whole binding context, meaning the list item
                // itself rather than one of its properties.
                label.SetBinding(Label.TextProperty, ".");

                var stackLayout = new StackLayout
                {
                    Padding = new Thickness(0, 7),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 12,
                    Children =
                    {
                        new Image
                        {
                            HeightRequest = 20,
                            VerticalOptions = LayoutOptions.Center,
                            WidthRequest = 20,
                            Source = new FontImageSource
                            {
                                FontFamily = resources.GetResource<string>("FontAwesomeSolid"),
                                Glyph = resources.GetResource<string>("fa-check"),
                                Size = resources.GetResource<double>("FontSizeNormal"),
                                Color = resources.GetResource<Color>("ColorPurple")
                            }
                        },
                        label
                    }
                };
                // Marking the row headless lets Xamarin.Forms skip creating a native view for the
                // StackLayout. This suits the row because it sets no background or gestures of its
                // own.
                CompressedLayout.SetIsHeadless(stackLayout, true);

                return stackLayout;
            });
        }
    }
}
