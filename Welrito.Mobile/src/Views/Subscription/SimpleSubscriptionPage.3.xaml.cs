/*
 * Builds in code the item templates for a Xamarin.Forms subscription page. Each description string
 * becomes a row with a check icon and a label, and each offer becomes a SubscriptionProductView;
 * styling comes from resource lookups.
 */
using System.Runtime.CompilerServices;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SimpleSubscriptionPage : PrismPageBase
	{
		public SimpleSubscriptionPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Every read of this property creates a new template, which calls CreateDescriptionItem
		/// once per rendered item.
		/// </summary>
		private DataTemplate DescriptionItemTemplate => new DataTemplate(CreateDescriptionItem);

		private DataTemplate SubscriptionOfferTemplate => new DataTemplate(() => new SubscriptionProductView());

		private View CreateDescriptionItem()
		{
			var checkIcon = new Image
			{
				VerticalOptions = LayoutOptions.Center,
				Source = new FontImageSource
				{
					FontFamily = FindResource<string>("FontAwesomeSolid"),
					Glyph = FindResource<string>("fa-check"),
					Size = FindResource<double>("FontSizeNormal"),
					Color = FindResource<Color>("ColorPurple")
				}
			};

			var descriptionLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center
			};
			// The "." path binds to the whole binding context, so each item must be the text
			// itself.
			descriptionLabel.SetBinding(Label.TextProperty, ".");

			var layout = new StackLayout
			{
				Padding = new Thickness(0, 4),
				Orientation = StackOrientation.Horizontal,
				Spacing = 12,
				Children = { checkIcon, descriptionLabel }
			};
			// A headless layout still arranges its children but gets no native view of its own.
			CompressedLayout.SetIsHeadless(layout, true);

			return layout;
		}

		private T FindResource<T>(string key)
		{
			// Page resources take precedence; application resources are searched only when the key
			// is absent here, and a null Application.Current ends the search.
			if (Resources.TryGetValue(key, out var value)
				|| Application.Current?.Resources.TryGetValue(key, out value) == true)
			{
				// The cast throws if the stored value is not of type T.
				return (T)value;
			}

			// A missing key yields default(T), for example null for a string or 0 for a double.
			return default;
		}
	}
}
