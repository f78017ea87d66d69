using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using ButtonConfiguration = Welrito.Mobile.CustomControls.Buttons.WithConfig.Config.ButtonConfiguration;
using ContainedButtonConfiguration = Welrito.Mobile.CustomControls.Buttons.WithConfig.Config.ContainedButtonConfiguration;
using CustomButton = Welrito.Mobile.CustomControls.Buttons.WithConfig.CustomButton;
using CustomGestureRecognizer = Welrito.Mobile.Effects.CustomGestureRecognizer;
using FastImage = Welrito.Mobile.CustomControls.FastImage;
using PopupPage = Rg.Plugins.Popup.Pages.PopupPage;
using SKAnimatedSurfaceView = SkiaSharp.Extended.UI.Controls.SKAnimatedSurfaceView;
using SKLottieView = SkiaSharp.Extended.UI.Controls.SKLottieView;
using TranslateExtension = Welrito.Mobile.Resources.TranslateExtension;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs {

    public partial class SongDetailSheet : global::Welrito.Mobile.Views.Base.PrismPopupPageBase {

        private void InitializeComponent() {
            var containerView = new Grid();
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ContainerView", containerView);
            if (containerView.StyleId == null) {
                containerView.StyleId = "ContainerView";
            }
            ContainerView = containerView;

            SetBinding(PopupPage.BackgroundClickedCommandProperty, new Binding("GoBackCommand"));
            SetValue(PopupPage.CloseWhenBackgroundIsClickedProperty, false);
            SetValue(PopupPage.HasSystemPaddingProperty, false);
            SetValue(PopupPage.IsAnimationEnabledProperty, true);
            SetValue(PopupPage.AnimationProperty, new MoveAnimation {
                DurationIn = 300,
                DurationOut = 300,
                EasingIn = Easing.SinInOut,
                EasingOut = Easing.SinInOut,
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Bottom
            });

            containerView.BackgroundColor = GetResource<Color>("Neutral02Color");
            containerView.ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition { Width = new GridLength(48) },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = new GridLength(48) }
            };
            containerView.ColumnSpacing = 0;
            containerView.RowDefinitions = new RowDefinitionCollection {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto }
            };
            containerView.RowSpacing = 0;

            var notFavoriteView = CreateRoundIconView(new Thickness(16, 16, 0, 0), "SetFavoriteCommand", "FontAwesomeRegular", "fa-heart", "ColorMartinique");
            notFavoriteView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFavorite", converter: GetResource<IValueConverter>("NotConverter")));
            containerView.Children.Add(notFavoriteView);

            var favoriteView = CreateRoundIconView(new Thickness(16, 16, 0, 0), "SetFavoriteCommand", "FontAwesomeSolid", "fa-heart", "ColorPurple");
            favoriteView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFavorite"));
            containerView.Children.Add(favoriteView);

            var closeView = CreateRoundIconView(new Thickness(0, 16, 16, 0), "GoBackCommand", "FontAwesomeRegular", "fa-close-x", "ColorMartinique");
            Grid.SetColumn(closeView, 2);
            containerView.Children.Add(closeView);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);
            Grid.SetColumnSpan(scrollView, 3);

            var contentLayout = new StackLayout {
                Padding = new Thickness(16, 0),
                Spacing = 0
            };

            var coverGrid = new Grid {
                HeightRequest = 180,
                WidthRequest = 180,
                HorizontalOptions = LayoutOptions.Center
            };
            var playPauseRecognizer = new CustomGestureRecognizer();
            playPauseRecognizer.SetBinding(CustomGestureRecognizer.CommandProperty, new Binding("PlayPauseSongCommand", BindingMode.OneTime));
            coverGrid.GestureRecognizers.Add(playPauseRecognizer);

            var coverImage = new FastImage();
            coverImage.SetValue(Image.AspectProperty, Aspect.AspectFill);
            coverImage.BackgroundColor = Color.Transparent;
            coverImage.HeightRequest = 180;
            coverImage.SetBinding(Image.SourceProperty, new Binding("Song.ImageUrl", converter: GetResource<IValueConverter>("NullUrlToDefaultSongCoverConverter")));
            coverImage.SetValue(FastImage.UseLegacyImageProcessingProperty, false);
            coverImage.WidthRequest = 180;
            coverImage.Clip = new RoundRectangleGeometry {
                CornerRadius = new CornerRadius(10),
                Rect = new Rect(0, 0, 180, 180)
            };
            coverGrid.Children.Add(coverImage);

            var downloadIndicator = new ActivityIndicator {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            downloadIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsDownloadingAudio"));
            coverGrid.Children.Add(downloadIndicator);

            var soundAnimation = new SKLottieView {
                HeightRequest = 120,
                WidthRequest = 120,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            soundAnimation.SetValue(SKAnimatedSurfaceView.IsAnimationEnabledProperty, true);
            soundAnimation.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsListeningAudio"));
            soundAnimation.SetValue(SKLottieView.RepeatCountProperty, -1);
            soundAnimation.SetValue(SKLottieView.SourceProperty, ((global::SkiaSharp.Extended.UI.Controls.Converters.StringTypeConverter)new global::SkiaSharp.Extended.UI.Controls.Converters.SKLottieImageSourceConverter()).ConvertFromInvariantString("SoundAnimation.json"));
            coverGrid.Children.Add(soundAnimation);
            contentLayout.Children.Add(coverGrid);

            var nameLabel = new Label {
                Margin = new Thickness(0, 8, 0, 0),
                FontFamily = GetResource<string>("Lato-Bold"),
                FontSize = GetResource<double>("ButtonFontSize"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Song.LocalizedName"));
            contentLayout.Children.Add(nameLabel);

            var composerLabel = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetResource<Color>("Neutral60Color")
            };
            composerLabel.SetBinding(Label.TextProperty, new Binding("Song.ComposerName"));
            contentLayout.Children.Add(composerLabel);

            var difficultiesLayout = new StackLayout {
                Margin = new Thickness(32, 40),
                HeightRequest = 170,
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 0
            };
            difficultiesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Song.Difficulties"));
            var difficultyTemplate = new DataTemplate();
            var templateLoader = new SongDetailSheet.ed();
            templateLoader.parentValues = new object[] {
                difficultyTemplate,
                difficultiesLayout,
                contentLayout,
                scrollView,
                containerView,
                this
            };
            templateLoader.root = this;
            ((IDataTemplate)difficultyTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(difficultiesLayout, difficultyTemplate);
            contentLayout.Children.Add(difficultiesLayout);

            scrollView.Content = contentLayout;
            containerView.Children.Add(scrollView);

            var premiumButtonsGrid = new Grid {
                Margin = new Thickness(16, 0, 16, 40)
            };
            Grid.SetRow(premiumButtonsGrid, 2);
            Grid.SetColumnSpan(premiumButtonsGrid, 3);
            premiumButtonsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsUserPremium"));

            var inactivePlayButton = new CustomButton {
                ButtonConfig = CreateButtonConfig("DefaultInactiveButtonConfig", "CampaignPathPlayButton"),
                HorizontalOptions = LayoutOptions.Fill
            };
            inactivePlayButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsValid", converter: GetResource<IValueConverter>("NotConverter")));
            premiumButtonsGrid.Children.Add(inactivePlayButton);

            var playButton = new CustomButton {
                ButtonConfig = CreateButtonConfig("DefaultContainedButtonConfig", "CampaignPathPlayButton"),
                HorizontalOptions = LayoutOptions.Fill
            };
            playButton.SetBinding(CustomButton.CommandProperty, new Binding("PlayCommand", BindingMode.OneTime));
            playButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsValid"));
            premiumButtonsGrid.Children.Add(playButton);
            containerView.Children.Add(premiumButtonsGrid);

            var unlockButton = new CustomButton {
                Margin = new Thickness(16, 0, 16, 40),
                ButtonConfig = CreateButtonConfig("DefaultContainedButtonConfig", "UnlockWithPremiumButton"),
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(unlockButton, 2);
            Grid.SetColumnSpan(unlockButton, 3);
            unlockButton.SetBinding(CustomButton.CommandProperty, new Binding("OpenSubscriptionPageCommand", BindingMode.OneTime));
            unlockButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsUserPremium", converter: GetResource<IValueConverter>("NotConverter")));
            containerView.Children.Add(unlockButton);

            Content = containerView;
        }

        private static ContentView CreateRoundIconView(Thickness margin, string commandPath, string fontFamilyKey, string glyphKey, string colorKey) {
            var iconView = new ContentView {
                Margin = margin,
                BackgroundColor = GetResource<Color>("Neutral10Color"),
                HeightRequest = 32,
                WidthRequest = 32,
                VerticalOptions = LayoutOptions.Center,
                Clip = new EllipseGeometry {
                    Center = new Point(16, 16),
                    RadiusX = 16,
                    RadiusY = 16
                },
                Content = new Image {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Source = new FontImageSource {
                        FontFamily = GetResource<string>(fontFamilyKey),
                        Glyph = GetResource<string>(glyphKey),
                        Size = GetResource<double>("SmallButtonFontSize"),
                        Color = GetResource<Color>(colorKey)
                    }
                }
            };
            var tapRecognizer = new CustomGestureRecognizer();
            tapRecognizer.SetBinding(CustomGestureRecognizer.CommandProperty, new Binding(commandPath, BindingMode.OneTime));
            iconView.GestureRecognizers.Add(tapRecognizer);
            return iconView;
        }

        private static ButtonConfiguration CreateButtonConfig(string basedOnKey, string textKey) {
            var configuration = new ContainedButtonConfiguration {
                BasedOn = GetResource<ButtonConfiguration>(basedOnKey),
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = textKey }).ProvideValue(null)
            };
            return ((IMarkupExtension<ButtonConfiguration>)configuration).ProvideValue(null);
        }

        private static T GetResource<T>(string key) {
            // A platform-dependent resource (OnPlatform, e.g. the font family names) gives this
            // platform's value, as the XAML compiler does.
            var value = Application.Current.Resources[key];
            return value is OnPlatform<T> onPlatform ? (T)onPlatform : (T)value;
        }
    }
}
