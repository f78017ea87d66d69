using System;

namespace Welrito.Mobile.Logging
{
    /// <summary>
    /// a special exception that holds the complete information in the message.<br/>
    /// This is the alternative to someting like <code>NLog.Logger.Fatal(new InvalidOperationException("oops something went wrong"))</code>.<br/>
    /// Where to define the message? - In the exception! - Why not <code>NLog.Logger.Fatal(new InvalidOperationException(), "oops something went wrong")</code>? - Well, because you logging your own exceptions may be forgotton.<br/>
    /// There is a danger when using exceptions that are only messages: you may miss the fact that this message represents an exception and simply print it to stderr.
    /// </summary>
    public class MessageOnlyException : Exception
    {
        /// <inheritdoc />
        public MessageOnlyException(string message) : base(message)
        {
        }
    }
}
