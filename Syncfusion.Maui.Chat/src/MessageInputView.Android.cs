/*
 * Android part of the chat footer's message input area. It switches visibility of the suggestions,
 * the typing area and the attachment button. It sets colors for the attachment glyph and the send
 * button from the chat's ChatStyle, and builds automation ids from the chat's own id.
 * OnEditorTextChanged, reached from ChatEditorView's TextChanged handler, enables or disables
 * sending based on the text. It then refreshes color, background and stroke in that order, so each
 * reads the new enabled state.
 */
using System;
using Syncfusion.Maui.Chat.Internals;
using Ex = Microsoft.Maui.Controls.VisualElement;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the message input area of the chat footer.
    /// </summary>
    public partial class MessageInputView : ChatFooterView
    {
        #region Internal Method

        internal override void ChangeSuggestionListVisibility(bool visibility)
        {
            suggestionView.IsVisible = visibility;
            // Showing suggestions hides the typing indicator when one is enabled. Hiding
            // suggestions does not bring it back.
            if (visibility && Chat.ShowTypingIndicator)
            {
                Chat?.TypingIndicatorView.ChangeTypingIndicatorViewVisibility(false);
            }
        }

        internal override void SetMessageInputViewVisibility(bool newValue)
        {
            typingAreaGrid.IsVisible = newValue;
        }

        internal override void SetAttachmentIconColor(bool isHovered)
        {
            if (isHovered)
            {
                AttachmentIcon.TextColor = this.Chat.ChatStyle.HoveredAttachmentButtonColor;
                return;
            }
            AttachmentIcon.TextColor = this.Chat.ChatStyle.AttachmentButtonColor;
        }
        
        internal override void SetAutomationID()
        {
            // Any existing value or binding is cleared before the id is rebuilt. A chat with
            // AutomationId "Chat" gives "Chat MessageEditor", "Chat SendMessage" and "Chat
            // AttachmentButton".
            chatEditorView.ClearValue(Microsoft.Maui.Controls.Element.AutomationIdProperty);
            chatEditorView.AutomationId = this.Chat.AutomationId + " MessageEditor";
            SendMessageView.ClearValue(Microsoft.Maui.Controls.Element.AutomationIdProperty);
            SendMessageView.AutomationId = this.Chat.AutomationId + " SendMessage";
            AttachmentButtonContentView.ClearValue(Microsoft.Maui.Controls.Element.AutomationIdProperty);
            AttachmentButtonContentView.AutomationId = this.Chat.AutomationId + " AttachmentButton";
        }

        internal override void ChangeAttachmentButtonVisibility(bool visibility)
        {
            AttachmentButtonContentView.IsVisible = visibility;
        }       

        internal override void LoadAttachmentTemplate(Microsoft.Maui.Controls.View view)
        {
            AttachmentButtonContentView.Content = view;
        }

        internal override void SetSendButtonBackground(bool isHovered = false, bool isPressed = false)
        {
            // An enabled button starts from the normal background. Hover wins over press when both
            // flags are true. A disabled button always gets the disabled background, whatever the
            // flags.
            if (SendMessageView.IsEnabled)
            {
                SendMessageView.Background = this.Chat.ChatStyle.SendButtonBackground;

                if (isHovered)
                {
                    SendMessageView.Background = this.Chat.ChatStyle.HoveredSendButtonBackground;
                }
                else if (isPressed)
                {
                    SendMessageView.Background = this.Chat.ChatStyle.PressedSendButtonBackground;
                }
            }
            else
            {
                SendMessageView.Background = this.Chat.ChatStyle.DisabledSendButtonBackground;
            }
        }

        internal override void OnEditorTextChanged()
        {
            // Whitespace-only text counts as empty: send is disabled, the border drops to
            // thickness 1 and the send hint is removed.
            if (!string.IsNullOrWhiteSpace(chatEditorView.Text))
            {
                SendMessageView.IsEnabled = true;
                this.typingAreaView.StrokeThickness = 2;
                Microsoft.Maui.Controls.SemanticProperties.SetHint(SendIcon, "Double tap to send message");
            }
            else
            {
                SendMessageView.IsEnabled = false;
                typingAreaView.StrokeThickness = 1;
                Microsoft.Maui.Controls.SemanticProperties.SetHint(SendIcon, null);
            }
            // IsEnabled is set first because SetSendButtonBackground branches on it.
            this.SetSendButtonColor();
            SetSendButtonBackground();
            SetEditorStroke();
        }
        #endregion
    }
}
