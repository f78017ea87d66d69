/*
 * Builds the separator row that heads each date group of chat messages. A template set on the
 * chat's TimeBreakTemplate replaces the built-in view; a selector there is asked for the template
 * for this item. Otherwise the group key is parsed as an invariant d/M/yyyy date. A three-column
 * grid is then built, with a centred rounded label between two one-pixel lines. Colours and fonts
 * are bound to the chat's ChatStyle and the background to the chat, so later style changes reach
 * the rows already built.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Chat.Helpers;
using Syncfusion.Maui.DataSource.Extensions;
using System;
using System.Globalization;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// TimeBreakTemplateSelector.
    /// </summary>
    internal partial class TimeBreakTemplateSelector : DataTemplateSelector
    {
        #region Constructor

        /// <summary>
        /// The chat passed in is kept for every later selection, both for its custom template and
        /// for the style bindings.
        /// </summary>
        public TimeBreakTemplateSelector(SfChat chat)
        {
            this.chat = chat;
        }

        #endregion

        #region Overrides

        /// <inheritdoc/>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // To set custom TimeBreakTemplate
            if (chat.TimeBreakTemplate != null)
            {
                if (chat.TimeBreakTemplate is DataTemplateSelector)
                {
                    // A selector is not a usable template by itself, so it is asked to resolve one
                    // for this item and container.
                    return (chat.TimeBreakTemplate as DataTemplateSelector)?.SelectTemplate(item, container);
                }

                return chat.TimeBreakTemplate;
            }

            // With no custom template, the item is expected to be a date group whose key text is
            // in d/M/yyyy form, the same format the group sort comparer parses.
            var result = item as GroupResult;
            var date = ((object)result!.Key).ToString();
            var dateTime = DateTime.ParseExact(date!, "d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // The format pads the day to two digits and spells out the month name in the current
            // culture, while the key itself was parsed with the invariant culture.
            var time = string.Format("{0:dd MMMM yyyy}", dateTime);
            {
                {
                    // Grid
                    var grid = new SfGrid()
                    {
                        Padding = new Thickness(0, 8, 0, 8),
                    };

                    grid.SetBinding(SfGrid.BackgroundProperty, new Binding(nameof(chat.Background), source: chat));
                    // The two star columns split the leftover width equally, so the auto-sized
                    // date label stays centred between the lines.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                    // Default grid column colors
                    SfStackLayout leftSideStackLayout = new SfStackLayout()
                    {
                        HeightRequest = 1,
                        Margin = DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS ? new Thickness(60, 0, 0, 0) : new Thickness(132, 0, 0, 0),
                    };

                    // A one-unit-high layout whose background is the stroke colour draws the left
                    // line.
                    leftSideStackLayout.SetBinding(SfStackLayout.BackgroundProperty, new Binding(nameof(chat.ChatStyle.TimeBreakViewStroke), source: chat.ChatStyle));

                    // Text content
                    SfBorder dateView = new SfBorder
                    {
                        HeightRequest = 24,
                        StrokeShape = new RoundRectangle() { CornerRadius = 25 },
                        StrokeThickness = 1,
                    };

                    var messageDateView = new SfLabel()
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = new Thickness(12, 0, 12, 0),
                        CharacterSpacing = 0.5,
                    };

                    // The 8 unit side margins keep the label from touching the lines on either
                    // side.
                    dateView.Margin = new Thickness(8, 0, 8, 0);
                    dateView.Content = messageDateView;

                    SfStackLayout rightSideStackLayout = new SfStackLayout()
                    {
                        HeightRequest = 1,
                        Margin = DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS ? new Thickness(0, 0, 60, 0) : new Thickness(0, 0, 132, 0),
                    };
                    rightSideStackLayout.SetBinding(SfStackLayout.BackgroundProperty, new Binding(nameof(chat.ChatStyle.TimeBreakViewStroke), source: chat.ChatStyle));

                    Grid.SetColumn(leftSideStackLayout, 0);
                    Grid.SetColumn(dateView, 1);
                    Grid.SetColumn(rightSideStackLayout, 2);
                    grid.Children.Add(leftSideStackLayout);
                    grid.Children.Add(dateView);
                    grid.Children.Add(rightSideStackLayout);

                    // The border's fill and outline follow the ChatStyle values. The label below
                    // takes its text colour, font attributes, size and family from ChatStyle as
                    // well.
                    dateView.SetBinding(SfBorder.BackgroundProperty, new Binding(nameof(chat.ChatStyle.TimeBreakViewBackground), source: chat.ChatStyle));
                    dateView.SetBinding(SfBorder.StrokeProperty, new Binding(nameof(chat.ChatStyle.TimeBreakViewStroke), source: chat.ChatStyle));
                    messageDateView.SetBinding(SfLabel.TextColorProperty, new Binding(nameof(chat.ChatStyle.TimeBreakViewTextColor), source: chat.ChatStyle));
                    messageDateView.SetBinding(SfLabel.FontAttributesProperty, new Binding(nameof(chat.ChatStyle.TimeBreakViewFontAttributes), source: chat.ChatStyle));
                    messageDateView.SetBinding(SfLabel.FontSizeProperty, new Binding(nameof(chat.ChatStyle.TimeBreakViewFontSize), source: chat.ChatStyle));
                    messageDateView.SetBinding(SfLabel.FontFamilyProperty, new Binding(nameof(chat.ChatStyle.TimeBreakViewFontFamily), source: chat.ChatStyle));

                    // The label is transparent so that the border's background shows through
                    // behind the text.
                    messageDateView.BackgroundColor = Colors.Transparent;

                    // Only the date part is compared, so any message group dated the current day
                    // shows the localized word for "Today" instead of the formatted date.
                    if (dateTime.Date == DateTime.Now.Date)
                    {
                        messageDateView.Text = SfChatResources.GetLocalizedString("Today");
                    }
                    else
                    {
                        messageDateView.Text = time;
                    }

                    // A new grid is built on each call, and the returned template gives back that
                    // same grid instance rather than building another one.
                    return new DataTemplate(() =>
                    {
                        return grid;
                    });
                }
            }
        }

        #endregion
    }
}
