/*
 * Builds the settings page's layout in code: volume sliders, on/off switches for
 * position-indicator and expert options, and a tappable row that opens delay calibration.
 * InitializeComponent assembles the tree from helpers that create title labels, slider blocks and
 * two-row headline/description grids. Each setting and the calibration command are bound by path
 * strings against the page's BindingContext, so the controls hold no setting state of their own.
 * Text goes through Translate and styles, fonts and colours through StaticResource, which checks
 * page resources before application ones.
 */
using Xamarin.Essentials;

using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;

using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Slider;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Helper;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.MainPage
{
    public partial class MainPageSettingsPage : PrismPageWithNavigationHeaderBase
    {
        #region Layout

        /// <summary>
        /// Assigned only in InitializeComponent, so these three fields are null until it has run.
        /// </summary>
        private StackLayout VolumeSettingsStackLayout;
        private StackLayout PositionIndicatorSettingsStackLayout;
        private Grid CalibrationGrid;

        /// <summary>
        /// Resources is replaced before any control is built so that "SliderLabelStyle" exists by
        /// the time CreateVolumeSlider looks it up through StaticResource.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            var sliderLabelStyle = new Style(typeof(Label));
            sliderLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = StaticResource("FontSizeSmall") });
            Resources.Add("SliderLabelStyle", sliderLabelStyle);

            SetValue(PrismPageWithNavigationHeaderBase.HeaderProperty, new DefaultBackControl());

            var mainStackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(30)
            };

            // Volume
            VolumeSettingsStackLayout = new StackLayout();
            VolumeSettingsStackLayout.Children.Add(CreateTitleLabel("VolumeSettingsHeadline", new Thickness(0, 30, 0, 0)));

            var backingTrackStackLayout = CreateVolumeSlider("VolumeSettingsBackingTrack", "UserSettingsModel.PersistentUserSettings.AccompanimentVolume");
            backingTrackStackLayout.SetBinding(VisualElement.IsVisibleProperty, "SettingsModel.IsBackingTrackAvailable");
            VolumeSettingsStackLayout.Children.Add(backingTrackStackLayout);
            VolumeSettingsStackLayout.Children.Add(CreateVolumeSlider("VolumeSettingsMetronome", "UserSettingsModel.PersistentUserSettings.MetronomeVolume"));
            mainStackLayout.Children.Add(VolumeSettingsStackLayout);

            // Other settings
            mainStackLayout.Children.Add(CreateTitleLabel("SettingsOtherTitle", new Thickness(0, 20, 0, 0)));

            PositionIndicatorSettingsStackLayout = new StackLayout();
            PositionIndicatorSettingsStackLayout.Children.Add(CreateSwitchGrid(
                "MainPageSettingsPagePositionLineHeadline",
                "MainPageSettingsPagePositionLineDescription",
                "UserSettingsModel.PersistentUserSettings.PositionIndicatorLineBeatAnimated"));
            PositionIndicatorSettingsStackLayout.Children.Add(CreateSwitchGrid(
                "MainPageSettingsPagePositionBallHeadline",
                "MainPageSettingsPagePositionBallDescription",
                "UserSettingsModel.PersistentUserSettings.PositionIndicatorBallVisualized"));
            mainStackLayout.Children.Add(PositionIndicatorSettingsStackLayout);

            var expertModeGrid = CreateSwitchGrid(
                "MainPageSettingsPageExpertModeHeadline",
                "MainPageSettingsPageExpertModeDescription",
                "UserSettingsModel.PersistentUserSettings.ExpertModeActive");
            expertModeGrid.IsVisible = true;
            mainStackLayout.Children.Add(expertModeGrid);

            // Calibration
            CalibrationGrid = CreateSettingsGrid();
            var calibrationGestureRecognizer = new CustomGestureRecognizer();
            calibrationGestureRecognizer.SetBinding(CustomGestureRecognizer.CommandProperty, "NavigateToDelayCalibrationPageCommand", BindingMode.OneTime);
            CalibrationGrid.GestureRecognizers.Add(calibrationGestureRecognizer);
            AddHeadlineAndDescription(CalibrationGrid, "MainPageSettingsPageCalibrationHeadline", "MainPageSettingsPageCalibrationDescription");

            var arrowImage = new Image
            {
                Source = new FontImageSource
                {
                    FontFamily = (string)StaticResource("FontAwesomeRegular"),
                    Glyph = (string)StaticResource("fa-angle-right"),
                    Size = 18,
                    Color = (Color)StaticResource("ColorPigeonPostGray")
                }
            };
            Grid.SetColumn(arrowImage, 1);
            Grid.SetRowSpan(arrowImage, 2);
            CalibrationGrid.Children.Add(arrowImage);
            mainStackLayout.Children.Add(CalibrationGrid);

            Content = new ScrollView { Content = mainStackLayout };
        }

        /// <summary>
        /// FontSize is set locally next to the FontStyleH1 style, and a locally set value wins over
        /// a style setter, so the title uses FontSizeMedium whatever size that style sets.
        /// </summary>
        private Label CreateTitleLabel(string textKey, Thickness margin)
        {
            return new Label
            {
                Margin = margin,
                Text = Translate(textKey),
                Style = (Style)StaticResource("FontStyleH1"),
                FontSize = (double)StaticResource("FontSizeMedium"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
        }

        /// <summary>
        /// The caption label and the slider share one volumePath, so the percentage and the thumb
        /// position always show the same setting.
        /// </summary>
        private StackLayout CreateVolumeSlider(string textKey, string volumePath)
        {
            // The 20-unit top margin separates each slider block from the one above it.
            var stackLayout = new StackLayout { Margin = new Thickness(0, 20, 0, 0) };
            stackLayout.Children.Add(new Label
            {
                Text = Translate(textKey),
                FontFamily = (string)StaticResource("Lato-Bold"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            });

            // SliderLabelStyle is found in the page's own Resources, added at the start of
            // InitializeComponent, so calling this earlier would fall through to the application
            // lookup.
            var valueLabel = new Label { Style = (Style)StaticResource("SliderLabelStyle") };
            // The volume is shown rounded to a whole percent, so a value of 42.6 reads "43%".
            valueLabel.SetBinding(Label.TextProperty, volumePath, stringFormat: "{0:0}%");

            var slider = new TaltatraUiKitSlider();
            // The 0–100 range matches the percent text of the value label bound to the same path.
            slider.SetValue(TaltatraUiKitSlider.SafeMaximumProperty, 100d);
            slider.SetValue(TaltatraUiKitSlider.SafeMinimumProperty, 0d);
            slider.SetBinding(TaltatraUiKitSlider.SafeValueProperty, volumePath);

            // The value label is never added to the stack itself; it reaches the screen only
            // through SliderThumbLabel, together with the slider.
            stackLayout.Children.Add(new SliderThumbLabel
            {
                Label = valueLabel,
                Slider = slider
            });
            return stackLayout;
        }

        private Grid CreateSettingsGrid()
        {
            // Column 0 holds the headline in row 0 and the description in row 1. The auto-width
            // column 1 takes a control, such as a switch or an arrow, spanning both rows.
            return new Grid
            {
                Margin = new Thickness(0, 20, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
        }

        /// <summary>
        /// Both labels stay in the default column 0, leaving column 1 of a CreateSettingsGrid grid
        /// free for a control.
        /// </summary>
        private void AddHeadlineAndDescription(Grid grid, string headlineKey, string descriptionKey)
        {
            var headlineLabel = new Label
            {
                Text = Translate(headlineKey),
                FontFamily = (string)StaticResource("Lato-Bold"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(headlineLabel, 0);
            grid.Children.Add(headlineLabel);

            var descriptionLabel = new Label
            {
                Text = Translate(descriptionKey),
                FontSize = (double)StaticResource("FontSizeSmall"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(descriptionLabel, 1);
            grid.Children.Add(descriptionLabel);
        }

        /// <summary>
        /// Combines the shared grid, its two labels and a switch in column 1, bound to isOnPath.
        /// </summary>
        private Grid CreateSwitchGrid(string headlineKey, string descriptionKey, string isOnPath)
        {
            var grid = CreateSettingsGrid();
            AddHeadlineAndDescription(grid, headlineKey, descriptionKey);

            // The Start alignment keeps the switch level with the headline instead of centred
            // across both rows.
            var settingSwitch = new CustomSwitch { VerticalOptions = LayoutOptions.Start };
            Grid.SetColumn(settingSwitch, 1);
            Grid.SetRowSpan(settingSwitch, 2);
            // The property key is SfSwitch.IsOnProperty, so the value at isOnPath must be
            // something that property can hold, as with the PersistentUserSettings flags passed in
            // from InitializeComponent.
            settingSwitch.SetBinding(Syncfusion.XForms.Buttons.SfSwitch.IsOnProperty, isOnPath);
            grid.Children.Add(settingSwitch);
            return grid;
        }

        private static string Translate(string key)
        {
            // Goes through the markup extension so code-built labels resolve keys exactly as XAML
            // would.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Callers cast the result straight to string, double, Style or Color, so a key holding a
        /// value of another type throws InvalidCastException at the call site.
        /// </summary>
        private object StaticResource(string key)
        {
            // Page resources are checked first, then the application's. The application indexer
            // throws if the key exists in neither dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // This fallback needs Application.Current to be set while the page is built.
            return Application.Current.Resources[key];
        }

        #endregion
    }
}
