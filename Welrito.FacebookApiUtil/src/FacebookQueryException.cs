using System;

namespace Welrito.FacebookApiUtil
{
    /// <summary>
    /// The error object of a Graph API reply, raised by <see cref="GraphApiUtil"/>.
    /// </summary>
    public class FacebookQueryException : Exception
    {
        public FacebookQueryException(string message, string type, int code, string facebookTraceId)
            : base(message)
        {
            Type = type;
            Code = code;
            FacebookTraceId = facebookTraceId;
        }

        public string Type { get; }

        public int Code { get; }

        public string FacebookTraceId { get; }
    }
}
