using System;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Represents the event arguments in MessageSwipeEvent of message bubble.
    /// </summary>
    public class MessageSwipeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSwipeEventArgs"/> class.
        /// </summary>
        public MessageSwipeEventArgs(IMessage message, Microsoft.Maui.SwipeDirection swipeDirection)
        {
            // Both values are stored as given without validation; a null message is passed on to
            // handlers unchanged.
            Message = message;
            // SwipeDirection has an internal setter, so only code inside this assembly can change
            // the direction after construction.
            SwipeDirection = swipeDirection;
        }

        /// <summary>
        /// Gets the touched message bubble.
        /// </summary>
        public IMessage Message { get; internal set; }

        /// <summary>
        /// Gets the swipe direction.
        /// </summary>
        public Microsoft.Maui.SwipeDirection SwipeDirection { get; internal set; }
    }


    /// <summary>
    /// Represents the event arguments in Swiping event of message bubble.
    /// </summary>
    public class MessageSwipingEventArgs : MessageSwipeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSwipingEventArgs" /> class.
        /// </summary>
        public MessageSwipingEventArgs(IMessage message, Microsoft.Maui.SwipeDirection swipeDirection) : base (message, swipeDirection) 
        {
        }

        /// <summary>
        /// Gets the maximum swipe offset value. By default, it is equal to half of chat width.
        /// </summary>
        public double SwipeOffSet { get; internal set; }

        /// <summary>
        /// Gets and sets a value that indicates whether to handle the event.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Represents the event arguments in SwipeStart event of message bubble.
    /// </summary>
    public class MessageSwipeStartedEventArgs : MessageSwipeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSwipeStartedEventArgs" /> class.
        /// </summary>
        public MessageSwipeStartedEventArgs(IMessage message, Microsoft.Maui.SwipeDirection swipeDirection) : base(message, swipeDirection)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether to cancel the message swipe action.
        /// </summary>
        public bool Cancel {  get; set; }
    }

    /// <summary>
    /// Represents the event arguments in SwipeEnd event of message bubble.
    /// </summary>
    public class MessageSwipeEndedEventArgs : MessageSwipeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSwipeEndedEventArgs" /> class.
        /// </summary>
        public MessageSwipeEndedEventArgs(IMessage message, Microsoft.Maui.SwipeDirection swipeDirection) : base(message, swipeDirection)
        {
        }

        /// <summary>
        /// Gets the maximum swipe offset value. By default, it is equal to half of chat width.
        /// </summary>
        public double SwipeOffSet { get; internal set; }
    }
}
