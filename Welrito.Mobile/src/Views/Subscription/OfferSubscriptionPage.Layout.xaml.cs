/*
 * Builds the offer subscription page in code as a three-row grid: title, countdown and close
 * button on top, the bound offer image in the middle, and prices, links and subscribe button
 * below.
 */
using Welrito.Mobile.Theming;
using System.Collections.Generic;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferSubscriptionPage : PrismPageBase
    {
        private StackLayout TitleContainer;
        private CustomButton CloseButton;
        private StackLayout BottomContainer;

        /// <summary>
        /// Any missing resource key throws KeyNotFoundException before the three fields or Content
        /// are assigned.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = Application.Current.Resources;

            // A resource as XAML's StaticResource reads it: merged dictionaries included, and a
            // per-platform value (fonts) as the running platform's one.
            object Resource(string key)
            {
                var value = resources.GetResource<object>(key) ?? throw new KeyNotFoundException(key);
                return value is OnPlatform<string> onPlatform ? (string)onPlatform : value;
            }

            string Translate(string key)
            {
                return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
            }

            ButtonConfiguration ProvideConfig(ButtonConfiguration config)
            {
                return ((IMarkupExtension<ButtonConfiguration>)config).ProvideValue(null);
            }

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Padding = new Thickness(0, 0, 0, 8)
            };

            var titleContainer = new StackLayout
            {
                Spacing = 12,
                Padding = new Thickness(0, 8, 0, 0)
            };

            var titleLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = (string)Resource("Lato-Black"),
                MaxLines = 2,
                FontSize = 30
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleContainer.Children.Add(titleLabel);

            var countdownLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Resource("Neutral40Color"),
                FontSize = 16,
                FontFamily = (string)Resource("Lato-Black")
            };
            countdownLabel.SetBinding(Label.TextProperty, "CountdownDescription");
            countdownLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCountdownVisible");
            titleContainer.Children.Add(countdownLabel);

            grid.Children.Add(titleContainer);

            var closeButton = new CustomButton
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            closeButton.SetBinding(CustomButton.CommandProperty, new Binding("GoBackCommand", BindingMode.OneTime));
            var closeButtonConfig = new ContainedButtonConfiguration
            {
                BasedOn = (ButtonConfiguration)Resource("DefaultSmallTransparentContainedButtonConfigWithoutShadow"),
                IconFontFamily = (string)Resource("FontAwesomeRegular"),
                IconGlyph = (string)Resource("fa-close-x")
            };
            closeButton.ButtonConfig = ProvideConfig(closeButtonConfig);
            grid.Children.Add(closeButton);

            var offerImage = new FastImage
            {
                BackgroundColor = Color.Transparent
            };
            offerImage.SetValue(FastImage.UseLegacyImageProcessingProperty, false);
            Grid.SetRow(offerImage, 1);
            offerImage.SetBinding(Image.SourceProperty, new Binding("ImageUrl", converter: (IValueConverter)Resource("FileDownloadManagerImageSourceConverter")));
            grid.Children.Add(offerImage);

            var bottomContainer = new StackLayout
            {
                Spacing = 8
            };
            Grid.SetRow(bottomContainer, 2);

            var offerLabel = new Label
            {
                TextColor = Color.White,
                FontFamily = (string)Resource("Lato-Bold"),
                FontSize = (double)Resource("FontSizeSmall")
            };
            offerLabel.SetBinding(Label.TextProperty, "OfferDescription");
            var offerFrame = new Frame
            {
                Padding = new Thickness(8, 5),
                CornerRadius = 5,
                HasShadow = false,
                BackgroundColor = (Color)Resource("Primary60Color"),
                HorizontalOptions = LayoutOptions.Center,
                Content = offerLabel
            };
            bottomContainer.Children.Add(offerFrame);

            var priceContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                HorizontalOptions = LayoutOptions.Center
            };
            var realPriceLabel = new Label
            {
                TextDecorations = TextDecorations.Strikethrough,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Resource("Neutral40Color"),
                FontSize = (double)Resource("FontSizeLarge")
            };
            realPriceLabel.SetBinding(Label.TextProperty, "RealPriceDescription");
            priceContainer.Children.Add(realPriceLabel);
            var discountedPriceLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = (double)Resource("FontSizeLarge"),
                FontFamily = (string)Resource("Lato-Bold")
            };
            discountedPriceLabel.SetBinding(Label.TextProperty, "DiscountedPriceDescription");
            priceContainer.Children.Add(discountedPriceLabel);
            bottomContainer.Children.Add(priceContainer);

            var linksContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 32),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center
            };

            var restoreButton = new CustomButton();
            restoreButton.SetBinding(CustomButton.CommandProperty, new Binding("RestorePurchasesCommand", BindingMode.OneTime));
            var restoreButtonConfig = new TextButtonConfiguration
            {
                BasedOn = (ButtonConfiguration)Resource("DefaultSmallTextButtonConfig"),
                FontSize = (double)Resource("FontSizeSmall"),
                Color = (Color)Resource("Neutral60Color"),
                FontFamily = (string)Resource("Lato-Regular"),
                Text = Translate("SimpleSubscriptionPageRestorePurchase")
            };
            restoreButton.ButtonConfig = ProvideConfig(restoreButtonConfig);
            linksContainer.Children.Add(restoreButton);

            var separatorLabel = new Label
            {
                Style = (Style)Resource("FontStyleMicroBold"),
                Text = "·",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Resource("Neutral60Color")
            };
            linksContainer.Children.Add(separatorLabel);

            var termsButton = new CustomButton();
            termsButton.SetBinding(CustomButton.CommandProperty, new Binding("TermsAndConditionsCommand", BindingMode.OneTime));
            var termsButtonConfig = new TextButtonConfiguration
            {
                BasedOn = (ButtonConfiguration)Resource("DefaultSmallTextButtonConfig"),
                FontSize = (double)Resource("FontSizeSmall"),
                Color = (Color)Resource("Neutral60Color"),
                FontFamily = (string)Resource("Lato-Regular"),
                Text = Translate("SimpleSubscriptionPageTermsConditions")
            };
            termsButton.ButtonConfig = ProvideConfig(termsButtonConfig);
            linksContainer.Children.Add(termsButton);

            bottomContainer.Children.Add(linksContainer);

            var subscribeButton = new CustomButton
            {
                HorizontalOptions = LayoutOptions.Fill
            };
            subscribeButton.SetBinding(CustomButton.CommandProperty, new Binding("SubscribeCommand", BindingMode.OneTime));
            var subscribeButtonConfig = new ContainedButtonConfiguration
            {
                BasedOn = (ButtonConfiguration)Resource("DefaultShadowContainedButtonConfig"),
                Text = Translate("OfferSubscriptionSubscribeButton")
            };
            subscribeButton.ButtonConfig = ProvideConfig(subscribeButtonConfig);
            bottomContainer.Children.Add(subscribeButton);

            var footerContainer = new StackLayout
            {
                Spacing = 8,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            var lockImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                Source = new FontImageSource
                {
                    Glyph = (string)Resource("fa-lock"),
                    FontFamily = (string)Resource("FontAwesomeSolid"),
                    Size = (double)Resource("FontSizeSmall"),
                    Color = (Color)Resource("Primary120Color")
                }
            };
            footerContainer.Children.Add(lockImage);
            var footerLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Resource("Primary120Color"),
                FontSize = (double)Resource("FontSizeSmall")
            };
            footerLabel.SetBinding(Label.TextProperty, new Binding("FooterText", BindingMode.OneTime));
            footerContainer.Children.Add(footerLabel);
            bottomContainer.Children.Add(footerContainer);

            grid.Children.Add(bottomContainer);

            TitleContainer = titleContainer;
            CloseButton = closeButton;
            BottomContainer = bottomContainer;

            Content = grid;
        }
    }
}
