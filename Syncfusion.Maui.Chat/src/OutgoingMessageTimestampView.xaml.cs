using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat;

/// <summary>
/// The OutgoingMessageTimestampView is the view class for the outgoing message timestamp in the SfChat control.
/// </summary>
public partial class OutgoingMessageTimestampView : ContentView
{      

    /// <summary>
    /// Initializes a new instance of the <see cref="OutgoingMessageTimestampView"/> class.
    /// </summary>
    public OutgoingMessageTimestampView()
    {
        // Must run first, since it creates timestampLabel, and the format converter takes this
        // view as its parameter.
        InitializeComponent();
    }

    //To apply the style for the timestamp
    internal void SetStyle(SfChat chat)
    {
        timestampLabel.SetBinding(Label.TextColorProperty, new Binding("OutgoingMessageTimestampTextColor", source: chat.ChatStyle));
        timestampLabel.SetBinding(Label.FontAttributesProperty, new Binding("OutgoingMessageTimestampFontAttributes", source: chat.ChatStyle));
        timestampLabel.SetBinding(Label.FontSizeProperty, new Binding("OutgoingMessageTimestampFontSize", source: chat.ChatStyle));
        timestampLabel.SetBinding(Label.FontFamilyProperty, new Binding("OutgoingMessageTimestampFontFamily", source: chat.ChatStyle));
    }
}
