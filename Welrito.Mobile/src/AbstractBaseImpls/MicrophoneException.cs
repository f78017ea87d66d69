using System;

namespace Welrito.Mobile.AbstractBaseImpls
{
    /// <summary>
    /// Base for exceptions occuring in the microphone service
    /// </summary>
    public abstract class MicrophoneException : Exception
    {
        /// <summary>
        /// Abstract with protected constructors, so code can catch MicrophoneException to handle
        /// every microphone failure while only the subclasses are ever thrown.
        /// </summary>
        protected MicrophoneException(string message)
            : base(message) { }

        protected MicrophoneException(string message, Exception e)
            : base(message, e) { }
    }

    /// <summary>
    /// Wrapper for exceptions occuring while analyzing the microphone result
    /// </summary>
    public class MicrophoneResultException : MicrophoneException
    {
        public MicrophoneResultException(string message)
            : base(message) { }
    }

    /// <summary>
    /// Exception to wrap any errors that occur during initialization of the microphone service
    /// </summary>
    public class MicrophoneInitializationException : MicrophoneException
    {
        /// <summary>
        /// The message is always the same; the real cause is kept in InnerException, so log that
        /// for detail.
        /// </summary>
        public MicrophoneInitializationException(Exception e)
            : base("failed to initialize the microphone interface", e) { }
    }

    /// <summary>
    /// Exception to wrap any errors that occur during start of the microphone service
    /// </summary>
    public class MicrophoneStartupException : MicrophoneException
    {
        /// <summary>
        /// To be used for info-level messages
        /// </summary>
        public bool LogAsInfo { get; set; }

        public MicrophoneStartupException(string message)
            : base(message) { }

        /// <summary>
        /// Fixed message; the failure behind it is kept as InnerException. The string overload
        /// below has no inner exception.
        /// </summary>
        public MicrophoneStartupException(Exception e)
            : base("Failed to start microphone", e) { }
    }

    /// <summary>
    /// Exception to wrap any errors that occur during stop of the microphone service
    /// </summary>
    public class MicrophoneStopException : MicrophoneException
    {
        public MicrophoneStopException(string message)
            : base(message) { }

        /// <summary>
        /// Fixed message as with startup; read InnerException for the cause.
        /// </summary>
        public MicrophoneStopException(Exception e)
            : base("Failed to stop microphone", e) { }
    }
}
