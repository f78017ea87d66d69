/*
 * Runs the chat's message input area. A plain Enter press sends the typed text, and Shift is
 * swallowed while multiline input is off. Editor focus events switch the Android soft input mode
 * to Resize and later put back the mode saved on focus. The other helpers set visibility, icon
 * colour, automation ids and the attachment button content. OnEditorFocused must run before
 * OnEditorUnfocused, because the unfocus handler restores whatever value the focus handler stored.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Chat.Extensions;
using Syncfusion.Maui.Chat.Internals;
using Microsoft.Maui;
using Microsoft.Extensions.Logging;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// MessageInputView holds view for the message input area.
    /// </summary>
    public partial class MessageInputView : ContentView, IKeyboardListener
    {

#region Fields

        /// <summary>
        /// The original value of the Application's WindowSoftInputModeAdjust before this page appeared.
        /// </summary>
        private Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust oldSoftInputMode;

#endregion

#region Public methods

        /// <summary>
        /// Method raised on key down canvas.
        /// </summary>
        /// <param name="args">On key down args of canvas</param>
        public void OnKeyDown(KeyEventArgs args)
        {
        }

        /// <summary>
        /// Method raised on key up canvas.
        /// </summary>
        /// <param name="args">On key up args of canvas</param>
        public void OnKeyUp(KeyEventArgs args)
        {
        }

        /// <summary>
        /// Method raised on preview key down.
        /// </summary>
        /// <param name="args">On preview key down args of canvas</param>
        public void OnPreviewKeyDown(KeyEventArgs args)
        {
            // Key events can arrive while no chat is attached; nothing is handled then.
            if (Chat == null)
            {
                return;
            }

            // Only Enter without Shift submits, and the key is marked handled so it is not passed
            // on.
            if (args.Key == KeyboardKey.Enter && !args.IsShiftKeyPressed)
            {
                args.Handled = true;
                // The flag is set before calling SendMessage, which does nothing unless its typing
                // area's EnterKeyPressed is true.
                this.Chat.FooterView.typingArea.EnterKeyPressed = true;
                SendMessage();
            }
            else if (this.Chat != null &&!this.Chat.AllowMultilineInput && args.IsShiftKeyPressed)
            {
                // With multiline input off, every key pressed while Shift is held, Shift+Enter
                // included, is marked handled.
                args.Handled = true;
            }
        }

        #endregion

#region Internal methods

        internal void ChangeSuggestionListVisibility(bool visibility)
        {
            suggestionView.IsVisible = visibility;
            // Showing suggestions hides the typing indicator, but hiding suggestions does not show
            // it again.
            if(visibility && this.Chat.ShowTypingIndicator)
            {
                this.Chat?.TypingIndicatorView.ChangeTypingIndicatorViewVisibility(false);
            }
        }

        internal void SetMessageInputViewVisibility(bool newValue)
        {
            typingAreaGrid.IsVisible = newValue;
        }

        internal void SetAttachmentIconColor(bool isHovered)
        {
            if (isHovered)
            {
                AttachmentIcon.TextColor = this.Chat.ChatStyle.HoveredAttachmentButtonColor;
            }
            else
            {
                AttachmentIcon.TextColor = this.Chat.ChatStyle.AttachmentButtonColor;
            }
        }

        internal void SetAutomationID()
        {
            // The existing value is cleared before the id is composed from the chat's id, so a
            // chat with id "Chat1" gives "Chat1 MessageEditor".
            typingArea.ClearValue(AutomationIdProperty);
            (typingArea as InputView).AutomationId = (this.Chat as SfChat).AutomationId+" MessageEditor";
            SendMessageView.ClearValue(AutomationIdProperty);
            SendMessageView.AutomationId = (this.Chat as SfChat).AutomationId + " SendMessage";
            AttachmentButtonContentView.ClearValue(AutomationIdProperty);
            AttachmentButtonContentView.AutomationId = (this.Chat as SfChat).AutomationId + " AttachmentButton";
        }

        internal void ChangeAttachmentButtonVisibility(bool visibility)
        {
            AttachmentButtonContentView.IsVisible = visibility;
        }

        internal void LoadAttachmentTemplate(View view) {
            // The given view replaces any content the attachment button held before.
            AttachmentButtonContentView.Content = view;
        }

        #endregion

#region Event

        private void OnEditorFocused(object sender, FocusEventArgs e)
        {
            // With no current platform application, the soft input mode is left as it is.
            Application app = Microsoft.Maui.IPlatformApplication.Current?.Application as Application;
            if (app != null)
            {
                // Save off the original option to reset later
                oldSoftInputMode = Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application.GetWindowSoftInputModeAdjust(app.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>());

                // Resize makes the Android window shrink for the keyboard, so the input area stays
                // in view.
                Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(
                    app.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>(), Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
            }
        }

        private void OnEditorUnfocused(object sender, FocusEventArgs e)
        {
            // The mode is kept only when ShowKeyboardAlways and ShouldRetainFocusInEditor are both
            // true; otherwise the value saved on the last focus is restored.
            if (!this.Chat.ShowKeyboardAlways || !this.Chat.ShouldRetainFocusInEditor)
            {
                Application app = Microsoft.Maui.IPlatformApplication.Current?.Application as Application;
                if (app == null)
                {
                    return;
                }

                Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(
                    app.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>(), oldSoftInputMode);
            }

            // Retaining focus applies to a single unfocus and is reset every time.
            this.Chat.ShouldRetainFocusInEditor = false;
        }

        private void OnEditorCompleted(object sender, EventArgs e)
        {
            // A completed editor sends only when an Enter press set the flag first.
            SendMessage();
        }

        private void SendMessage()
        {
            if (typingArea.EnterKeyPressed)
            {
                // Whitespace-only text is not sent, but focus and the flag are still reset below.
                if (!string.IsNullOrWhiteSpace(typingArea.Text))
                {
                    SendMessageView.RaiseChatSendMessage();
                }

                // The editor is refocused so typing can continue, and the flag is cleared so a
                // later Completed without Enter sends nothing.
                typingArea.Focus();
                typingArea.EnterKeyPressed = false;
            }
        }

#endregion

    }

}
