/*
 * Builds, entirely in code, a centered white popup card with localized text: a headline, a
 * description, a toggle row and a confirmation button. The constructor calls Build once, which
 * stacks the views from the helper methods inside a rounded frame and makes that frame the page
 * content. The toggle and the button keep no state of their own; they bind by name to
 * ExpertModeActive and GotItCommand on whatever binding context the page gets. The two overrides
 * stop background taps and the back key from dismissing the popup.
 */
using System;
using Prism;
using Welrito.Mobile.Views.Base;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Welrito.Mobile.Helper.ResxHelper;
using static Welrito.Mobile.Theming.AppResourcesExtensions;

namespace Welrito.Mobile.Views.MainPage
{
    public class MainPageExpertHintPopupPage : PrismPopupPageBase
    {
        public MainPageExpertHintPopupPage()
        {
            // The views are created before any binding context is set; the name-based bindings
            // resolve once a context arrives.
            Build();
        }

        private void Build()
        {
            var mainContentFrame = new Frame
            {
                Background = Brush.White,

                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 300D,
                Margin = 20D,
                Padding = 30D,

                HasShadow = false,
                CornerRadius = 20

            };

            // The order of Children is the display order from top to bottom, with 30 units between
            // each pair.
            var stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 30D,
                Children =
                {
                    CreateHeadline(),

                    CreateDescription(),

                    CreateSwitchSection(),
                    CreateGotItButton()
                }
            };

            mainContentFrame.Content = stackLayout;
            Content = mainContentFrame;
        }



        #region Layout Helpers

        private static View CreateHeadline()
        {
            return new Label
            {
                Text = Localize("MainPageExpertHintPopupPageHeadline"),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = Application.Current.Resources.GetResource<Style>("FontStyleH1"),
            };
        }

        /// <summary>
        /// Unlike the headline, no explicit style is set here, so this label keeps the default text
        /// appearance.
        /// </summary>
        private View CreateDescription()
        {
            return new Label
            {
                Text = Localize("MainPageExpertHintPopupPageDescription"),
                HorizontalTextAlignment = TextAlignment.Center
            };
        }

        private static View CreateSwitchSection()
        {
            // The Star column gives the label all remaining width, and the Auto column shrinks to
            // the switch, so the switch sits at the right edge of the row.
            var layout = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = GridLength.Star},
                    new ColumnDefinition{Width = GridLength.Auto},
                }
            };

            // Both texts go in one label as spans joined by a newline, so they wrap together
            // within the first column while keeping different styles.
            var label = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span {Text = Localize("MainPageExpertHintPopupPageToggleLabel"), Style = Application.Current.Resources.GetResource<Style>("FontStyleH3")},
                        new Span {Text = Environment.NewLine},
                        new Span
                        {
                            Text = Localize("MainPageExpertHintPopupPageToggleDescription"),
                            FontSize = Application.Current.Resources.GetResource<double>("FontSizeSmall")
                        }
                    },

                }
            };

            var switchSection = new CustomControls.CustomSwitch();
            // nameof only supplies the path string; the binding resolves against the page's
            // runtime binding context, not that view model type.
            switchSection.SetBinding(Syncfusion.XForms.Buttons.SfSwitch.IsOnProperty, nameof(Core.ViewModels.MainPage.MainPageExpertHintPopupPageViewModel.ExpertModeActive));

            layout.Children.Add(label, 0, 0);
            layout.Children.Add(switchSection, 1, 0);

            return layout;
        }

        private static View CreateGotItButton()
        {
            // BasedOn pulls shared button settings from application resources; only the text is
            // set here.
            var button = new CustomControls.Buttons.WithConfig.CustomButton
            {
                HorizontalOptions = LayoutOptions.Center,
                ButtonConfig = new CustomControls.Buttons.WithConfig.Config.ContainedButtonConfiguration
                {
                    Text = Localize("MainPageExpertHintPopupPageGotItButton"),
                    BasedOn = Application.Current.Resources.GetResource<CustomControls.Buttons.WithConfig.Config.ButtonConfiguration>("DefaultSmallContainedButtonConfig")
                },
            };
            button.SetBinding(CustomControls.Buttons.WithConfig.CustomButton.CommandProperty, nameof(Core.ViewModels.MainPage.MainPageExpertHintPopupPageViewModel.GotItCommand));

            return button;
        }

        #endregion Layout Helpers


        protected override bool OnBackgroundClicked()
        {
            // Returning false means a tap outside the card does not close the popup.
            return false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so it does not close the popup.
            return true;
        }
    }
}
