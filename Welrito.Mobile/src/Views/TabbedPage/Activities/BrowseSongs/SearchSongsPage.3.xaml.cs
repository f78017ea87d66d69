/*
 * Builds, in code, the row shown for each song in the grouped search results. Each row has a
 * rounded cover image on the left and, to its right, the song name, the composer and a horizontal
 * row of difficulty items. Every binding is one-time against the row's song object, and a tap
 * passes that song to the page view model's OpenSongDetailCommand. Fonts, sizes, colors and the
 * cover converter come from GetResource, which checks the page's resources before the
 * application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

using Welrito.Mobile.CustomControls;
using Welrito.Mobile.Effects;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.Views.Base;


namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    public partial class SearchSongsPage : PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// Returns object so the method can serve as a DataTemplate factory, and each call builds a
        /// new, unshared row.
        /// </summary>
        private object CreateSongGroupItemView()
        {
            var itemView = new ContentView
            {
                Padding = new Thickness(16d, 0d)
            };

            var tapRecognizer = new CustomGestureRecognizer();
            // The row's own BindingContext is the song item, so the binding walks up to the
            // nearest ancestor whose BindingContext is a SearchSongsPageViewModel to find the
            // command.
            tapRecognizer.SetBinding(
                CustomGestureRecognizer.CommandProperty,
                new Binding(
                    "OpenSongDetailCommand",
                    BindingMode.OneTime,
                    source: new RelativeBindingSource(
                        RelativeBindingSourceMode.FindAncestorBindingContext,
                        typeof(SearchSongsPageViewModel))));
            // "." binds to the row's whole BindingContext, so the command receives the song item
            // itself.
            tapRecognizer.SetBinding(CustomGestureRecognizer.CommandParameterProperty, new Binding("."));
            itemView.GestureRecognizers.Add(tapRecognizer);

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(60d) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 12d
            };

            var image = new FastImage
            {
                StyleId = "Image",
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent,
                HeightRequest = 60d,
                WidthRequest = 50d,
                Clip = new RoundRectangleGeometry
                {
                    CornerRadius = new CornerRadius(8d),
                    Rect = new Rect(0d, 0d, 60d, 60d)
                }
            };
            // The converter is fetched by key when the row is built, so a missing key or a
            // non-converter resource fails at that point.
            image.SetBinding(
                Image.SourceProperty,
                new Binding(
                    "ImageUrl",
                    BindingMode.OneTime,
                    (IValueConverter)GetResource("NullUrlToDefaultSongCoverConverter")));
            image.SetValue(FastImage.UseLegacyImageProcessingProperty, false);
            grid.Children.Add(image);

            var textStack = new StackLayout
            {
                Spacing = 4d,
                VerticalOptions = LayoutOptions.Center
            };
            // Column 1 is the star column, so the text gets whatever width remains after the
            // 60-unit image column and the 12-unit spacing.
            Grid.SetColumn(textStack, 1);

            var nameLabel = new Label
            {
                FontFamily = (string)GetResource("Lato-Bold"),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("LocalizedName", BindingMode.OneTime));
            textStack.Children.Add(nameLabel);

            var composerLabel = new Label
            {
                FontSize = (double)GetResource("FontSizeSmall"),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1
            };
            composerLabel.SetBinding(Label.TextProperty, new Binding("ComposerName", BindingMode.OneTime));
            composerLabel.TextColor = (Color)GetResource("Neutral60Color");
            textStack.Children.Add(composerLabel);

            var difficultiesLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 4d
            };
            difficultiesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Difficulties", BindingMode.OneTime));
            // A headless layout adds no native view of its own and only positions its children.
            CompressedLayout.SetIsHeadless(difficultiesLayout, true);
            // The template calls CreateDifficultyItemView once for each entry in Difficulties.
            BindableLayout.SetItemTemplate(difficultiesLayout, new DataTemplate(CreateDifficultyItemView));
            textStack.Children.Add(difficultiesLayout);

            grid.Children.Add(textStack);
            itemView.Content = grid;
            return itemView;
        }

        private object GetResource(string key)
        {
            // A page-level entry wins over an application-level one with the same key. The
            // application fallback uses the indexer, which throws KeyNotFoundException when
            // neither dictionary has the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
