/*
 * Code-behind for a ContentView whose SetStyle binds the message label's text color, font
 * attributes, size and family to the matching Outgoing properties of the chat's ChatStyle.
 */
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat;

public partial class OutgoingMessageTextView : ContentView
{
    public OutgoingMessageTextView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The bindings use the ChatStyle object present at call time as their source. Edits to its
    /// properties flow to the label, while assigning a new ChatStyle needs another SetStyle call.
    /// </summary>
    internal void SetStyle(SfChat chat)
    {
        messageLabel.SetBinding(Label.TextColorProperty, new Binding("OutgoingMessageTextColor", source: chat.ChatStyle));
        messageLabel.SetBinding(Label.FontAttributesProperty, new Binding("OutgoingMessageFontAttributes", source: chat.ChatStyle));
        messageLabel.SetBinding(Label.FontSizeProperty, new Binding("OutgoingMessageFontSize", source: chat.ChatStyle));
        messageLabel.SetBinding(Label.FontFamilyProperty, new Binding("OutgoingMessageFontFamily", source: chat.ChatStyle));
    }
}
