/*
 * Decides whether a message shows its avatar, and reshapes the message template's grid while doing
 * so. Each converter takes the message as the bound value and its template as the converter
 * parameter. It reads the settings and the Messages list from the template's Chat, and returns
 * false when the previous message has the same author, so only the first message of a run shows an
 * avatar. With neither timestamp nor author name shown, the avatar moves to row 0 and spans two
 * rows. With avatars off, the message view spans two columns.
 */
using System;
using System.Linq;
using Syncfusion.Maui.Chat;
using Syncfusion.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui;

namespace Syncfusion.Maui.Chat.Internals
{
    internal class AvatarViewVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// ShowAvatar property.To bind the visibility of avatar.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The binding must pass the message template as the parameter; its Chat supplies
                // the settings and the message list.
                BaseMessageTemplate? bmt = parameter as BaseMessageTemplate;
                SfChat? chat = bmt.Chat;
                ITextMessage message = value as ITextMessage;
                if (chat != null && chat.ShowIncomingMessageAvatar && chat.Messages != null)
                {
                    int index = chat.Messages.IndexOf(message);
                    // An index of 3 compares with Messages[2]. Index 0 has no predecessor, so the
                    // first message always qualifies. A message not in the list gives -1, which
                    // Math.Max clamps so that Messages[0] is compared.
                    ITextMessage previousMessage = index == 0 ? null : (chat.Messages[Math.Max(0, index - 1)] as ITextMessage);
                    //To display avatar for the first item only.
                    if (previousMessage != null && previousMessage.Author != null && previousMessage.Author.Equals(message.Author))
                    {
                        chat = null;
                        message = null;
                        previousMessage = null;
                        bmt = null;
                        return false;
                    }
                    else
                    {
                        // Without a timestamp or author name, bmt.avatar is hidden and
                        // IncomingMessageAvatarView is placed at row 0 spanning two rows.
                        if (!chat.ShowIncomingMessageTimestamp && !chat.ShowIncomingMessageAuthorName)
                        {
                            bmt.avatar.IsVisible = false;
                            Grid.SetRowSpan(bmt.IncomingMessageAvatarView, 2);
                            Grid.SetRow(bmt.IncomingMessageAvatarView, 0);     
                        }

                        message = null;
                        previousMessage = null;
                        bmt = null;
                        // The outer check guarantees ShowIncomingMessageAvatar is true here.
                        return chat.ShowIncomingMessageAvatar;
                    }
                }
                else
                {
                    // Reached when there is no chat, incoming avatars are off or Messages is null.
                    // The message view then takes both columns starting at column 0, and the
                    // result is false, or null when there is no chat.
                    Grid.SetColumnSpan(bmt.fullMessageView, 2);
                    Microsoft.Maui.Controls.Grid.SetColumn(bmt.fullMessageView, 0);
                    bmt = null;
                    message = null;
                    return chat?.ShowIncomingMessageAvatar;
                }              
            }
            else
                return false;
        }

        /// <summary>
        /// Conversion is one-way: any value converts back to false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }

    /// <summary>
    /// Outgoing counterpart driven by the ShowOutgoingMessage settings and
    /// OutgoingMessageAvatarView.
    /// </summary>
    internal class OutgoingAvatarViewVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// ShowAvatar property.To bind the visibility of avatar.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                OutgoingMessageTemplate? bmt = parameter as OutgoingMessageTemplate;
                SfChat? chat = bmt.Chat;
                if (chat != null && chat.ShowOutgoingMessageAvatar)
                {
                    ITextMessage message = value as ITextMessage;
                    int index = chat.Messages.IndexOf(message);
                    ITextMessage previousMessage = index == 0 ? null : (chat.Messages[Math.Max(0, index - 1)] as ITextMessage);

                    //To display avatar for the first item only.
                    if (previousMessage != null && previousMessage.Author != null && previousMessage.Author.Equals(message.Author))
                    {
                        chat = null;
                        message = null;
                        previousMessage = null;
                        bmt = null;
                        return false;
                    }
                    else
                    {
                        // Same rule as the incoming side: with neither author name nor timestamp
                        // shown, the avatar view spans both rows from row 0.
                        if (!(chat.ShowOutgoingMessageAuthorName || chat.ShowOutgoingMessageTimestamp))
                        {
                            bmt.avatar.IsVisible = false;
                            Grid.SetRowSpan(bmt.OutgoingMessageAvatarView, 2);
                            Grid.SetRow(bmt.OutgoingMessageAvatarView, 0); 
                        }
                        message = null;
                        previousMessage = null;
                        bmt = null;
                        return chat?.ShowOutgoingMessageAvatar;
                    }
                }
                else
                {
                    // Only the column span is set here; the column itself is left as the template
                    // defines it.
                    Grid.SetColumnSpan(bmt.fullMessageView, 2);
                    bmt = null;
                    return chat?.ShowOutgoingMessageAvatar;
                }
            }
            else
                return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }
}
