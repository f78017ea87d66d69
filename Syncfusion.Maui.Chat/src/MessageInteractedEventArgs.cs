using Microsoft.Maui.Graphics;
using System;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the event arguments in touch interaction events of message bubble.
    /// </summary>
    public class MessageInteractedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the MessageInteractedEventArgs class.
        /// </summary>
        public MessageInteractedEventArgs(IMessage message, Point position) 
        {
            // The message and position are stored as given; neither is checked for null, and both
            // are read-only after construction.
            Message = message;
            // Position is a value type, so handlers that change their own copy of the point do not
            // alter the value seen by other handlers.
            Position = position;
        }

        /// <summary>
        /// Gets the message of touch interaction.
        /// </summary>
        public IMessage Message { get; }

        /// <summary>
        /// Gets the point of touch interaction.
        /// </summary>
        public Point Position { get; }
    }

    /// <summary>
    /// Represents the event arguments in Tapped event of message bubble.
    /// </summary>
    public class MessageTappedEventArgs : MessageInteractedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the MessageTappedEventArgs class.
        /// </summary>
        public MessageTappedEventArgs(IMessage message, Point position) : base(message, position)
        {
        }
    }

    /// <summary>
    /// Represents the event arguments in DoubleTapped event of message bubble.
    /// </summary>
    public class MessageDoubleTappedEventArgs : MessageInteractedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the MessageDoubleTappedEventArgs class.
        /// </summary>
        public MessageDoubleTappedEventArgs(IMessage message, Point position) : base(message, position)
        {
        }
    }

    /// <summary>
    /// Represents the event arguments in LongPressed event of message bubble.
    /// </summary>
    public class MessageLongPressedEventArgs : MessageInteractedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the MessageLongPressedEventArgs class.
        /// </summary>
        public MessageLongPressedEventArgs(IMessage message, Point position) : base(message, position)
        {
        }
    }
}
