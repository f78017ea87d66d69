namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the event arguments in the Scrolled event of the chat.
    /// </summary>
    public class ChatScrolledEventArgs : Microsoft.Maui.Controls.ScrolledEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ChatScrolledEventArgs class.
        /// </summary>
        /// <param name="x">X value of the scroll position</param>
        /// <param name="y">Y value of the scroll position</param>
        public ChatScrolledEventArgs(double x, double y) : base(x, y)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the scrolling position has reached the top to load previous messages.
        /// </summary>
        public bool IsTopReached { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the scrolling position has reached the bottom to load next messages.
        /// </summary>
        public bool IsBottomReached { get; set; }
    }
}
