/*
 * Builds the row template for subscription sub-items in code. Each row is a two-column grid: on
 * the left, a title with an optional discount badge above a subtitle; on the right, a radio button
 * spanning both rows. Tapping a row passes the item to the page view model's SelectItemCommand.
 * Fonts, sizes, colors and styles come from application-wide resources.
 */
using Prism.Navigation;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Model;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SeeAllSubscriptionPage : PrismPageBase
{
	public SeeAllSubscriptionPage()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Each read returns a new DataTemplate, and each row it realizes calls CreateSubItemView, so
	/// rows never share views.
	/// </summary>
	public static DataTemplate SubItemTemplate => new DataTemplate(CreateSubItemView);

	private static object CreateSubItemView()
	{
		var grid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto)),
			ColumnSpacing = 11d,
			RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto)),
			RowSpacing = 5d
		};

		var gestureRecognizer = new CustomGestureRecognizer();
		// A row's binding context is its sub-item, so the command is found on the nearest ancestor
		// whose context is a SeeAllSubscriptionPageViewModel. OneTime resolves it once.
		gestureRecognizer.SetBinding(CustomGestureRecognizer.CommandProperty, new Binding(
			"SelectItemCommand",
			BindingMode.OneTime,
			source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SeeAllSubscriptionPageViewModel))));
		// "." binds the parameter to the row's whole binding context, which is the sub-item
		// itself.
		gestureRecognizer.SetBinding(CustomGestureRecognizer.CommandParameterProperty, new Binding("."));
		grid.GestureRecognizers.Add(gestureRecognizer);

		var titleLayout = new StackLayout
		{
			Orientation = StackOrientation.Horizontal,
			Spacing = 6d
		};

		var titleLabel = new Label
		{
			FontFamily = FindResource<string>("Lato-Bold"),
			FontSize = FindResource<double>("ButtonFontSize"),
			VerticalTextAlignment = TextAlignment.Center
		};
		titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(SubscriptionCardSubItemModel.Title), BindingMode.OneTime));
		titleLayout.Children.Add(titleLabel);

		var badge = new Border();
		badge.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(SubscriptionCardSubItemModel.ShowDiscountBadge), BindingMode.OneTime));
		badge.Style = FindResource<Style>("BadgeStyle");

		var badgeLabel = new Label
		{
			FontSize = FindResource<double>("FontSizeSmall"),
			TextColor = Colors.White
		};
		badgeLabel.SetBinding(Label.TextProperty, new Binding(nameof(SubscriptionCardSubItemModel.DiscountBadgeDescription), BindingMode.OneTime));
		badge.Content = badgeLabel;
		titleLayout.Children.Add(badge);
		grid.Children.Add(titleLayout);

		var subtitleLabel = new Label();
		Grid.SetRow(subtitleLabel, 1);
		subtitleLabel.SetBinding(Label.TextProperty, new Binding(nameof(SubscriptionCardSubItemModel.Subtitle), BindingMode.OneTime));
		subtitleLabel.TextColor = FindResource<Color>("Neutral60Color");
		grid.Children.Add(subtitleLabel);

		// The radio button is disabled so it only shows selection, which changes through the row
		// tap. Its IsChecked binding has no OneTime mode, so it keeps following IsSelected.
		var radioButton = new RadioButton
		{
			IsEnabled = false,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetRowSpan(radioButton, 2);
		Grid.SetColumn(radioButton, 1);
		// Using ParentId as the group name puts the sub-items of one parent into a single radio
		// group.
		radioButton.SetBinding(RadioButton.GroupNameProperty, new Binding(nameof(SubscriptionCardSubItemModel.ParentId), BindingMode.OneTime));
		radioButton.SetBinding(RadioButton.IsCheckedProperty, new Binding(nameof(SubscriptionCardSubItemModel.IsSelected)));
		grid.Children.Add(radioButton);

		return grid;
	}

	/// <summary>
	/// Needs Application.Current to be set; a resource of another type makes the cast throw.
	/// </summary>
	private static T FindResource<T>(string key)
	{
		return (T)Application.Current!.Resources[key];
	}
}
