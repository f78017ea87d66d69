namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Provides data for the ImageTapped event.
    /// </summary>
    public class ImageTappedEventArgs
    {
        /// <summary>
        /// Gets the message associated with the image tapped event.
        /// </summary>
        public IImageMessage Message { get; internal set; }
    }
}
