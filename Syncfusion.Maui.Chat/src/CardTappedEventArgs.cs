using System;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Provides data for the CardTapped event.
    /// </summary>
    public class CardTappedEventArgs
    {
        /// <summary>
        /// Gets the card associated with the tapped event.
        /// </summary>
        public Card Card { get; internal set; }

        /// <summary>
        /// Gets the card button that was tapped.
        /// </summary>
        public CardButton Action { get; internal set; }

        /// <summary>
        /// Gets the message associated with the tapped event.
        /// </summary>
        public ICardMessage Message { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the event has been handled.
        /// </summary>
        public bool Handled { get; set; }
    }
}
