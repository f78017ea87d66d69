/*
 * Builds the page's layout in code: a two-row grid whose scroll view spans both rows, with a white
 * bar in the bottom row holding the share button. The scrolling content holds a title, a close
 * button, a shadowed gradient card and referral progress. These controls bind to GoBackCommand,
 * ShareCommand and the friend-referral properties of the binding context.
 */
using System.Collections.Generic;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Sharpnado.Shades;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Referral
{
    public partial class FriendPassRedemptionPage : Welrito.Mobile.Views.Base.PrismPageBase
    {
        private SafeAreaAwareScrollView ContentScrollView;
        private Grid ContentContainer;
        private StackLayout TitleContainer;
        private CustomButton CloseButton;
        private Frame CardFrame;
        private FastImage CardImage;
        private ContentView BottomContainer;
        private CustomButton BottomButton;

        /// <summary>
        /// Assigns every field above, builds the whole tree, then sets Content once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            var pageGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            ContentContainer = new Grid
            {
                RowSpacing = 56,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Title
            TitleContainer = new StackLayout
            {
                Padding = new Thickness(0, 8, 0, 0),
                Spacing = 16
            };
            CompressedLayout.SetIsHeadless(TitleContainer, true);

            var titleLabel = new Label
            {
                FontFamily = GetResource<string>("Lato-Black"),
                FontSize = 30,
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            FontFamily = GetResource<string>("Lato-Black"),
                            FontSize = 30,
                            Text = Translate("FriendPassRedemptionTitle1"),
                            TextColor = GetResource<Color>("ColorMartinique")
                        },
                        new Span
                        {
                            FontFamily = GetResource<string>("Lato-Black"),
                            FontSize = 30,
                            Text = Translate("FriendPassRedemptionTitle2"),
                            TextColor = GetResource<Color>("ColorPurple")
                        },
                        new Span
                        {
                            FontFamily = GetResource<string>("Lato-Black"),
                            FontSize = 30,
                            Text = Translate("FriendPassRedemptionTitle3"),
                            TextColor = GetResource<Color>("ColorMartinique")
                        }
                    }
                }
            };
            TitleContainer.Children.Add(titleLabel);

            var descriptionLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("FriendPassRedemptionDescription")
            };
            TitleContainer.Children.Add(descriptionLabel);
            ContentContainer.Children.Add(TitleContainer);

            // Close button
            CloseButton = new CustomButton
            {
                ButtonConfig = ProvideButtonConfig(new ContainedButtonConfiguration
                {
                    BasedOn = GetResource<ButtonConfiguration>("DefaultSmallTransparentContainedButtonConfigWithoutShadow"),
                    IconFontFamily = GetResource<string>("FontAwesomeRegular"),
                    IconGlyph = GetResource<string>("fa-close-x")
                }),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            CloseButton.SetBinding(CustomButton.CommandProperty, new Binding("GoBackCommand", BindingMode.OneTime));
            ContentContainer.Children.Add(CloseButton);

            // Card
            var cardShadows = new Shadows
            {
                Margin = new Thickness(24, 0)
            };
            Grid.SetRow(cardShadows, 1);
            var shade = ((IMarkupExtension<System.Collections.ObjectModel.ReadOnlyCollection<Shade>>)new SingleShadeExtension
            {
                BlurRadius = 15,
                Opacity = 0.25,
                Offset = new Point(4, 4),
                Color = Color.FromHex("#200E4C")
            }).ProvideValue(null);
            cardShadows.SetValue(Shadows.ShadesProperty, shade);

            CardFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 14,
                HasShadow = false,
                HeightRequest = 225,
                HorizontalOptions = LayoutOptions.Center,
                IsClippedToBounds = true,
                WidthRequest = 375,
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0.6, -0.1),
                    EndPoint = new Point(0.93, 1.12),
                    GradientStops =
                    {
                        new GradientStop(Color.FromHex("#8758E7"), 0f),
                        new GradientStop(Color.FromHex("#985BE3"), 0.48f),
                        new GradientStop(Color.FromHex("#82AEFF"), 1f)
                    }
                }
            };

            var cardGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            CardImage = new FastImage
            {
                Margin = new Thickness(0, 0, 10, 0),
                BackgroundColor = Color.Transparent,
                HeightRequest = 143,
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("friend_icon.png"),
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 209
            };
            Grid.SetRowSpan(CardImage, 2);
            CardImage.SetValue(FastImage.UseLegacyImageProcessingProperty, false);
            cardGrid.Children.Add(CardImage);

            var cardTitleLabel = new Label
            {
                Margin = new Thickness(24, 24, 24, 0),
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            FontSize = GetResource<double>("FontSizeLarge"),
                            Text = Translate("FriendPassRedemptionTaltatraTitle1"),
                            TextColor = Color.FromHex("#CCFFFFFF")
                        },
                        new Span
                        {
                            Style = GetResource<Style>("FontStyleH1"),
                            Text = "taltatra ",
                            TextColor = Color.White
                        },
                        new Span
                        {
                            FontSize = GetResource<double>("FontSizeLarge"),
                            Text = Translate("FriendPassRedemptionTaltatraTitle2"),
                            TextColor = Color.FromHex("#CCFFFFFF")
                        }
                    }
                }
            };
            cardGrid.Children.Add(cardTitleLabel);

            var offerStack = new StackLayout
            {
                Margin = new Thickness(24, 0, 0, 28),
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 4,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(offerStack, 1);

            var offerFrame = new Frame
            {
                Padding = new Thickness(8, 4),
                BackgroundColor = Color.FromHex("#4DFFFFFF"),
                CornerRadius = 8,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = new Label
                {
                    FontFamily = GetResource<string>("Lato-Bold"),
                    FontSize = GetResource<double>("FontSizeSmall"),
                    Text = Translate("FriendPassRedemptionOffer"),
                    TextColor = Color.White
                }
            };
            offerStack.Children.Add(offerFrame);

            var daysLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = GetResource<Style>("FontStyleH2"),
                Text = Translate("FriendPassRedemptionDays"),
                TextColor = Color.White
            };
            offerStack.Children.Add(daysLabel);
            cardGrid.Children.Add(offerStack);

            CardFrame.Content = cardGrid;
            cardShadows.Content = CardFrame;
            ContentContainer.Children.Add(cardShadows);

            // Referral info
            var referralStack = new StackLayout
            {
                Spacing = 16
            };
            Grid.SetRow(referralStack, 2);

            var limitedOfferFrame = new Frame
            {
                Padding = new Thickness(8, 2),
                BackgroundColor = GetResource<Color>("Primary60Color"),
                CornerRadius = 5,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.Center,
                IsClippedToBounds = true,
                Content = new Label
                {
                    FontFamily = GetResource<string>("Lato-Bold"),
                    FontSize = GetResource<double>("FontSizeSmall"),
                    Text = Translate("FriendPassRedemptionLimitedOffer"),
                    TextColor = Color.White
                }
            };
            referralStack.Children.Add(limitedOfferFrame);

            var referralControl = new FriendReferralControl
            {
                HorizontalOptions = LayoutOptions.Center,
                IconSize = GetResource<double>("LargeButtonFontSize")
            };
            referralControl.SetValue(FriendReferralControl.ItemSizeProperty, 51d);
            referralControl.SetBinding(FriendReferralControl.ReferralUsedProperty, new Binding("FriendReferralUsed", BindingMode.OneWay));
            referralStack.Children.Add(referralControl);

            var remainingSpan = new Span
            {
                FontFamily = GetResource<string>("Lato-Regular"),
                FontSize = GetResource<double>("FontSizeNormal"),
                TextColor = GetResource<Color>("Neutral60Color")
            };
            remainingSpan.SetBinding(Span.TextProperty, new Binding("FriendReferralRemainingDescription", BindingMode.OneWay));

            var expiresSpan = new Span
            {
                FontFamily = GetResource<string>("Lato-Bold"),
                FontSize = GetResource<double>("FontSizeNormal"),
                TextColor = GetResource<Color>("Neutral60Color")
            };
            expiresSpan.SetBinding(Span.TextProperty, new Binding("FriendReferralExpiresOn", BindingMode.OneTime));

            var remainingLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString
                {
                    Spans = { remainingSpan, expiresSpan }
                }
            };
            referralStack.Children.Add(remainingLabel);
            ContentContainer.Children.Add(referralStack);

            ContentScrollView = new SafeAreaAwareScrollView
            {
                IsBouncingEnabled = false,
                Content = ContentContainer
            };
            Grid.SetRowSpan(ContentScrollView, 2);
            pageGrid.Children.Add(ContentScrollView);

            // Bottom button
            BottomButton = new CustomButton
            {
                ButtonConfig = ProvideButtonConfig(new ContainedButtonConfiguration
                {
                    BasedOn = GetResource<ButtonConfiguration>("DefaultShadowContainedButtonConfig"),
                    Text = Translate("FriendPassRedemptionShare")
                }),
                HorizontalOptions = LayoutOptions.Fill
            };
            BottomButton.SetBinding(CustomButton.CommandProperty, new Binding("ShareCommand", BindingMode.OneTime));

            BottomContainer = new ContentView
            {
                BackgroundColor = Color.White,
                Content = BottomButton
            };
            Grid.SetRow(BottomContainer, 1);
            pageGrid.Children.Add(BottomContainer);

            Content = pageGrid;
        }

        private static T GetResource<T>(string key)
        {
            // Throws KeyNotFoundException when the key is missing from application resources (merged
            // dictionaries included), and InvalidCastException when the stored type differs from T.
            // A per-platform value (fonts) gives the running platform's one.
            var value = Application.Current.Resources.GetResource<object>(key) ?? throw new KeyNotFoundException(key);
            return value is OnPlatform<T> onPlatform ? (T)onPlatform : (T)value;
        }

        private static string Translate(string key)
        {
            var extension = new Welrito.Mobile.Resources.TranslateExtension { Text = key };
            // Called with a null service provider, so the extension has only its Text key to work
            // from.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ButtonConfiguration ProvideButtonConfig(ContainedButtonConfiguration config)
        {
            // Turns the configuration into the value that CustomButton.ButtonConfig takes.
            return ((IMarkupExtension<ButtonConfiguration>)config).ProvideValue(null);
        }
    }
}
