/*
 * Builds the subscription page's visual tree in code. A two-row root grid stacks the background,
 * stars, tree image, headline and close button in row 0, later children drawn on top. Row 1 holds
 * the white bottom panel, whose negative top margin overlaps row 0. Labels and buttons bind to
 * view-model properties and commands. Styling comes from page or application resources, and text
 * from the translation extension.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;

public partial class ChristmasSubscriptionPage : PrismPageBase
{
    [MemberNotNull(nameof(BottomContainer))]
    [MemberNotNull(nameof(RestorePurchasesContainer))]
    [MemberNotNull(nameof(StarsBackgroundImage))]
    [MemberNotNull(nameof(ChristmasTreeImage))]
    [MemberNotNull(nameof(HeadlineContainer))]
    private void InitializeComponent()
    {
        var rootGrid = new Grid
        {
            Padding = new Thickness(0, 0, 0, 8),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto))
        };

        var backgroundGrid = new Grid
        {
            BackgroundColor = Color.FromRgb(26, 28, 55)
        };
        rootGrid.Children.Add(backgroundGrid);

        BottomContainer = new VerticalStackLayout
        {
            StyleId = "BottomContainer",
            Margin = new Thickness(0, -30, 0, 0),
            BackgroundColor = Colors.White,
            VerticalOptions = LayoutOptions.End,
            Spacing = 8
        };
        Grid.SetRow(BottomContainer, 1);

        var labelSubscriptionDescription = new Label
        {
            FontFamily = (string)GetStaticResource("Lato-Bold"),
            FontSize = (double)GetStaticResource("FontSizeSmall"),
            TextColor = Colors.White
        };
        labelSubscriptionDescription.SetBinding(Label.TextProperty,
            new Binding(nameof(ChristmasSubscriptionPageViewModel.OfferDescription)));

        var readerBorder = new Border
        {
            Padding = new Thickness(8, 5),
            BackgroundColor = (Color)GetStaticResource("Primary60Color"),
            HorizontalOptions = LayoutOptions.Center,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(5) },
            Content = labelSubscriptionDescription
        };
        BottomContainer.Children.Add(readerBorder);

        var realPriceContainer = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)),
            ColumnSpacing = 8,
            HorizontalOptions = LayoutOptions.Center
        };

        var labelSubscriptionRealPriceDescription = new Label
        {
            FontSize = (double)GetStaticResource("FontSizeLarge"),
            TextColor = (Color)GetStaticResource("Neutral40Color"),
            TextDecorations = TextDecorations.Strikethrough,
            VerticalOptions = LayoutOptions.Center
        };
        labelSubscriptionRealPriceDescription.SetBinding(Label.TextProperty,
            new Binding(nameof(ChristmasSubscriptionPageViewModel.RealPriceDescription)));
        realPriceContainer.Children.Add(labelSubscriptionRealPriceDescription);

        var labelDiscountedPriceDescription = new Label
        {
            FontFamily = (string)GetStaticResource("Lato-Bold"),
            FontSize = (double)GetStaticResource("FontSizeLarge"),
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(labelDiscountedPriceDescription, 1);
        labelDiscountedPriceDescription.SetBinding(Label.TextProperty,
            new Binding(nameof(ChristmasSubscriptionPageViewModel.DiscountedPriceDescription)));
        realPriceContainer.Children.Add(labelDiscountedPriceDescription);

        BottomContainer.Children.Add(realPriceContainer);

        RestorePurchasesContainer = new HorizontalStackLayout
        {
            StyleId = "RestorePurchasesContainer",
            Margin = new Thickness(0, 0, 0, 20),
            HorizontalOptions = LayoutOptions.Center
        };

        var restorePurchasesConfiguration = new TextButtonConfiguration
        {
            BasedOn = (ButtonConfiguration)GetStaticResource("DefaultSmallTextButtonConfig"),
            FontSize = (double)GetStaticResource("FontSizeSmall"),
            Color = (Color)GetStaticResource("Neutral60Color"),
            FontFamily = (string)GetStaticResource("Lato-Regular"),
            Text = Translate("SimpleSubscriptionPageRestorePurchase")
        };
        var restorePurchasesButton = new CustomButton
        {
            ButtonConfig = BuildButtonConfig(restorePurchasesConfiguration)
        };
        restorePurchasesButton.SetBinding(CustomButton.CommandProperty,
            new Binding(nameof(ChristmasSubscriptionPageViewModel.RestorePurchasesCommand), BindingMode.OneTime));
        RestorePurchasesContainer.Children.Add(restorePurchasesButton);

        var restoreSeparatorLabel = new Label
        {
            Style = (Style)GetStaticResource("FontStyleMicroBold"),
            Text = "·",
            TextColor = (Color)GetStaticResource("Neutral60Color"),
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        RestorePurchasesContainer.Children.Add(restoreSeparatorLabel);

        var termsAndConditionsConfiguration = new TextButtonConfiguration
        {
            BasedOn = (ButtonConfiguration)GetStaticResource("DefaultSmallTextButtonConfig"),
            FontSize = (double)GetStaticResource("FontSizeSmall"),
            Color = (Color)GetStaticResource("Neutral60Color"),
            FontFamily = (string)GetStaticResource("Lato-Regular"),
            Text = Translate("SimpleSubscriptionPageTermsConditions")
        };
        var termsAndConditionsButton = new CustomButton
        {
            ButtonConfig = BuildButtonConfig(termsAndConditionsConfiguration)
        };
        termsAndConditionsButton.SetBinding(CustomButton.CommandProperty,
            new Binding(nameof(ChristmasSubscriptionPageViewModel.TermsAndConditionsCommand), BindingMode.OneTime));
        RestorePurchasesContainer.Children.Add(termsAndConditionsButton);

        BottomContainer.Children.Add(RestorePurchasesContainer);

        var subscribeConfiguration = new ContainedButtonConfiguration
        {
            BasedOn = (ButtonConfiguration)GetStaticResource("DefaultShadowContainedButtonConfig"),
            Text = Translate("OfferSubscriptionSubscribeButton")
        };
        var subscribeButton = new CustomButton
        {
            ButtonConfig = BuildButtonConfig(subscribeConfiguration),
            HorizontalOptions = LayoutOptions.Fill
        };
        subscribeButton.SetBinding(CustomButton.CommandProperty,
            new Binding(nameof(ChristmasSubscriptionPageViewModel.SubscribeCommand), BindingMode.OneTime));
        BottomContainer.Children.Add(subscribeButton);

        var footerTextContainer = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 8
        };

        var lockImage = new Image
        {
            VerticalOptions = LayoutOptions.Center,
            Source = new FontImageSource
            {
                FontFamily = (string)GetStaticResource("FontAwesomeSolid"),
                Glyph = (string)GetStaticResource("fa-lock"),
                Size = (double)GetStaticResource("FontSizeSmall"),
                Color = (Color)GetStaticResource("Primary120Color")
            }
        };
        footerTextContainer.Children.Add(lockImage);

        var labelFooterText = new Label
        {
            FontSize = (double)GetStaticResource("FontSizeSmall"),
            TextColor = (Color)GetStaticResource("Primary120Color"),
            VerticalTextAlignment = TextAlignment.Center
        };
        labelFooterText.SetBinding(Label.TextProperty,
            new Binding(nameof(ChristmasSubscriptionPageViewModel.FooterText), BindingMode.OneTime));
        footerTextContainer.Children.Add(labelFooterText);

        BottomContainer.Children.Add(footerTextContainer);
        rootGrid.Children.Add(BottomContainer);

        StarsBackgroundImage = new Image
        {
            StyleId = "StarsBackgroundImage",
            InputTransparent = true,
            WidthRequest = 393,
            HeightRequest = 589,
            Aspect = Aspect.AspectFill,
            Source = ImageSource.FromFile("stars_background.png")
        };
        rootGrid.Children.Add(StarsBackgroundImage);

        ChristmasTreeImage = new Image
        {
            StyleId = "ChristmasTreeImage",
            InputTransparent = true,
            VerticalOptions = LayoutOptions.End,
            Aspect = Aspect.AspectFit,
            Source = ImageSource.FromFile("christmas_tree.png")
        };
        rootGrid.Children.Add(ChristmasTreeImage);

        HeadlineContainer = new VerticalStackLayout
        {
            StyleId = "HeadlineContainer",
            Padding = new Thickness(40, 20, 40, 0),
            Spacing = 12
        };

        var labelSubscriptionDiscountTitle = new Label
        {
            FontFamily = "BerkshireSwash-Regular",
            FontSize = (double)GetStaticResource("FontSizeExtraLarge"),
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Color.FromRgb(252, 215, 41),
            MaxLines = 2,
            Text = Translate("ChristmasSubscriptionDiscountTitle")
        };
        HeadlineContainer.Children.Add(labelSubscriptionDiscountTitle);

        var labelSubscriptionTitle = new Label
        {
            FontFamily = (string)GetStaticResource("Lato-Black"),
            FontSize = 30,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Colors.White,
            MaxLines = 2,
            Text = Translate("ChristmasSubscriptionTitle")
        };
        HeadlineContainer.Children.Add(labelSubscriptionTitle);

        var labelCountDownDescription = new Label
        {
            FontFamily = (string)GetStaticResource("Lato-Black"),
            FontSize = 16,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = (Color)GetStaticResource("Neutral40Color")
        };
        labelCountDownDescription.SetBinding(VisualElement.IsVisibleProperty,
            new Binding(nameof(ChristmasSubscriptionPageViewModel.IsCountdownVisible)));
        labelCountDownDescription.SetBinding(Label.TextProperty,
            new Binding(nameof(ChristmasSubscriptionPageViewModel.CountdownDescription)));
        HeadlineContainer.Children.Add(labelCountDownDescription);

        rootGrid.Children.Add(HeadlineContainer);

        var closeConfiguration = new ContainedButtonConfiguration
        {
            BasedOn = (ButtonConfiguration)GetStaticResource("DefaultSmallTransparentContainedButtonConfigWithoutShadow"),
            IconFontFamily = (string)GetStaticResource("FontAwesomeRegular"),
            IconGlyph = (string)GetStaticResource("fa-close-x")
        };
        var closeButton = new CustomButton
        {
            Margin = new Thickness(0, 40, 40, 0),
            ButtonConfig = BuildButtonConfig(closeConfiguration),
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start
        };
        closeButton.SetBinding(CustomButton.CommandProperty,
            new Binding(nameof(ChristmasSubscriptionPageViewModel.GoBackCommand), BindingMode.OneTime));
        rootGrid.Children.Add(closeButton);

        Content = rootGrid;
    }

    private object GetStaticResource(string key)
    {
        // Keys in the page's own resources override application-wide ones.
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        return Application.Current!.Resources[key];
    }

    private static string Translate(string key)
    {
        var extension = new TranslateExtension { Text = key };
        // The extension is called directly with a null service provider, so it must not depend on
        // one.
        return (string)((IMarkupExtension)extension).ProvideValue(null!);
    }

    private static ButtonConfiguration BuildButtonConfig(IMarkupExtension<ButtonConfiguration> configuration)
    {
        // Resolves the configuration into a ButtonConfiguration, merging in the BasedOn defaults.
        return configuration.ProvideValue(null!);
    }
}
