namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the data for the SuggestionItemSelected event in the Chat control.
    /// </summary>
    public class SuggestionItemSelectedEventArgs
    {
        /// <summary>
        /// Gets the selected item that triggered the event.
        /// </summary>
        /// <value>Specifies the selected object.</value>
        public object SelectedItem { get; internal set; }

        /// <summary>
        /// Gets value indicating the message associated with the selection event.
        /// </summary>
        public MessageBase Message { get; internal set; }

        /// <summary>
        /// Gets or sets value indicating whether to hide the suggestion view after selection.
        /// </summary>
        public bool HideAfterSelection { get; set; }

        /// <summary>
        /// Gets the type of suggestion that was selected.
        /// </summary>
        /// <value>Specifies the suggestion type.</value>
        public SuggestionType SuggestionType { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether to cancel sending the message.
        /// </summary>
        public bool CancelSendMessage { get; set; }
    }
}
