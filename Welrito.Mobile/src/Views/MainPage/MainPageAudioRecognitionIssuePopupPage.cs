/*
 * Builds a centered popup entirely in code, with no markup. A ScrollView holds a white, rounded
 * frame that stacks four regions from top to bottom: a header (image, headline, description), a
 * grid of four hint rows that each pair an icon glyph with text, a switch section, and a row of
 * two buttons. The constructor calls Build once, and every other method is a static factory whose
 * result is nested into its caller's layout. All visible text comes from resource keys through
 * Localize, and styles and button configurations are looked up by key in
 * Application.Current.Resources. The switch and both buttons get their data only through
 * string-path bindings against the page's binding context.
 */
using NLog;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.CustomControls.IconFontControls.Controls;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Welrito.Mobile.Views.Base;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.MainPage
{
    /// <summary>
    /// Popup page whose logger is the class logger passed to the PrismPopupPageBase constructor;
    /// its visual tree is fixed at construction and changes only through its three bindings.
    /// </summary>
    public class MainPageAudioRecognitionIssuePopupPage : PrismPopupPageBase
    {
        /// <summary>
        /// Used twice: as the frame's inner padding on all sides and as the vertical gap between
        /// the four main regions.
        /// </summary>
        private const double MainRegionsSpacing = 30;

        /// <summary>
        /// Gap between the header image, headline and description, and also the row spacing between
        /// the separator line and the switch row.
        /// </summary>
        private const double HeaderElementsSpacing = 10;

        private const double BottomElementsSpacing = 15;

        /// <summary>
        /// Vertical gap between consecutive hint rows in the solutions grid.
        /// </summary>
        private const double SolutionsSpacing = 15;

        /// <summary>
        /// Font size of each icon glyph in the hint rows.
        /// </summary>
        private const double IconSize = 18;

        /// <summary>
        /// Fixed width of the icon column in every hint row, so all hint texts start at the same
        /// horizontal offset; it exceeds IconSize by 22 - 18 = 4 units, giving each glyph a little
        /// side room.
        /// </summary>
        private const double IconCellWidth = 22;

        /// <summary>
        /// The tree is built synchronously here, before any binding context is assigned; the
        /// string-path bindings stay unresolved until a context is set on the page, which its
        /// children then inherit.
        /// </summary>
        public MainPageAudioRecognitionIssuePopupPage() : base(LogManager.GetCurrentClassLogger())
        {
            Build();
        }

        /// <summary>
        /// The frame sits inside a ScrollView so that on short screens or with large fonts the
        /// popup can scroll instead of being cut off.
        /// </summary>
        private void Build()
        {
            Content = new ScrollView
            {
                Content = CreatePopupFrame()
            };
        }

        /// <summary>
        /// Frame width is fixed at 300 with padding 30 per side, leaving 300 - 2 * 30 = 240 for
        /// content. The margin is 20 on the left, top and right and 0 at the bottom. The order of
        /// Children sets the top-to-bottom order of the regions, with 30 between each.
        /// </summary>
        private static View CreatePopupFrame()
        {
            return new Frame
            {
                Background = Brush.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 300,
                Margin = new Thickness(20, 20, 20, 0),
                Padding = MainRegionsSpacing,
                HasShadow = false,
                CornerRadius = 20,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = MainRegionsSpacing,
                    Children =
                    {
                        CreateHeaderStackLayout(),
                        CreateSolutionsGrid(),
                        CreateBackingTrackToggleSection(),
                        CreateBottomStackLayout(),
                    }
                }
            };
        }

        /// <summary>
        /// Vertical stack whose children appear in the order image, headline, description, 10
        /// apart.
        /// </summary>
        private static View CreateHeaderStackLayout()
        {
            return new StackLayout
            {
                Spacing = HeaderElementsSpacing,
                Children =
                {
                    CreateHeaderImage(),
                    CreateHeadline(),
                    CreateDescription(),
                }
            };
        }

        /// <summary>
        /// All four hint rows go in the middle column, index 1. That Auto column takes the width of
        /// the widest hint, and the two Star columns split what is left, so the block is centered
        /// as a whole while its rows stay left-aligned to each other. In each { view, column, row }
        /// entry the hint takes row 0 to 3, one per Auto row, so a new hint needs its own row
        /// definition and index.
        /// </summary>
        private static View CreateSolutionsGrid()
        {
            return new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Auto },
                    new ColumnDefinition() { Width = GridLength.Star },
                },
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition() { Height = GridLength.Auto },
                    new RowDefinition() { Height = GridLength.Auto },
                    new RowDefinition() { Height = GridLength.Auto },
                    new RowDefinition() { Height = GridLength.Auto },
                },
                RowSpacing = SolutionsSpacing,
                Children =
                {
                    { CreatePlayInQuietPlaceHintSection(), 1, 0 },
                    { CreatePlayInLandscapeHintSection(), 1, 1 },
                    { CreateBackingTrackHintSection(), 1, 2 },
                    { CreateHeadphoneHintSection(), 1, 3 },
                }
            };
        }

        /// <summary>
        /// Horizontal row of the outlined button followed by the contained button, 15 apart. The
        /// row fills the frame width, and the got-it button's FillAndExpand lets it take whatever
        /// width the other button leaves.
        /// </summary>
        private static View CreateBottomStackLayout()
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 15,
                Children =
                {
                    CreateDontShowAgainButton(),
                    CreateGotItButton(),
                }
            };
        }

        /// <summary>
        /// A thin separator line sits above a label and switch. Column 0 is Star so the label wraps
        /// within the remaining width, and column 1 is Auto so the switch keeps its natural size at
        /// the right edge. Row 0 is fixed at 0.5 to match the line's HeightRequest. The line's
        /// entry { view, left, right, top, bottom } = { 0, 2, 0, 1 } spans both columns of row 0,
        /// and the label and switch share row 1 below it.
        /// </summary>
        private static View CreateBackingTrackToggleSection()
        {
            var horizontalLine = new BoxView
            {
                BackgroundColor = ColorLoader.ColorBlack.FormsColor,
                HeightRequest = 0.5
            };
            // Title and subtitle are two spans of one Label, joined by a newline span, so they
            // wrap as a single block in the Star column while keeping separate H3 and Micro
            // styles.
            var backingTrackLabel = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            Text = "MainPageAudioRecognitionIssuePopupPageBackgroundMusicToggleTitle".Localize(),
                            Style = Application.Current.Resources.GetResource<Style>("FontStyleH3")
                        },
                        new Span { Text = System.Environment.NewLine },
                        new Span
                        {
                            Text = "MainPageAudioRecognitionIssuePopupPageBackgroundMusicToggleSubtitle".Localize(),
                            Style = Application.Current.Resources.GetResource<Style>("FontStyleMicro")
                        }
                    }
                }
            };
            // The switch is a CustomSwitch, yet its binding targets SfSwitch.IsOnProperty, so
            // CustomSwitch must be an SfSwitch for the binding to apply.
            var toggle = new CustomSwitch();
            // The path is a plain string; if the context has no "BackingTrackActive" property, the
            // mismatch only shows at runtime, as a binding that never updates.
            toggle.SetBinding(SfSwitch.IsOnProperty, "BackingTrackActive");
            return new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = 0.5},
                    new RowDefinition { Height = GridLength.Auto },
                },
                RowSpacing = HeaderElementsSpacing,
                Children =
                {
                    { horizontalLine,0,2,0,1 },
                    { backingTrackLabel,0,1 },
                    { toggle,1,1 },
                }
            };
        }

        /// <summary>
        /// AspectFit scales the graphic to fit inside the 120 by 120 box without cropping or
        /// distortion, and the image is centered horizontally in the header stack.
        /// </summary>
        private static View CreateHeaderImage()
        {
            return new FastImage
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                UseLegacyImageProcessing = false,
                Source = "audio_recognition_issue_graphic.png",
                WidthRequest = 120,
                HeightRequest = 120
            };
        }

        /// <summary>
        /// Headline uses the "FontStyleH1" resource style and is centered.
        /// </summary>
        private static View CreateHeadline()
        {
            return new Label
            {
                Style = Application.Current.Resources.GetResource<Style>("FontStyleH1"),
                Text = "MainPageAudioRecognitionIssuePopupPageTitle".Localize(),
                HorizontalTextAlignment = TextAlignment.Center
            };
        }

        /// <summary>
        /// Description keeps the default label style and only sets centered text alignment.
        /// </summary>
        private static View CreateDescription()
        {
            return new Label
            {
                Text = "MainPageAudioRecognitionIssuePopupPageSubtitle".Localize(),
                HorizontalTextAlignment = TextAlignment.Center
            };
        }

        /// <summary>
        /// Each hint row builds its own two-column grid: the fixed icon cell, then a Star text
        /// column that wraps the hint. The glyph is centered both ways in its cell, so glyphs of
        /// different widths line up on a common axis. The text sits in a single-span
        /// FormattedString, with the H3 style set on the span.
        /// </summary>
        private static View CreatePlayInQuietPlaceHintSection()
        {
            return new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(IconCellWidth) },
                    new ColumnDefinition { Width = GridLength.Star },
                },
                Children =
                {
                    {
                        new IconFontLabel
                        {
                            Text = "fa-deaf",
                            VerticalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            FontSize = IconSize
                        },
                        0,
                        0
                    },
                    {
                        new Label
                        {
                            FormattedText = new FormattedString
                            {
                                Spans =
                                {
                                    new Span
                                    {
                                        Text = "MainPageAudioRecognitionIssuePopupPageQuietEnvironmentHint".Localize(),
                                        Style = Application.Current.Resources.GetResource<Style>("FontStyleH3")
                                    }
                                }
                            }
                        },
                        1,
                        0
                    },
                }
            };
        }

        /// <summary>
        /// Same layout as the other hint rows, except the glyph is rotated by -90 degrees, so the
        /// phone icon is drawn turned sideways.
        /// </summary>
        private static View CreatePlayInLandscapeHintSection()
        {
            return new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(IconCellWidth) },
                    new ColumnDefinition { Width = GridLength.Star },
                },
                Children =
                {
                    {
                        new IconFontLabel
                        {
                            Text = "fa-mobile",
                            VerticalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            FontSize = IconSize,
                            Rotation = -90
                        },
                        0,
                        0
                    },
                    {
                        new Label
                        {
                            FormattedText = new FormattedString
                            {
                                Spans =
                                {
                                    new Span
                                    {
                                        Text = "MainPageAudioRecognitionIssuePopupPageLandscapeHint".Localize(),
                                        Style = Application.Current.Resources.GetResource<Style>("FontStyleH3")
                                    }
                                }
                            }
                        },
                        1,
                        0
                    },
                }
            };
        }

        /// <summary>
        /// Same icon-and-text layout as the other hint rows, with its own glyph key and resource
        /// key.
        /// </summary>
        private static View CreateBackingTrackHintSection()
        {
            return new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(IconCellWidth) },
                    new ColumnDefinition { Width = GridLength.Star },
                },
                Children =
                {
                    {
                        new IconFontLabel
                        {
                            Text = "fa-volume-off",
                            VerticalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            FontSize = IconSize
                        },
                        0,
                        0
                    },
                    {
                        new Label
                        {
                            FormattedText = new FormattedString
                            {
                                Spans =
                                {
                                    new Span
                                    {
                                        Text = "MainPageAudioRecognitionIssuePopupPageBackgroundMusicHint".Localize(),
                                        Style = Application.Current.Resources.GetResource<Style>("FontStyleH3")
                                    }
                                }
                            }
                        },
                        1,
                        0
                    },
                }
            };
        }

        /// <summary>
        /// Last hint row, in grid row 3, with the same icon-and-text layout.
        /// </summary>
        private static View CreateHeadphoneHintSection()
        {
            return new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(IconCellWidth) },
                    new ColumnDefinition { Width = GridLength.Star },
                },
                Children =
                {
                    {
                        new IconFontLabel
                        {
                            Text = "fa-headphones",
                            VerticalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            FontSize = IconSize
                        },
                        0,
                        0
                    },
                    {
                        new Label
                        {
                            FormattedText = new FormattedString
                            {
                                Spans =
                                {
                                    new Span
                                    {
                                        Text = "MainPageAudioRecognitionIssuePopupPageHeadphoneHint".Localize(),
                                        Style = Application.Current.Resources.GetResource<Style>("FontStyleH3")
                                    }
                                }
                            }
                        },
                        1,
                        0
                    },
                }
            };
        }

        /// <summary>
        /// Contained button whose configuration inherits from the
        /// "DefaultSmallContainedButtonConfig" resource through BasedOn and overrides only the
        /// text.
        /// </summary>
        private static View CreateGotItButton()
        {
            var gotItButton = new CustomButton
            {
                ButtonConfig = new ContainedButtonConfiguration
                {
                    Text = "MainPageAudioRecognitionIssuePopupPageGotItButton".Localize(),
                    BasedOn = Application.Current.Resources.GetResource<ButtonConfiguration>("DefaultSmallContainedButtonConfig")
                },
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Tapping runs the context's "GoBackCommand"; if the context has no such command, the
            // binding leaves the button without a command.
            gotItButton.SetBinding(CustomButton.CommandProperty, "GoBackCommand");
            return gotItButton;
        }

        /// <summary>
        /// Outlined button based on "DefaultSmallOutlinedButtonConfig", overriding its text and
        /// setting a purple border. With no HorizontalOptions it keeps its natural width next to
        /// the expanding got-it button.
        /// </summary>
        private static View CreateDontShowAgainButton()
        {
            var dontShowAgainButton = new CustomButton
            {
                ButtonConfig = new OutlinedButtonConfiguration
                {
                    Text = "MainPageAudioRecognitionIssuePopupPageDontShowAgainButton".Localize(),
                    BasedOn = Application.Current.Resources.GetResource<ButtonConfiguration>("DefaultSmallOutlinedButtonConfig"),
                    BorderColor = ColorLoader.ColorPurple.FormsColor
                }
            };
            // Tapping runs the context's "DontShowAgainCommand", resolved by path in the same way
            // as the got-it command.
            dontShowAgainButton.SetBinding(CustomButton.CommandProperty, "DontShowAgainCommand");
            return dontShowAgainButton;
        }
    }
}
