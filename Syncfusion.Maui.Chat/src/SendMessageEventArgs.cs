namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Provides data for the SendMessage event.
    /// </summary>
    public class SendMessageEventArgs
    {
        /// <summary>
        /// Gets the text message to be sent.
        /// </summary>
        /// <value>Specifies the message to be sent.</value>
        public TextMessage Message { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the send message event has been handled.
        /// </summary>
        public bool Handled { get; set; }
    }
}
