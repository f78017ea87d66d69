/*
 * Builds two Xamarin.Forms control templates in code. The first stacks the page content under an
 * error view, a dimming overlay and a centered spinner, with the overlay and spinner shown by the
 * bound IsBusy flag. The second puts a fixed-height header, a thin separator and the content into
 * a grid, inside a ContentView whose own template is fetched under the key
 * ViewWithErrorAndActivityHandling. Resource lookups try this dictionary first, then the
 * application's resources.
 */
using Welrito.Mobile.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Theming.v1
{
    public partial class Style : ResourceDictionary
    {
        private ControlTemplate CreateErrorAndActivityTemplate()
        {
            // ControlTemplate takes a factory delegate and runs it for each control it is applied
            // to, so every control gets its own view tree.
            return new ControlTemplate(CreateErrorAndActivityLayout);
        }

        private ControlTemplate CreateHeaderContentTemplate()
        {
            return new ControlTemplate(CreateHeaderContentLayout);
        }

        /// <summary>
        /// Returns the local entry when present, otherwise the application's entry. It returns null
        /// when neither has the key or there is no current application. The Color casts below need
        /// each key to resolve.
        /// </summary>
        private object FindResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;
            if (Application.Current != null)
                Application.Current.Resources.TryGetValue(key, out value);
            return value;
        }

        private View CreateErrorAndActivityLayout()
        {
            var layout = new AbsoluteLayout();
            // Passes the templated control's BindingContext down, so the IsBusy bindings below
            // resolve against it.
            layout.SetBinding(BindableObject.BindingContextProperty, new TemplateBinding("BindingContext"));

            var presenter = new ContentPresenter();
            AbsoluteLayout.SetLayoutFlags(presenter, AbsoluteLayoutFlags.All);
            // With AbsoluteLayoutFlags.All, bounds of (0, 0, 1, 1) mean full width and height.
            AbsoluteLayout.SetLayoutBounds(presenter, new Rectangle(0, 0, 1, 1));
            layout.Children.Add(presenter);

            // Children added later draw on top. The order is content, then error view, then
            // overlay, then spinner.
            var errorView = new ErrorView();
            AbsoluteLayout.SetLayoutBounds(errorView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(errorView, AbsoluteLayoutFlags.All);
            errorView.SetBinding(BindableObject.BindingContextProperty, new TemplateBinding("BindingContext"));
            layout.Children.Add(errorView);

            // At 0.8 opacity the black box dims the content and error view while busy.
            var overlay = new BoxView
            {
                BackgroundColor = Color.Black,
                Opacity = 0.8
            };
            AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);
            overlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            layout.Children.Add(overlay);

            var indicator = new ActivityIndicator();
            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
            // Centered at (0.5, 0.5) at its natural size. Only the position is proportional.
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            layout.Children.Add(indicator);

            return layout;
        }

        private View CreateHeaderContentLayout()
        {
            var container = new ContentView
            {
                ControlTemplate = (ControlTemplate)FindResource("ViewWithErrorAndActivityHandling")
            };
            // Forwards the outer BindingContext so the inner error and activity template sees it.
            container.SetBinding(BindableObject.BindingContextProperty, new TemplateBinding("BindingContext"));

            var grid = new Grid { RowSpacing = 0 };
            // The header row is 50 units and the separator row is 0.5. The star row takes the
            // rest, so an 800-unit page leaves 749.5 for content.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new ContentView
            {
                BackgroundColor = (Color)FindResource("SecondaryDark"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Shows whatever the templated control exposes as Header.
            header.SetBinding(ContentView.ContentProperty, new TemplateBinding("Header"));
            Grid.SetRow(header, 0);
            grid.Children.Add(header);

            var separator = new BoxView
            {
                BackgroundColor = (Color)FindResource("LightGray")
            };
            Grid.SetRow(separator, 1);
            grid.Children.Add(separator);

            var content = new ContentView
            {
                BackgroundColor = (Color)FindResource("MainDark"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(content, 2);
            // Shows the templated control's Content inside the dark content area.
            content.SetBinding(ContentView.ContentProperty, new TemplateBinding("Content"));
            grid.Children.Add(content);

            container.Content = grid;
            return container;
        }
    }
}
