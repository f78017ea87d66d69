/*
 * Converters that decide whether a message's timestamp and author name are shown, plus one that
 * formats the timestamp. The visibility converters take the message as the value and a template as
 * the parameter, and find the message's predecessor in the chat's Messages list. They hide the
 * label when that predecessor has the same author, and for timestamps also the same formatted
 * time, so a run of messages shares one header. TimestampFormatConverter instead climbs from the
 * view it is given to the enclosing template to pick the format string. The two typing indicator
 * converter classes each return false from ConvertBack.
 */
using System;
using System.Linq;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Chat;
using Microsoft.Maui.Controls;
using Microsoft.Maui;

namespace Syncfusion.Maui.Chat.Internals
{
    //Converts the timestamp to visibility
    internal class TimestampVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The timestamp is hidden only when the previous message has the same author and both
        /// timestamps format to the same string with that side's format. Otherwise the side's
        /// ShowTimestamp setting decides.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //When the timestamp visibility is false, then the visibility of the timestamp is false. Else based on the date of its previous message.

            if (value != null)
            {
                // An OutgoingMessageTemplate parameter selects the outgoing settings; any other
                // parameter is read as a BaseMessageTemplate with incoming settings.
                OutgoingMessageTemplate? owt = parameter as OutgoingMessageTemplate;
                if (owt != null)
                {
                    SfChat? chat = owt.Chat;
                    if (chat != null && chat.ShowOutgoingMessageTimestamp)
                    {
                        ITextMessage message = value as ITextMessage;
                        int index = chat.Messages.IndexOf(message);
                        // Same lookup as the avatar converters: index 0 yields no previous
                        // message, and the -1 of a message missing from the list is clamped so
                        // that Messages[0] is compared.
                        ITextMessage previousMessage = index == 0 ? null : (chat.Messages[Math.Max(0, index - 1)] as ITextMessage);

                        //Return false, because the message date and the previous message date are same
                        if (previousMessage != null && previousMessage.Author != null && previousMessage.Author.Equals(message.Author) && (previousMessage.DateTime.ToString(chat.OutgoingMessageTimestampFormat) == message.DateTime.ToString(chat.OutgoingMessageTimestampFormat)))
                        {
                            // For example, with format "hh:mm tt", same-author messages at
                            // 10:05:10 and 10:05:50 both give "10:05 AM", so the second hides its
                            // timestamp; one at 10:06 shows it.
                            chat = null;
                            message = null;
                            previousMessage = null;
                            return false;
                        }
                        else
                        {
                            message = null;
                            previousMessage = null;
                            owt = null;
                            // ShowOutgoingMessageTimestamp is true on this path, so the timestamp
                            // is shown.
                            return chat?.ShowOutgoingMessageTimestamp;
                        }
                    }
                    else
                    {
                        // Returns null when there is no chat, otherwise false because the setting
                        // is off.
                        return chat?.ShowOutgoingMessageTimestamp;
                    }
                }
                else
                {
                    // Incoming path; the parameter must be a BaseMessageTemplate, whose Chat
                    // supplies IncomingMessageTimestampFormat for the comparison.
                    BaseMessageTemplate bmt = parameter as BaseMessageTemplate;
                    SfChat? chat = bmt.Chat;
                    if (chat != null && chat.ShowIncomingMessageTimestamp)
                    {
                        ITextMessage message = value as ITextMessage;
                        int index = chat.Messages.IndexOf(message);
                        ITextMessage previousMessage = index == 0 ? null : (chat.Messages[Math.Max(0, index - 1)] as ITextMessage);

                        //Return false, because the message date and the previous message date are same
                        if (previousMessage != null && previousMessage.Author != null && previousMessage.Author.Equals(message.Author) && (previousMessage.DateTime.ToString(chat.IncomingMessageTimestampFormat) == message.DateTime.ToString(chat.IncomingMessageTimestampFormat)))
                        {
                            chat = null;
                            message = null;
                            previousMessage = null;
                            return false;
                        }
                        else
                        {
                            message = null;
                            previousMessage = null;
                            bmt = null;
                            return chat?.ShowIncomingMessageTimestamp;
                        }
                    }
                    else
                    {
                        return chat?.ShowIncomingMessageTimestamp;
                    }
                }
            }
            else
                return false;
        }

        /// <summary>
        /// One-way conversion; returns false for any value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }

    //Converts the timestamp from datetime to string
    internal class TimestampFormatConverter : IValueConverter
    {
        /// <summary>
        /// The parameter is the view hosting the timestamp, and GetDesiredParent walks up to the
        /// enclosing template to reach its chat's format string. If no template or chat is found,
        /// the format is null, and DateTime.ToString(null) falls back to the general "G" pattern of
        /// the current culture.
        /// </summary>
        public object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                ITextMessage message = value as ITextMessage;
                OutgoingMessageTimestampView?  outgoing = parameter as OutgoingMessageTimestampView;
                if(outgoing != null)
                {
                    // Outgoing timestamps use OutgoingMessageTimestampFormat from the enclosing
                    // OutgoingMessageTemplate.
                    return message.DateTime.ToString(((outgoing.GetDesiredParent(typeof(OutgoingMessageTemplate)) as OutgoingMessageTemplate)?.Chat)?.OutgoingMessageTimestampFormat);
                }
                else
                    return message.DateTime.ToString(((parameter as View).GetDesiredParent(typeof(BaseMessageTemplate)) as BaseMessageTemplate)?.Chat?.IncomingMessageTimestampFormat);
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the value's string form rather than parsing it back into a DateTime; null stays
        /// null.
        /// </summary>
        public object? ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value != null ? value.ToString(): null;
        }
    }
    //Converts the author name to visibility
    internal class AuthorNameVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Shows the author name only on the first message of a run from the same author, and only
        /// when that side's ShowAuthorName setting is on; timestamps play no part here.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                OutgoingMessageTemplate? owt = parameter as OutgoingMessageTemplate;
                if (owt != null)
                {
                    SfChat? chat = owt.Chat;
                    if (chat != null && chat.ShowOutgoingMessageAuthorName)
                    {
                        ITextMessage message = value as ITextMessage;
                        int index = chat.Messages.IndexOf(message);
                        ITextMessage previousMessage = index == 0 ? null : (chat.Messages[Math.Max(0, index - 1)] as ITextMessage);

                        // With authors A, A, B in Messages, the names appear on the first and
                        // third messages only.
                        if (previousMessage != null && previousMessage.Author != null && previousMessage.Author.Equals(message.Author))
                        {
                            chat = null;
                            message = null;
                            previousMessage = null;
                            return false;
                        }
                        else
                        {
                            message = null;
                            previousMessage = null;
                            owt = null;
                            // True on this path, since the outer check required the setting.
                            return chat.ShowOutgoingMessageAuthorName;
                        }
                    }
                    else
                    {
                        // Null without a chat, else false because the setting is off.
                        return chat?.ShowOutgoingMessageAuthorName;
                    }
                }
                else
                {
                    // Incoming path, mirroring the outgoing one with
                    // ShowIncomingMessageAuthorName.
                    BaseMessageTemplate bmt = parameter as BaseMessageTemplate;
                    SfChat? chat = bmt.Chat;
                    if (chat != null && chat.ShowIncomingMessageAuthorName)
                    {
                        ITextMessage message = value as ITextMessage;
                        int index = chat.Messages.IndexOf(message);
                        ITextMessage previousMessage = index == 0 ? null : (chat.Messages[Math.Max(0, index - 1)] as ITextMessage);

                        if (previousMessage != null && previousMessage.Author != null && previousMessage.Author.Equals(message.Author))
                        {
                            chat = null;
                            message = null;
                            previousMessage = null;
                            return false;
                        }
                        else
                        {
                            message = null;
                            previousMessage = null;
                            bmt = null;
                            return chat.ShowIncomingMessageAuthorName;
                        }
                    }
                    else
                    {
                        return chat?.ShowIncomingMessageAuthorName;
                    }
                }
            }
            else
                return false;
        }

        /// <summary>
        /// One-way; any value converts back to false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }
    //Converts the image source to path
    internal partial class TypingIndicatorImageSourcePathConverter : IValueConverter
    {
        /// <summary>
        /// Returns false for any value converted back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }
    internal partial class TypingIndicatorInitialMemberPathConverter : IValueConverter
    {
        /// <summary>
        /// Likewise returns false regardless of input.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }
}
