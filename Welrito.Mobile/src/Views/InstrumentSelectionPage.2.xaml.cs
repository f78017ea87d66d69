/*
 * Builds the instrument selection page in code: a header, a group carousel with indicator, an
 * instrument list with a continue button, and a footer, each bound to binding-context properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Behaviors;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Helper;

namespace Welrito.Mobile.Views {
    public partial class InstrumentSelectionPage : PrismPageBase {
        /// <summary>
        /// Each template loader gets its ancestor chain, innermost first, as parentValues.
        /// </summary>
        private void InitializeComponent() {
            AutomationId = "InstrumentSelectionPage";
            CurrentInstrumentSelectionPage = this;

            var rootGrid = new Grid { RowSpacing = 20.0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header with back button, title and description
            var headerGrid = new Grid { ColumnSpacing = 0.0 };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var backButtonConfig = new IconButtonConfiguration {
                BasedOn = FindAppResource<ButtonConfiguration>("DefaultIconButtonConfig"),
                IconGlyph = FindAppResource<string>("fa-arrow-left"),
                IconFontFamily = FindAppResource<string>("FontAwesomeSolid")
            };
            var backButton = new CustomButton();
            backButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)backButtonConfig).ProvideValue(null);
            backButton.SetValue(View.MarginProperty, new Thickness(5.0, 10.0, 0.0, 0.0));
            backButton.SetBinding(CustomButton.CommandProperty, new Binding("GoBackCommand", BindingMode.OneTime));
            headerGrid.Children.Add(backButton);

            var titleStack = new StackLayout { Margin = new Thickness(0.0, 20.0, 20.0, 20.0) };
            Grid.SetColumn(titleStack, 1);
            var titleLabel = new Label {
                Text = TranslateText("InstrumentSelectionPageTitle"),
                Style = FindAppResource<Style>("FontStyleHero"),
                WidthRequest = 300.0,
                HorizontalOptions = LayoutOptions.Start
            };
            titleStack.Children.Add(titleLabel);
            var descriptionLabel = new Label {
                Text = TranslateText("InstrumentSelectionPageDescription"),
                TextColor = FindAppResource<Color>("ColorMartinique50%")
            };
            titleStack.Children.Add(descriptionLabel);
            headerGrid.Children.Add(titleStack);

            var header = new DefaultHeader { Content = headerGrid };
            rootGrid.Children.Add(header);

            // Body with group carousel, indicator and instrument list
            var bodyStack = new StackLayout();
            Grid.SetRow(bodyStack, 1);

            var carousel = new CarouselView();
            var indicator = new IndicatorView();
            carouselView = carousel;
            indicatorView = indicator;

            carousel.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            carousel.IndicatorView = indicator;
            carousel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActiveInstrumentGroupModel", converter: FindAppResource<IValueConverter>("NullToBooleanConverter")));
            carousel.SetBinding(ItemsView.ItemsSourceProperty, new Binding("InstrumentGroups"));
            carousel.VerticalOptions = LayoutOptions.Center;
            carousel.Loop = false;
            carousel.PeekAreaInsets = new Thickness(60.0, 0.0);
            var carouselLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) {
                SnapPointsType = SnapPointsType.MandatorySingle,
                SnapPointsAlignment = SnapPointsAlignment.Center
            };
            carousel.SetValue(CarouselView.ItemsLayoutProperty, carouselLayout);

            var scaleBehavior = new CarouselViewScaleBehavior();
            scaleBehavior.SetBinding(CarouselViewScaleBehavior.MinScaleProperty, new Binding("MinScale"));
            carousel.Behaviors.Add(scaleBehavior);

            var groupTemplate = new DataTemplate();
            var groupTemplateLoader = new InstrumentGroupTemplateLoader();
            groupTemplateLoader.parentValues = new object[] { groupTemplate, carousel, bodyStack, rootGrid, this };
            groupTemplateLoader.root = this;
            ((IDataTemplate)groupTemplate).LoadTemplate = groupTemplateLoader.LoadDataTemplate;
            carousel.ItemTemplate = groupTemplate;
            bodyStack.Children.Add(carousel);

            indicator.IndicatorColor = FindAppResource<Color>("ColorLightGray");
            indicator.SelectedIndicatorColor = FindAppResource<Color>("ColorElectricViolet");
            indicator.HorizontalOptions = LayoutOptions.Center;
            indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActiveInstrumentGroupModel", converter: FindAppResource<IValueConverter>("NullToBooleanConverter")));
            bodyStack.Children.Add(indicator);

            var instrumentsGrid = new Grid();
            instrumentsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActiveInstrumentGroupModel", converter: FindAppResource<IValueConverter>("NotNullToBooleanConverter")));
            instrumentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            instrumentsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var instrumentsView = new CollectionView();
            instrumentsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ActiveInstrumentGroupModel.Instruments"));
            instrumentsView.ItemSizingStrategy = ItemSizingStrategy.MeasureFirstItem;
            instrumentsView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            instrumentsView.VerticalOptions = LayoutOptions.CenterAndExpand;

            var instrumentTemplate = new DataTemplate();
            var instrumentTemplateLoader = new InstrumentTemplateLoader();
            instrumentTemplateLoader.parentValues = new object[] { instrumentTemplate, instrumentsView, instrumentsGrid, bodyStack, rootGrid, this };
            instrumentTemplateLoader.root = this;
            ((IDataTemplate)instrumentTemplate).LoadTemplate = instrumentTemplateLoader.LoadDataTemplate;
            instrumentsView.ItemTemplate = instrumentTemplate;
            instrumentsGrid.Children.Add(instrumentsView);

            var continueButton = new CustomButton();
            Grid.SetRow(continueButton, 1);
            var continueButtonConfig = new ContainedButtonConfiguration {
                BasedOn = FindAppResource<ButtonConfiguration>("DefaultContainedButtonConfig"),
                Text = TranslateText("InstrumentSelectionPageContinueButton")
            };
            continueButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)continueButtonConfig).ProvideValue(null);
            continueButton.SetBinding(CustomButton.CommandProperty, new Binding("ContinueCommand", BindingMode.OneTime));
            continueButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
            continueButton.SetValue(VisualElement.WidthRequestProperty, 200.0);
            continueButton.SetValue(View.MarginProperty, new Thickness(40.0));
            continueButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowContinueButton"));
            instrumentsGrid.Children.Add(continueButton);

            bodyStack.Children.Add(instrumentsGrid);
            rootGrid.Children.Add(bodyStack);

            // Footer for reporting a missing instrument
            var footerStack = new StackLayout { Margin = new Thickness(20.0) };
            Grid.SetRow(footerStack, 2);
            var notListedGesture = new CustomGestureRecognizer();
            notListedGesture.SetBinding(CustomGestureRecognizer.CommandProperty, new Binding("InstrumentNotListedCommand", BindingMode.OneTime));
            footerStack.GestureRecognizers.Add(notListedGesture);

            var missingLabel = new Label {
                Text = TranslateText("InstrumentSelectionPageMissingInstrument"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            footerStack.Children.Add(missingLabel);

            var writeUsLabel = new Label {
                Text = TranslateText("InstrumentSelectionPageMissingInstrumentWriteUse"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = FindAppResource<string>("Lato-Black")
            };
            footerStack.Children.Add(writeUsLabel);
            rootGrid.Children.Add(footerStack);

            Content = rootGrid;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the stored resource is not a T.
        /// </summary>
        private static T FindAppResource<T>(string key) {
            return (T)Application.Current.Resources[key];
        }

        private static string TranslateText(string key) {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
