/*
 * Builds the intro page's view tree in code: a top-to-bottom purple-to-light-blue gradient holding
 * a two-row grid, with a non-cyclical carousel of three feedback cards in the star row and, in the
 * auto row, a page indicator with a next button. The carousel's selected index binds to the view
 * model's SelectedIndex, and its item count is pushed out to ItemsCount. The buttons bind
 * NextCommand and ContinueCommand. Text comes from translation keys, and colors, fonts and sizes
 * come from application resources.
 */
using PanCardView;
using Prism.Ioc;
using Prism.Navigation;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.CustomControls.CustomContentView;
using Welrito.Mobile.CustomControls.CustomContentView.Enums;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroPage : PrismPageBase
    {
        private GradientContentView BackgroundContentView;
        private Grid ContentWrapper;
        private PanCardView.CarouselView Carousel;
        private Grid CarouselIndicatorWrapper;
        private CustomButton ContinueButton;

        public IntroPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cards are built first so the carousel can take them as ItemsSource. The continue button
        /// is added last, so it draws over the indicator row in row 1 and starts fully transparent.
        /// </summary>
        private void InitializeComponent()
        {
            var feedbackCard = CreateCard(
                "IntroPageFeedbackTitle",
                "intropagefeedback.png",
                "IntroPageFeedback.png",
                "IntroPageFeedbackText1");

            var intonationCard = CreateCard(
                "IntroPageIntonationFeedbackTitle",
                "intropageintonationsfeedback.png",
                "IntroPageIntonationsFeedback.png",
                "IntroPageIntonationFeedbackText1",
                "IntroPageIntonationFeedbackText2",
                "IntroPageIntonationFeedbackText3",
                "IntroPageIntonationFeedbackText4",
                "IntroPageIntonationFeedbackText5");

            var rhythmCard = CreateCard(
                "IntroPageRhythmFeedbackTitle",
                "intropagerhythmfeedback.png",
                "IntroPageRhythmFeedback.png",
                "IntroPageRhyhtmFeedbackText1",
                "IntroPageRhyhtmFeedbackText2",
                "IntroPageRhyhtmFeedbackText3",
                "IntroPageRhyhtmFeedbackText4",
                "IntroPageRhyhtmFeedbackText5");

            BackgroundContentView = new GradientContentView
            {
                StartColor = GetResource<Color>("ColorPurple"),
                EndColor = GetResource<Color>("ColorLightBlue")
            };
            BackgroundContentView.SetValue(GradientContentView.GradientDirectionProperty, GradientDirection.TopToBot);

            ContentWrapper = new Grid();
            ContentWrapper.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            ContentWrapper.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Carousel = new PanCardView.CarouselView();
            Carousel.SetBinding(CardsView.SelectedIndexProperty, new Binding("SelectedIndex"));
            Carousel.ItemAppearing += Carousel_OnItemAppearing;
            Carousel.ItemDisappearing += Carousel_OnItemDisappearing;
            Carousel.SetBinding(CardsView.ItemsCountProperty, new Binding("ItemsCount", BindingMode.OneWayToSource));
            Carousel.IsCyclical = false;
            Carousel.ItemsSource = new View[] { feedbackCard, intonationCard, rhythmCard };
            ContentWrapper.Children.Add(Carousel);

            CarouselIndicatorWrapper = new Grid
            {
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(CarouselIndicatorWrapper, 1);

            var indicator = new CarouselIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            indicator.SetBinding(CarouselIndicator.NumberProperty, new Binding(nameof(CardsView.ItemsCount), source: Carousel));
            indicator.SetBinding(CarouselIndicator.CurrentIndexProperty, new Binding(nameof(CardsView.SelectedIndex), source: Carousel));
            CarouselIndicatorWrapper.Children.Add(indicator);

            var nextButtonConfig = new TextButtonConfiguration
            {
                BasedOn = GetResource<ButtonConfiguration>("DefaultTextButtonConfig"),
                Text = Translate("IntroPageNextButton"),
                Color = GetResource<Color>("ColorWhite")
            };
            var nextButton = new CustomButton
            {
                ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)nextButtonConfig).ProvideValue(null),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            nextButton.SetBinding(CustomButton.CommandProperty, new Binding("NextCommand", BindingMode.OneTime));
            CarouselIndicatorWrapper.Children.Add(nextButton);
            ContentWrapper.Children.Add(CarouselIndicatorWrapper);

            var continueButtonConfig = new ContainedButtonConfiguration
            {
                BasedOn = GetResource<ButtonConfiguration>("DefaultContainedButtonConfig"),
                Text = Translate("IntroPageContinueButton")
            };
            ContinueButton = new CustomButton
            {
                Opacity = 0d,
                ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)continueButtonConfig).ProvideValue(null),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20)
            };
            Grid.SetRow(ContinueButton, 1);
            ContinueButton.SetBinding(CustomButton.CommandProperty, new Binding("ContinueCommand", BindingMode.OneTime));
            ContentWrapper.Children.Add(ContinueButton);

            BackgroundContentView.Content = ContentWrapper;
            Content = BackgroundContentView;
        }

        /// <summary>
        /// Row 0 is a 100-unit title row, and row 1 holds a white rounded frame with the image, the
        /// main text and any detail lines. For example, the intonation card passes five detail keys
        /// and gets five labels, while the feedback card passes none.
        /// </summary>
        private static Grid CreateCard(string titleKey, string androidImage, string iosImage, string textKey, params string[] detailKeys)
        {
            var card = new Grid { Padding = new Thickness(20) };
            card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            card.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            card.Children.Add(new Label
            {
                Text = Translate(titleKey),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = GetResource<Color>("ColorWhite"),
                FontSize = GetResource<double>("FontSizeMedium"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = GetResource<string>("Lato-Bold")
            });

            var content = new StackLayout();
            content.Children.Add(new FastImage
            {
                Source = GetPlatformImage(androidImage, iosImage),
                Margin = new Thickness(0, 20, 0, 20)
            });
            content.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate(textKey)
            });

            // With no detail keys, no details stack is added, so its 20-unit top margin never
            // appears.
            if (detailKeys.Length > 0)
            {
                var details = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 20, 0, 0)
                };
                foreach (var detailKey in detailKeys)
                {
                    details.Children.Add(new Label { Text = Translate(detailKey) });
                }
                content.Children.Add(details);
            }

            var frame = new Frame
            {
                CornerRadius = 15,
                HasShadow = false,
                Padding = new Thickness(20),
                Margin = new Thickness(0),
                BackgroundColor = GetResource<Color>("ColorWhite"),
                Content = content
            };
            Grid.SetRow(frame, 1);
            card.Children.Add(frame);

            return card;
        }

        private static string Translate(string key)
        {
            // Runs the translation markup extension outside XAML with no service provider and
            // casts the result to string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static T GetResource<T>(string key)
        {
            // Application.Current must exist, and a stored value of another type makes the cast
            // throw InvalidCastException.
            return (T)Application.Current.Resources[key];
        }

        private static ImageSource GetPlatformImage(string androidFile, string iosFile)
        {
            // Android and iOS use differently named files, and any other platform gets null,
            // leaving the image without a source.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return ImageSource.FromFile(androidFile);
                case Device.iOS:
                    return ImageSource.FromFile(iosFile);
                default:
                    return null;
            }
        }
    }
}
