/*
 * Builds a subscription offer page in code. A grid's scroll view spans rows 0–1 and holds the
 * title, an image, a plan card, a bound description list and an expander. Row 1 has a fade overlay
 * that lets input through, and row 2 has continue and skip buttons bound to view-model commands.
 * Texts come from Translate and styles from FindStaticResource.
 */
using Welrito.Mobile.Theming;
using System.Collections.Generic;
using LabelHtml.Forms.Plugin.Abstractions;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
	public partial class TeacherAssistSubscriptionPage : PrismPageBase
	{
		private Grid Root;
		private SafeAreaAwareScrollView ScrollView;
		private StackLayout ScrollContainer;
		private Expander Expander;
		private Image IndicatorImage;
		private StackLayout BottomContainer;

		private void InitializeComponent()
		{
			var root = new Grid();
			var scrollView = new SafeAreaAwareScrollView();
			var scrollContainer = new StackLayout();
			var howItWorksExpander = new Expander();
			var indicatorImage = new Image();
			var bottomContainer = new StackLayout();

			var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			RegisterElementName(nameScope, "Root", root);
			RegisterElementName(nameScope, "ScrollView", scrollView);
			RegisterElementName(nameScope, "ScrollContainer", scrollContainer);
			RegisterElementName(nameScope, "Expander", howItWorksExpander);
			RegisterElementName(nameScope, "IndicatorImage", indicatorImage);
			RegisterElementName(nameScope, "BottomContainer", bottomContainer);
			Root = root;
			ScrollView = scrollView;
			ScrollContainer = scrollContainer;
			Expander = howItWorksExpander;
			IndicatorImage = indicatorImage;
			BottomContainer = bottomContainer;

			root.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,50,Auto"));
			Grid.SetRowSpan(scrollView, 2);
			scrollContainer.Padding = new Thickness(0, 0, 0, 50);
			scrollContainer.Spacing = 0d;

			var titleLabel = new HtmlLabel();
			titleLabel.FontSize = 30d;
			titleLabel.HorizontalOptions = LayoutOptions.Center;
			titleLabel.HorizontalTextAlignment = TextAlignment.Center;
			titleLabel.Style = FindStaticResource<Style>("FontStyleH1");
			titleLabel.Text = Translate("TeacherAssistSubscriptionTitle");
			scrollContainer.Children.Add(titleLabel);

			var mediaContainer = new AbsoluteLayout();
			mediaContainer.Margin = new Thickness(0, 40);
			mediaContainer.HeightRequest = 160d;
			var mediaImage = new FastImage();
			AbsoluteLayout.SetLayoutBounds(mediaImage, new Rectangle(0.6, 0, 313, 160));
			AbsoluteLayout.SetLayoutFlags(mediaImage, AbsoluteLayoutFlags.XProportional);
			mediaImage.BackgroundColor = Color.Transparent;
			mediaImage.HeightRequest = 160d;
			mediaImage.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("pelladex_offer.png"));
			mediaImage.SetValue(FastImage.UseLegacyImageProcessingProperty, false);
			mediaImage.WidthRequest = 313d;
			mediaContainer.Children.Add(mediaImage);
			scrollContainer.Children.Add(mediaContainer);

			var contentStack = new StackLayout();
			contentStack.HorizontalOptions = LayoutOptions.Center;
			contentStack.Spacing = 16d;
			contentStack.WidthRequest = FindStaticResource<double>("LimitedViewMaxWidth");

			var planContainer = new Grid();

			var planFrame = new Frame();
			planFrame.Margin = new Thickness(0, 9, 0, 0);
			planFrame.Padding = new Thickness(0, 8, 0, 16);
			planFrame.BackgroundColor = FindStaticResource<Color>("ColorLightGrayBackground");
			planFrame.BorderColor = FindStaticResource<Color>("ColorPurple");
			planFrame.CornerRadius = 10f;
			planFrame.HasShadow = false;

			var planContent = new Grid();
			planContent.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*"));
			planContent.ColumnSpacing = 8d;
			planContent.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,1,Auto,Auto"));
			planContent.RowSpacing = 8d;

			var monthsLabel = new Label();
			Grid.SetColumnSpan(monthsLabel, 2);
			monthsLabel.Margin = new Thickness(16, 0);
			monthsLabel.HorizontalOptions = LayoutOptions.End;
			monthsLabel.HorizontalTextAlignment = TextAlignment.End;
			monthsLabel.Style = FindStaticResource<Style>("FontStyleMicroBold");
			monthsLabel.Text = Translate("TeacherAssistMonths");
			monthsLabel.TextColor = FindStaticResource<Color>("ColorPurple");
			planContent.Children.Add(monthsLabel);

			var planDivider = new BoxView();
			Grid.SetRow(planDivider, 1);
			Grid.SetColumnSpan(planDivider, 2);
			planDivider.Color = FindStaticResource<Color>("Primary20Color");
			planContent.Children.Add(planDivider);

			var premiumLabel = new Label();
			Grid.SetRow(premiumLabel, 2);
			premiumLabel.Margin = new Thickness(16, 0, 0, 0);
			premiumLabel.Text = Translate("TeacherAssistTaltatraPremium");
			planContent.Children.Add(premiumLabel);

			var premiumPriceStack = new StackLayout();
			Grid.SetRow(premiumPriceStack, 2);
			Grid.SetColumn(premiumPriceStack, 1);
			premiumPriceStack.Margin = new Thickness(0, 0, 16, 0);
			premiumPriceStack.HorizontalOptions = LayoutOptions.End;
			premiumPriceStack.Orientation = StackOrientation.Horizontal;
			premiumPriceStack.Spacing = 8d;

			var nonDiscountedPriceLabel = new Label();
			nonDiscountedPriceLabel.SetBinding(Label.TextProperty, new Binding(nameof(TeacherAssistSubscriptionPageViewModel.NonDiscountedPriceDescription)));
			nonDiscountedPriceLabel.TextColor = FindStaticResource<Color>("Neutral60Color");
			nonDiscountedPriceLabel.TextDecorations = TextDecorations.Strikethrough;
			premiumPriceStack.Children.Add(nonDiscountedPriceLabel);

			var zeroPriceLabel = new Label();
			zeroPriceLabel.FontFamily = FindStaticResource<string>("Lato-Bold");
			zeroPriceLabel.SetBinding(Label.TextProperty, new Binding(nameof(TeacherAssistSubscriptionPageViewModel.ZeroPriceDescription)));
			premiumPriceStack.Children.Add(zeroPriceLabel);
			planContent.Children.Add(premiumPriceStack);

			var priceTitleLabel = new Label();
			Grid.SetRow(priceTitleLabel, 3);
			priceTitleLabel.Margin = new Thickness(16, 0, 0, 0);
			priceTitleLabel.FontFamily = FindStaticResource<string>("Lato-Bold");
			priceTitleLabel.Text = Translate("TeacherAssistPriceLabel");
			planContent.Children.Add(priceTitleLabel);

			var priceLabel = new Label();
			Grid.SetRow(priceLabel, 3);
			Grid.SetColumn(priceLabel, 1);
			priceLabel.Margin = new Thickness(0, 0, 16, 0);
			priceLabel.FontFamily = FindStaticResource<string>("Lato-Bold");
			priceLabel.HorizontalOptions = LayoutOptions.End;
			priceLabel.SetBinding(Label.TextProperty, new Binding(nameof(TeacherAssistSubscriptionPageViewModel.PriceDescription)));
			planContent.Children.Add(priceLabel);

			planFrame.Content = planContent;
			planContainer.Children.Add(planFrame);

			var recommendedFrame = new Frame();
			recommendedFrame.Margin = new Thickness(16, 0);
			recommendedFrame.Padding = new Thickness(8, 4);
			recommendedFrame.BackgroundColor = FindStaticResource<Color>("Primary60Color");
			recommendedFrame.CornerRadius = 5f;
			recommendedFrame.HasShadow = false;
			recommendedFrame.HorizontalOptions = LayoutOptions.Start;
			recommendedFrame.VerticalOptions = LayoutOptions.Start;

			var recommendedLabel = new Label();
			recommendedLabel.Style = FindStaticResource<Style>("FontStyleMicroBold");
			recommendedLabel.Text = Translate("TeacherAssistRecommendedBundle");
			recommendedLabel.TextColor = Color.White;
			recommendedFrame.Content = recommendedLabel;
			planContainer.Children.Add(recommendedFrame);
			contentStack.Children.Add(planContainer);

			var bundleList = new StackLayout();
			bundleList.Margin = new Thickness(16, 0);
			bundleList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(TeacherAssistSubscriptionPageViewModel.Descriptions), BindingMode.OneTime));
			bundleList.HorizontalOptions = LayoutOptions.Center;
			bundleList.Spacing = 8d;
			BindableLayout.SetItemTemplate(bundleList, CreateDescriptionItemTemplate());
			contentStack.Children.Add(bundleList);

			howItWorksExpander.Margin = new Thickness(16, 0);
			howItWorksExpander.CollapseAnimationEasing = Easing.SpringOut;
			howItWorksExpander.ExpandAnimationEasing = Easing.SpringIn;
			howItWorksExpander.HorizontalOptions = LayoutOptions.Center;

			var howItWorksHeader = new StackLayout();
			howItWorksHeader.HorizontalOptions = LayoutOptions.Center;
			howItWorksHeader.Orientation = StackOrientation.Horizontal;
			howItWorksHeader.Spacing = 4d;

			var howItWorksTitle = new Label();
			howItWorksTitle.Style = FindStaticResource<Style>("FontStyleMicroBold");
			howItWorksTitle.Text = Translate("TeacherAssistHowItWorksTitle");
			howItWorksTitle.TextColor = FindStaticResource<Color>("Neutral60Color");
			howItWorksHeader.Children.Add(howItWorksTitle);

			indicatorImage.VerticalOptions = LayoutOptions.Center;
			var chevronSource = new FontImageSource();
			chevronSource.FontFamily = FindStaticResource<string>("FontAwesomeRegular");
			chevronSource.Glyph = FindStaticResource<string>("fa-chevron-down");
			chevronSource.Size = FindStaticResource<double>("SmallButtonFontSize");
			chevronSource.Color = FindStaticResource<Color>("Neutral60Color");
			indicatorImage.Source = chevronSource;
			howItWorksHeader.Children.Add(indicatorImage);
			howItWorksExpander.Header = howItWorksHeader;

			var howItWorksContentLabel = new Label();
			howItWorksContentLabel.Margin = new Thickness(0, 8, 0, 0);
			howItWorksContentLabel.FontSize = FindStaticResource<double>("FontSizeSmall");
			howItWorksContentLabel.Text = Translate("TeacherAssistHowItWorksContent");
			howItWorksContentLabel.TextColor = FindStaticResource<Color>("Neutral60Color");
			howItWorksExpander.Content = howItWorksContentLabel;
			contentStack.Children.Add(howItWorksExpander);

			scrollContainer.Children.Add(contentStack);
			scrollView.Content = scrollContainer;
			root.Children.Add(scrollView);

			var transparentWhiteOverlay = new BoxView();
			Grid.SetRow(transparentWhiteOverlay, 1);
			transparentWhiteOverlay.Background = FindStaticResource<Brush>("TransparentWhiteOverlayBrush");
			transparentWhiteOverlay.HeightRequest = 50d;
			transparentWhiteOverlay.InputTransparent = true;
			root.Children.Add(transparentWhiteOverlay);

			Grid.SetRow(bottomContainer, 2);
			bottomContainer.BackgroundColor = Color.White;
			bottomContainer.Spacing = 2d;

			var continueButton = new CustomButton();
			var continueButtonConfig = new ContainedButtonConfiguration();
			continueButtonConfig.BasedOn = FindStaticResource<ButtonConfiguration>("DefaultContainedButtonConfig");
			continueButtonConfig.Text = Translate("TeacherAssistContinueButton");
			continueButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)continueButtonConfig).ProvideValue(null);
			continueButton.SetBinding(CustomButton.CommandProperty, new Binding(nameof(TeacherAssistSubscriptionPageViewModel.ContinueCommand), BindingMode.OneTime));
			continueButton.HorizontalOptions = LayoutOptions.Fill;
			bottomContainer.Children.Add(continueButton);

			var skipButton = new CustomButton();
			var skipButtonConfig = new TextButtonConfiguration();
			skipButtonConfig.BasedOn = FindStaticResource<ButtonConfiguration>("DefaultTextButtonConfig");
			skipButtonConfig.Color = FindStaticResource<Color>("ColorPurple");
			skipButtonConfig.Text = Translate("TeacherAssistSkipButton");
			skipButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)skipButtonConfig).ProvideValue(null);
			skipButton.SetBinding(CustomButton.CommandProperty, new Binding(nameof(TeacherAssistSubscriptionPageViewModel.SkipCommand), BindingMode.OneTime));
			skipButton.HorizontalOptions = LayoutOptions.Center;
			bottomContainer.Children.Add(skipButton);

			root.Children.Add(bottomContainer);
			Content = root;
		}

		private static void RegisterElementName(INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName(name, element);
			// Keeps any StyleId already set; otherwise the registered name becomes the StyleId.
			if (element.StyleId == null)
				element.StyleId = name;
		}

		private T FindStaticResource<T>(string key)
		{
			// Page resources win over application resources (merged dictionaries included); a key
			// missing from both throws. A per-platform value (fonts) gives the running platform's one.
			if (Resources == null || !Resources.TryGetValue(key, out var value))
				value = Application.Current.Resources.GetResource<object>(key) ?? throw new KeyNotFoundException(key);
			// An OnPlatform value is converted explicitly to T, since a plain cast from object
			// would fail on the wrapper.
			return value is OnPlatform<T> onPlatform ? (T)onPlatform : (T)value;
		}

		private static string Translate(string key)
		{
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}
	}
}
