using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// ChatMessageTemplateSelector.
    /// </summary>
    public partial class ChatMessageTemplateSelector : DataTemplateSelector
    {
        #region Properties

        /// <summary>
        /// Gets or sets the template for outgoing text messages.
        /// </summary>
        private DataTemplate? OutgoingTextMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for calendar messages.
        /// </summary>
        private DataTemplate? CalendarMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for date picker messages.
        /// </summary>
        private DataTemplate? DateTimeMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for incoming text messages.
        /// </summary>
        private DataTemplate? TextMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for time picker messages.
        /// </summary>
        private DataTemplate? TimePickerMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for incoming hyperlink messages.
        /// </summary>
        private DataTemplate? IncomingHyperlinkMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for outgoing hyperlink messages.
        /// </summary>
        private DataTemplate? OutgoingHyperlinkMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for incoming image messages.
        /// </summary>
        private DataTemplate? IncomingImageMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for outgoing image messages.
        /// </summary>
        private DataTemplate? OutgoingImageMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for card messages.
        /// </summary>
        private DataTemplate? CardMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for incoming date and time input messages.
        /// </summary>
        private DataTemplate? IncomingDateTimeInputMessageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for outgoing date and time input messages.
        /// </summary>
        private DataTemplate? OutgoingDateTimeInputMessageTemplate { get; set; }

        #endregion

        /// <inheritdoc/>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // To return empty template
            if (item == null)
            {
                // A null item gets no template at all rather than a fallback view.
                return null!;
            }
            else if (item is ICalendarMessage)
            {
                // This assumes every ICalendarMessage here is a CalendarMessage; any other
                // implementation makes the cast null and the next line throws.
                var message = item as CalendarMessage;
                if (message!.IsCalendarInput)
                {
                    // A calendar input message is laid out as outgoing only when its author is the
                    // same reference as the chat's current user; otherwise it uses the incoming
                    // layout.
                    if ((item as ITextMessage)?.Author == chat!.CurrentUser)
                    {
                        return OutgoingDateTimeInputMessageTemplate!;
                    }

                    return IncomingDateTimeInputMessageTemplate!;
                }
                else
                {
                    // Return CalendarMessageTemplate
                    return CalendarMessageTemplate!;
                }
            }
            else if (item is IDatePickerMessage)
            {
                // This assumes every IDatePickerMessage here is a DatePickerMessage, because the
                // flag read next exists only on that class.
                var message = item as DatePickerMessage;
                if (message!.IsDatePickerInput)
                {
                    // Date picker input follows the same sender rule as calendar input and shares
                    // the same date and time input templates.
                    if ((item as ITextMessage)?.Author == chat!.CurrentUser)
                    {
                        return OutgoingDateTimeInputMessageTemplate!;
                    }

                    return IncomingDateTimeInputMessageTemplate!;
                }
                else
                {
                    // Return DateTimeMessageTemplate
                    return DateTimeMessageTemplate!;
                }
            }
            else if (item is ITimePickerMessage)
            {
                // This assumes every ITimePickerMessage here is a TimePickerMessage, because
                // IsTimePickerInput is internal to that class.
                var message = item as TimePickerMessage;
                if (message!.IsTimePickerInput)
                {
                    // Time picker input also reuses the shared date and time input templates,
                    // split only by whether the author is the current user.
                    if ((item as ITextMessage)?.Author == chat!.CurrentUser)
                    {
                        return OutgoingDateTimeInputMessageTemplate!;
                    }

                    return IncomingDateTimeInputMessageTemplate!;
                }
                else
                {
                    // Return TimePickerMessageTemplate
                    return TimePickerMessageTemplate!;
                }
            }
            else if (item is IHyperlinkMessage)
            {
                // Return IncomingHyperlinkMessageTemplate
                ITextMessage message = item as ITextMessage;
                // The hyperlink check comes before the text check, so a link message that is also
                // an ITextMessage gets the link layout.
                if (message!.Author == chat!.CurrentUser)
                {
                    // Return OutgoingHyperlinkMessageTemplate
                    return OutgoingHyperlinkMessageTemplate!;
                }

                return IncomingHyperlinkMessageTemplate!;
            }
            else if (item is ICardMessage)
            {
                // Return CardMessageTemplate
                return CardMessageTemplate!;
            }
            else if (item is IImageMessage)
            {
                // Return IncomingImageMessageTemplate
                ITextMessage message = item as ITextMessage;
                // The image check also comes before the text check, for the same reason.
                if (message!.Author == chat!.CurrentUser)
                {
                    // Return OutgoingImageMessageTemplate
                    return OutgoingImageMessageTemplate!;
                }

                return IncomingImageMessageTemplate!;
            }
            else if (item is ITextMessage)
            {
                // Return IncomingTextMessageTemplate
                ITextMessage message = item as ITextMessage;
                // Plain text is the last typed case, so a message matching an earlier interface
                // never reaches it.
                if (message!.Author == chat!.CurrentUser)
                {
                    // Return OutgoingTextMessageTemplate
                    return OutgoingTextMessageTemplate!;
                }

                return TextMessageTemplate!;
            }

            // An item of no known message kind becomes its own view, so the item must itself be a
            // view.
            return new DataTemplate(() =>
            {
                return item;
            });
        }
    }
}
