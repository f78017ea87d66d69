/*
 * Builds the popup that suggests remedies for audio recognition problems, entirely in code. The
 * layout is a rounded white border around a scroll view stacking a header, four icon-and-text hint
 * rows, a backing-track switch and two buttons. CreatePopupContainer calls the other Create
 * methods to build those sections in order. The container's width is capped at 360 by
 * CalculateContainerWidth, which runs when a screen size is allocated and when the container's own
 * size changes. Icon labels are collected in _disposableControls, and SafeDestroy disposes them
 * and detaches the size handler.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Welrito.Common;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.CustomControls.IconFontControls.Controls;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Welrito.Mobile.ViewModels.MainPage;
using Welrito.Mobile.Views.Base;
using Syncfusion.Maui.Buttons;
using Thickness = Microsoft.Maui.Thickness;
using View = Microsoft.Maui.Controls.View;

namespace Welrito.Mobile.Views.MainPage;

public partial class MainPageAudioRecognitionIssuePopupPage : PrismPopupPageBase
{
    //overrides
    protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
    {
        // The page's Width changes with the screen, so the container's width cap is recomputed
        // from the new value.
        CalculateContainerWidth();
    }

    //eventhandler
    private void ContainerOnSizeChanged(object sender, EventArgs e)
    {
        // The stored previous width and height are passed by reference, so the extension can
        // compare them with the current size and update them between events; the width is
        // recomputed only when it returns true.
        if (_container.IsSizeAllocated(ref _previousContainerWidth, ref _previousContainerHeight))
        {
            CalculateContainerWidth();
        }
    }

    /// <summary>
    /// Clamps the container's requested width to the page width minus the container's horizontal
    /// margin, with an upper bound of 360. Example: a 412-wide page gives 412 - 40 = 372, which is
    /// capped to 360; a 360-wide page gives 320, which is used as is.
    /// </summary>
    private void CalculateContainerWidth()
    {
        // HorizontalThickness is left plus right margin, which is 20 + 20 = 40 for the border
        // built in CreatePopupContainer.
        double containerWidthMax = Width - (_container.Margin.HorizontalThickness);

        if (containerWidthMax > 360)
        {
            _container.WidthRequest = 360;
        }
        else
        {
            _container.WidthRequest = containerWidthMax;
        }
    }

    //init
    private Border CreatePopupContainer()
    {
        // Centered both ways with 20 margin on top and sides but none at the bottom; its
        // WidthRequest is set later by CalculateContainerWidth, not here.
        Border popupContainer = new()
        {
            BackgroundColor = Colors.White,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Margin = new Thickness(20, 20, 20, 0),
            StrokeShape = new RoundRectangle
            {
                CornerRadius = 20
            }
        };

        // Scrolling lets the content stay reachable when it is taller than the screen; both
        // scrollbars are hidden, so there is no visual cue that it scrolls.
        ScrollView containerScrollView = new()
        {
            Orientation = ScrollOrientation.Vertical,
            VerticalScrollBarVisibility = ScrollBarVisibility.Never,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center
        };

        // The same MainRegionsSpacing value is used for the inner padding and the gap between
        // sections, so edges and gaps look equal.
        VerticalStackLayout containerStackLayout = new()
        {
            Padding = MainRegionsSpacing,
            Spacing = MainRegionsSpacing
        };

        // The order of these four Add calls is the top-to-bottom order of the sections inside the
        // popup.
        containerStackLayout.Children.Add(CreateHeaderStackLayout());
        containerStackLayout.Children.Add(CreateSolutionsGrid());
        containerStackLayout.Children.Add(CreateBackingTrackToggleSection());
        containerStackLayout.Children.Add(CreateBottomLayout());

        containerScrollView.Content = containerStackLayout;

        popupContainer.Content = containerScrollView;

        return popupContainer;
    }

    /// <summary>
    /// Header stack of image, headline and description, separated by HeaderElementsSpacing.
    /// </summary>
    private VerticalStackLayout CreateHeaderStackLayout()
    {
        VerticalStackLayout stackLayout = new VerticalStackLayout
        {
            Spacing = HeaderElementsSpacing
        };

        stackLayout.Children.Add(CreateHeaderImage());
        stackLayout.Children.Add(CreateHeadline());
        stackLayout.Children.Add(CreateDescription());

        return stackLayout;
    }

    private Grid CreateSolutionsGrid()
    {
        // The Star, Auto, Star columns center the hint rows: each hint sits in the middle Auto
        // column and the two Star columns split any leftover width equally. There is one Auto row
        // per hint.
        Grid solutionsGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition
                {
                    Width = GridLength.Star
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = GridLength.Star
                }
            },
            RowDefinitions =
            {
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                }
            },
            RowSpacing = 15
        };

        // Grid.Add takes the column before the row, so every hint goes into column 1, in rows 0
        // through 3.
        solutionsGrid.Add(CreatePlayInQuietPlaceHintSection(), 1, 0);
        solutionsGrid.Add(CreatePlayInLandscapeHintSection(), 1, 1);
        solutionsGrid.Add(CreateBackingTrackHintSection(), 1, 2);
        solutionsGrid.Add(CreateHeadphoneHintSection(), 1, 3);

        return solutionsGrid;
    }

    /// <summary>
    /// Places the two action buttons side by side at the bottom of the popup.
    /// </summary>
    private static Grid CreateBottomLayout()
    {
        // The Auto column is as wide as the "don't show again" button needs; the Star column gives
        // all remaining width to the "got it" button, which fills it.
        Grid bottomLayout = new Grid
        {
            ColumnSpacing = 15,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)
            },
            HorizontalOptions = LayoutOptions.Fill
        };

        bottomLayout.Add(CreateDontShowAgainButton(), 0, 0);
        bottomLayout.Add(CreateGotItButton(), 1, 0);

        return bottomLayout;
    }

    /// <summary>
    /// Draws a thin separator line above a row that pairs a two-line caption with a switch.
    /// </summary>
    private static Grid CreateBackingTrackToggleSection()
    {
        // The line is drawn with a 0.5-high black BoxView and not a border stroke, so its height
        // must match the first row's height.
        BoxView separator = new BoxView
        {
            BackgroundColor = ColorLoader.ColorBlack.FormsColor,
            HeightRequest = 0.5d
        };

        // Row 0 holds the separator and row 1 holds the caption and switch. The caption takes the
        // Star column and the switch keeps its own width in the Auto column.
        Grid backingTrackToggleSection = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition
                {
                    Width = GridLength.Star
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                }
            },
            RowDefinitions =
            {
                new RowDefinition
                {
                    // A double converts implicitly to an absolute GridLength, so this row is
                    // exactly 0.5 high to fit the separator.
                    Height = 0.5d
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                }
            },
            RowSpacing = HeaderElementsSpacing
        };

        // The three spans produce a title in the H3 style, a line break, and a subtitle in the
        // smaller Micro style, all in one label.
        Label backingTrackToggleText = new Label
        {
            FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        // The null-forgiving operator assumes Application.Current is set whenever
                        // this page is built; the same assumption holds for each style and
                        // configuration lookup below.
                        Text = ResxHelper.Localize("MainPageAudioRecognitionIssuePopupPageBackgroundMusicToggleTitle"),
                        Style = Application.Current!.Resources.GetResource<Style>("FontStyleH3")
                    },
                    new Span
                    {
                        Text = $"{Environment.NewLine}"
                    },
                    new Span
                    {
                        Text = ResxHelper.Localize("MainPageAudioRecognitionIssuePopupPageBackgroundMusicToggleSubtitle"),
                        Style = Application.Current!.Resources.GetResource<Style>("FontStyleMicro")
                    }
                }
            }
        };

        // The switch's on state comes from a binding to the string path "BackingTrackActive",
        // which is resolved against the page's binding context at runtime.
        CustomSwitch backingTrackToggle = new CustomSwitch();
        backingTrackToggle.SetBinding(SfSwitch.IsOnProperty, "BackingTrackActive");

        backingTrackToggleSection.Add(separator, 0, 0);
        // Without the column span the separator would only cover the caption column and stop short
        // of the switch.
        Grid.SetColumnSpan(separator, 2);
        backingTrackToggleSection.Add(backingTrackToggleText, 0, 1);
        backingTrackToggleSection.Add(backingTrackToggle, 1, 1);

        return backingTrackToggleSection;
    }

    /// <summary>
    /// Fixed 120 by 120 image on a light gray background; AspectFit scales the graphic to fit
    /// inside that box without cropping.
    /// </summary>
    private static Image CreateHeaderImage()
    {
        Image headerImage = new Image
        {
            HorizontalOptions = LayoutOptions.Center,
            Aspect = Aspect.AspectFit,
            BackgroundColor = ColorLoader.ColorLightGray.FormsColor,
            Source = "audio_recognition_issue_graphic.png",
            WidthRequest = 120,
            HeightRequest = 120
        };

        return headerImage;
    }

    private static Label CreateHeadline()
    {
        Label headline = new Label
        {
            Text = ResxHelper.Localize("MainPageAudioRecognitionIssuePopupPageTitle"),
            Style = Application.Current!.Resources.GetResource<Style>("FontStyleH1"),
            HorizontalTextAlignment = TextAlignment.Center
        };

        return headline;
    }

    private static Label CreateDescription()
    {
        Label description = new Label
        {
            Text = ResxHelper.Localize("MainPageAudioRecognitionIssuePopupPageSubtitle"),
            HorizontalTextAlignment = TextAlignment.Center
        };

        return description;
    }

    /// <summary>
    /// Each of the four hint builders returns a two-column grid: an icon in a column of fixed
    /// IconCellWidth, then a Star column with the localized text in the H3 style. The shared icon
    /// width keeps the texts of all four rows aligned.
    /// </summary>
    private Grid CreatePlayInQuietPlaceHintSection()
    {
        IconFontLabel icon = new IconFontLabel
        {
            Text = "fa-deaf",
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center,
            FontSize = IconSize
        };

        Label label = new Label
        {
            FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        Text = ResxHelper.Localize("MainPageAudioRecognitionIssuePopupPageQuietEnvironmentHint"),
                        Style = Application.Current!.Resources.GetResource<Style>("FontStyleH3")
                    }
                }
            }
        };

        Grid solution = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition
                {
                    Width = new GridLength(IconCellWidth)
                },
                new ColumnDefinition
                {
                    Width = GridLength.Star
                }
            }
        };

        solution.Add(icon, 0, 0);
        solution.Add(label, 1, 0);

        // Registered so that SafeDestroy disposes the icon when the page is torn down; every hint
        // builder does the same with its icon.
        _disposableControls.Add(icon);

        return solution;
    }

    private Grid CreatePlayInLandscapeHintSection()
    {
        // Same icon setup as the other hints, but rotated by -90 degrees so that the phone glyph
        // appears lying sideways.
        IconFontLabel icon = new IconFontLabel
        {
            Text = "fa-mobile",
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center,
            FontSize = IconSize,
            Rotation = -90
        };

        Label label = new Label
        {
            FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        Text = ResxHelper.Localize("MainPageAudioRecognitionIssuePopupPageLandscapeHint"),
                        Style = Application.Current!.Resources.GetResource<Style>("FontStyleH3")
                    }
                }
            }
        };

        Grid solution = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition
                {
                    Width = new GridLength(IconCellWidth)
                },
                new ColumnDefinition
                {
                    Width = GridLength.Star
                }
            }
        };
        // Here the icon is registered before it is added to the grid; the order has no effect
        // because both steps only put the icon into collections.
        _disposableControls.Add(icon);

        solution.Add(icon, 0, 0);
        solution.Add(label, 1, 0);

        return solution;
    }

    /// <summary>
    /// Text-and-icon row for the hint about background music.
    /// </summary>
    private Grid CreateBackingTrackHintSection()
    {
        IconFontLabel icon = new IconFontLabel
        {
            Text = "fa-volume-off",
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center,
            FontSize = IconSize
        };

        Label label = new Label
        {
            FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        Text = ResxHelper.Localize("MainPageAudioRecognitionIssuePopupPageBackgroundMusicHint"),
                        Style = Application.Current!.Resources.GetResource<Style>("FontStyleH3")
                    }
                }
            }
        };

        Grid solution = new Grid()
        {
            ColumnDefinitions =
            {
                new ColumnDefinition
                {
                    Width = new GridLength(IconCellWidth)
                },
                new ColumnDefinition
                {
                    Width = GridLength.Star
                }
            }
        };

        _disposableControls.Add(icon);
        solution.Add(icon, 0, 0);
        solution.Add(label, 1, 0);
        return solution;
    }

    /// <summary>
    /// Text-and-icon row for the hint about headphones.
    /// </summary>
    private Grid CreateHeadphoneHintSection()
    {
        IconFontLabel icon = new IconFontLabel
        {
            Text = "fa-headphones",
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center,
            FontSize = IconSize
        };

        Label label = new Label
        {
            FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        Text = ResxHelper.Localize("MainPageAudioRecognitionIssuePopupPageHeadphoneHint"),
                        Style = Application.Current!.Resources.GetResource<Style>("FontStyleH3")
                    }
                }
            }
        };

        Grid solution = new Grid()
        {
            ColumnDefinitions =
            {
                new ColumnDefinition
                {
                    Width = new GridLength(IconCellWidth)
                },
                new ColumnDefinition
                {
                    Width = GridLength.Star
                }
            }
        };

        _disposableControls.Add(icon);
        solution.Add(icon, 0, 0);
        solution.Add(label, 1, 0);
        return solution;
    }

    /// <summary>
    /// The primary, filled button. It fills the Star column of the bottom grid.
    /// </summary>
    private static CustomButton CreateGotItButton()
    {
        CustomButton button = new CustomButton
        {
            ButtonConfig = new ContainedButtonConfiguration
            {
                Text = ResxHelper.Localize("MainPageAudioRecognitionIssuePopupPageGotItButton"),
                BasedOn = Application.Current!.Resources.GetResource<ButtonConfiguration>("DefaultSmallContainedButtonConfig")
            },
            HorizontalOptions = LayoutOptions.Fill
        };

        // The command is bound by the path string "GoBackCommand", so renaming that property
        // breaks the button without a compile error.
        button.SetBinding(CustomButton.CommandProperty, "GoBackCommand");
        return button;
    }

    /// <summary>
    /// Outlined secondary button with a purple border layered on the default small outlined
    /// configuration. It sits in the Auto column, so its text sets the width of that column.
    /// </summary>
    private static CustomButton CreateDontShowAgainButton()
    {
        CustomButton button = new CustomButton
        {
            ButtonConfig = new OutlinedButtonConfiguration
            {
                Text = ResxHelper.Localize("MainPageAudioRecognitionIssuePopupPageDontShowAgainButton"),
                BasedOn = Application.Current!.Resources.GetResource<ButtonConfiguration>("DefaultSmallOutlinedButtonConfig"),
                BorderColor = ColorLoader.ColorPurple.FormsColor
            }
        };

        // Bound by the path string "DontShowAgainCommand"; like the other bindings here, the path
        // is not checked at compile time.
        button.SetBinding(CustomButton.CommandProperty, "DontShowAgainCommand");
        return button;
    }

    /// <summary>
    /// Teardown: disposes each registered icon, empties the list so a repeated call has nothing
    /// left to dispose, and detaches the size handler attached to _container.
    /// </summary>
    protected override void SafeDestroy()
    {
        foreach (IDisposable disposableControl in _disposableControls)
        {
            disposableControl.QuietDispose();
        }

        _disposableControls.Clear();
        // Detaching the handler stops ContainerOnSizeChanged from running and writing WidthRequest
        // after the page has been destroyed.
        _container.SizeChanged -= ContainerOnSizeChanged;
    }
}
