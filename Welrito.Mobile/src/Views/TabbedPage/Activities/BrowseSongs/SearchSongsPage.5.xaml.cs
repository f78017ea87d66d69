/*
 * Builds in code the row template for a list of search terms: a horizontal row with a search icon
 * and the term's text. Tapping the row sends the term to the page view model's trending-search
 * command. Resources come first from the elements in parentValues, then from the application.
 */
using Xamarin.Forms;

using Welrito.Mobile.Effects;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    public partial class SearchSongsPage : Welrito.Mobile.Views.Base.PrismPageWithNavigationHeaderBase
    {
		private sealed partial class ec
		{
			/// <summary>
			/// Each call builds a fresh row, whose binding context is the item itself, so "." binds
			/// the term.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var layout = new StackLayout
				{
					Padding = new Thickness(24d, 4d),
					Orientation = StackOrientation.Horizontal,
					Spacing = 12d
				};

				var tapRecognizer = new CustomGestureRecognizer();
				// The command comes from the nearest ancestor whose binding context is a
				// SearchSongsPageViewModel, and OneTime reads it only once.
				tapRecognizer.SetBinding(
					CustomGestureRecognizer.CommandProperty,
					new Binding(
						"TrendingSearchCommand",
						BindingMode.OneTime,
						source: new RelativeBindingSource(
							RelativeBindingSourceMode.FindAncestorBindingContext,
							typeof(SearchSongsPageViewModel))));
				tapRecognizer.SetBinding(
					CustomGestureRecognizer.CommandParameterProperty,
					new Binding(".", BindingMode.OneTime));
				layout.GestureRecognizers.Add(tapRecognizer);

				var searchIcon = new FontImageSource
				{
					FontFamily = (string)FindResource("FontAwesomeRegular"),
					Glyph = (string)FindResource("fa-search"),
					Size = (double)FindResource("SmallButtonFontSize"),
					Color = (Color)FindResource("Neutral60Color")
				};
				var icon = new Image
				{
					Margin = new Thickness(4d),
					Source = searchIcon
				};
				layout.Children.Add(icon);

				var termLabel = new Label
				{
					MaxLines = 1
				};
				termLabel.SetBinding(Label.TextProperty, new Binding("."));
				termLabel.TextColor = (Color)FindResource("Neutral60Color");
				termLabel.VerticalOptions = LayoutOptions.Center;
				layout.Children.Add(termLabel);

				return layout;
			}

			/// <summary>
			/// The first match wins: entries are searched in order, and any that are not
			/// VisualElements are skipped. The key is then tried in the application resources, and
			/// null comes back if it is found nowhere.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element
							&& element.Resources != null
							&& element.Resources.TryGetValue(key, out var value))
						{
							return value;
						}
					}
				}

				object applicationValue = null;
				// With no current application or resource dictionary, applicationValue stays null.
				Application.Current?.Resources?.TryGetValue(key, out applicationValue);
				return applicationValue;
			}
		}
	}
}
