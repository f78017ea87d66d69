/*
 * Builds the row template for the subscription description list, where each item becomes a
 * horizontal row of a purple check glyph beside a label showing the item, with styling values
 * looked up first in the page and then in the application resources.
 */
using Welrito.Mobile.Theming;
using System.Collections.Generic;
using Prism.Ioc;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    public partial class TeacherAssistSubscriptionPage : PrismPageBase
    {
        #region Templates

        private DataTemplate CreateDescriptionItemTemplate()
        {
            // The factory runs for each displayed item, so every row gets its own layout, icon and
            // label.
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 12d
                };

                // These casts are direct, so a resource of another type throws when a row is
                // built.
                var checkIcon = new FontImageSource
                {
                    FontFamily = (string)GetStaticResource("FontAwesomeSolid"),
                    Glyph = (string)GetStaticResource("fa-check"),
                    Size = (double)GetStaticResource("FontSizeNormal"),
                    Color = (Color)GetStaticResource("ColorPurple")
                };

                var image = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    Source = checkIcon
                };
                container.Children.Add(image);

                var label = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The "." path binds the label to the list item itself.
                label.SetBinding(Label.TextProperty, new Binding("."));
                container.Children.Add(label);

                return container;
            });
        }

        private object GetStaticResource(string key)
        {
            // Page resources win; a null application lookup throws KeyNotFoundException naming the
            // key.
            if (Resources == null || !Resources.TryGetValue(key, out var value))
            {
                value = Application.Current.Resources.GetResource<object>(key) ?? throw new KeyNotFoundException(key);
            }
            // A per-platform value (fonts) gives the running platform's one.
            return value is OnPlatform<string> onPlatform ? (string)onPlatform : value;
        }

        #endregion
    }
}
