/*
 * Builds in code the row template for the instrument list: a tappable framed row that shows the
 * item's name and an icon on the right. A tap sends the row's own item to the tap command on the
 * element named CurrentInstrumentSelectionPage. Two data triggers pick a solid or a light icon
 * font from the item's RightSideIcon value. Resources are looked up on the page first, then on the
 * application.
 */
using Welrito.Mobile.Effects;
using Xamarin.Forms;

namespace Welrito.Mobile.Views
{
	public partial class InstrumentSelectionPage
	{

        /// <summary>
        /// Each call builds a new, separate control tree, so rows never share controls or bindings.
        /// </summary>
        private object LoadInstrumentDataTemplate()
        {
            var contentView = new ContentView();

            var frame = new Frame
            {
                Padding = new Thickness(10d, 20d),
                HasShadow = false,
                Margin = new Thickness(20d, 0d, 20d, 20d),
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = (Color)GetTemplateResource("ColorWhisper")
            };

            var tapGestureRecognizer = new CustomGestureRecognizer();
            // The "." path passes the whole row item, not one property, as the command parameter.
            tapGestureRecognizer.SetBinding(CustomGestureRecognizer.CommandParameterProperty, new Binding("."));
            // The command comes from the named page element's TypedBindingContext rather than from
            // the row's item; OneTime means a command swapped in later is not picked up.
            tapGestureRecognizer.SetBinding(
                CustomGestureRecognizer.CommandProperty,
                new Binding("TypedBindingContext.OnInstrumentTappedCommand", BindingMode.OneTime, source: FindByName("CurrentInstrumentSelectionPage")));
            frame.GestureRecognizers.Add(tapGestureRecognizer);

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding("Name", BindingMode.OneTime));
            stackLayout.Children.Add(label);

            var image = new Image
            {
                HeightRequest = 25d,
                WidthRequest = 25d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            // The trigger fires when RightSideIcon equals the "fa-check-circle" resource value and
            // sets a solid-font icon; if neither trigger matches, Source stays unset and no icon
            // shows.
            var checkedTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("RightSideIcon"),
                Value = GetTemplateResource("fa-check-circle")
            };
            var checkedIcon = new FontImageSource
            {
                FontFamily = (string)GetTemplateResource("FontAwesomeSolid"),
                Size = (double)GetTemplateResource("FontSizeMedium"),
                Color = (Color)GetTemplateResource("ColorMartinique")
            };
            // The glyph binds to the same value the trigger tests, so the glyph drawn is the one
            // that matched.
            checkedIcon.SetBinding(FontImageSource.GlyphProperty, new Binding("RightSideIcon"));
            checkedTrigger.Setters.Add(new Setter
            {
                Property = Image.SourceProperty,
                Value = checkedIcon
            });
            image.Triggers.Add(checkedTrigger);

            var uncheckedTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("RightSideIcon"),
                Value = GetTemplateResource("fa-circle")
            };
            var uncheckedIcon = new FontImageSource
            {
                FontFamily = (string)GetTemplateResource("FontAwesomeLight"),
                Size = (double)GetTemplateResource("FontSizeMedium"),
                Color = (Color)GetTemplateResource("ColorMartinique")
            };
            uncheckedIcon.SetBinding(FontImageSource.GlyphProperty, new Binding("RightSideIcon"));
            uncheckedTrigger.Setters.Add(new Setter
            {
                Property = Image.SourceProperty,
                Value = uncheckedIcon
            });
            image.Triggers.Add(uncheckedTrigger);

            stackLayout.Children.Add(image);
            frame.Content = stackLayout;
            contentView.Content = frame;
            return contentView;
        }

        private object GetTemplateResource(string key)
        {
            // Page resources take precedence; on a miss the application indexer is used, which
            // throws if the key is absent there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

    }
}
