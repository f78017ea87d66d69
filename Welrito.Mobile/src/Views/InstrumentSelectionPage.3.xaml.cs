/*
 * Builds the instrument selection screen in code and binds every control to the page's view model.
 * A carousel of instrument groups drives the list below it: the carousel's current item is two-way
 * bound to the active group, and the list reads that group's instruments. The back, continue and
 * not-listed buttons only forward to view model commands. The continue button shows or hides with
 * a view model flag.
 */
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Logging;
using Welrito.Mobile.Model;
using Welrito.Mobile.Services;
using Welrito.Mobile.Styles;
using Welrito.Mobile.Util;
using Welrito.Mobile.ViewModels;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [CanBeNavigatedTo]
    [CanBeNavigatedAway]
    [CanUseBackButton(CanBeUsedDirectly = true)]
    public partial class InstrumentSelectionPage : PrismPageBase
    {
        public InstrumentSelectionPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the Content that BuildLayout assigns at the end
            // is the content left on the page.
            BuildLayout();
        }

        private void BuildLayout()
        {
            // The carousel item template reads this reference when each item is created, so it
            // must be set before any item is realized.
            CurrentInstrumentSelectionPage = this;

            // The command binding resolves against the page's BindingContext, so it does nothing
            // until a view model is attached.
            var backButton = new Button { Text = "Back" };
            backButton.SetBinding(Button.CommandProperty, nameof(InstrumentSelectionPageViewModel.GoBackCommand));

            indicatorView = new IndicatorView
            {
                HorizontalOptions = LayoutOptions.Center
            };

            carouselView = new CarouselView
            {
                IndicatorView = indicatorView,
                ItemTemplate = new DataTemplate(() =>
                {
                    var groupLabel = new Label
                    {
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    // Each item is a group object, so "." binds the label to the whole item rather
                    // than to one of its properties.
                    groupLabel.SetBinding(Label.TextProperty, ".");
                    // Inside the template the binding context is the group, so the scale is taken
                    // from BindingContext.MinScale on the page, which is the view model.
                    groupLabel.SetBinding(VisualElement.ScaleProperty, new Binding(
                        "BindingContext." + nameof(InstrumentSelectionPageViewModel.MinScale),
                        source: CurrentInstrumentSelectionPage));
                    return groupLabel;
                })
            };
            carouselView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(
                nameof(InstrumentSelectionPageViewModel.InstrumentGroups), BindingMode.TwoWay));
            // Two-way, so swiping the carousel updates ActiveInstrumentGroupModel, and setting it
            // in the view model moves the carousel.
            carouselView.SetBinding(CarouselView.CurrentItemProperty, new Binding(
                nameof(InstrumentSelectionPageViewModel.ActiveInstrumentGroupModel), BindingMode.TwoWay));

            var instrumentsView = new CollectionView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var instrumentLabel = new Label();
                    instrumentLabel.SetBinding(Label.TextProperty, ".");
                    return instrumentLabel;
                })
            };
            // The path goes through the active group, so the list changes whenever the carousel's
            // current group changes.
            instrumentsView.SetBinding(ItemsView.ItemsSourceProperty,
                nameof(InstrumentSelectionPageViewModel.ActiveInstrumentGroupModel) + "." + nameof(InstrumentGroupModel.Instruments));

            var continueButton = new Button { Text = "Continue" };
            continueButton.SetBinding(Button.CommandProperty, nameof(InstrumentSelectionPageViewModel.ContinueCommand));
            continueButton.SetBinding(VisualElement.IsVisibleProperty, nameof(InstrumentSelectionPageViewModel.ShowContinueButton));

            var instrumentNotListedButton = new Button { Text = "My instrument is not listed" };
            instrumentNotListedButton.SetBinding(Button.CommandProperty, nameof(InstrumentSelectionPageViewModel.InstrumentNotListedCommand));

            // Rows 1 and 3 are both Star, so the carousel and the instrument list split the
            // leftover height equally. The Auto rows size to their buttons and indicator.
            var layout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            // Arguments are column then row, so all six views stack in column 0, one per row.
            layout.Children.Add(backButton, 0, 0);
            layout.Children.Add(carouselView, 0, 1);
            layout.Children.Add(indicatorView, 0, 2);
            layout.Children.Add(instrumentsView, 0, 3);
            layout.Children.Add(continueButton, 0, 4);
            layout.Children.Add(instrumentNotListedButton, 0, 5);

            Content = layout;
        }
    }
}
