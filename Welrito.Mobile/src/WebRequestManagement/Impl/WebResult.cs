using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.WebRequestManagement.Impl
{
    /// <summary>
    /// Either the fetched value or the exception of a failed fetch.
    /// </summary>
    public class WebResult<TResult> : IWebResult<TResult> where TResult : class
    {
        public TResult Value { get; }

        public object ValueObj => Value;

        public Exception Exception { get; }

        public WebResult(ValueAndStatusCode<TResult> valueAndStatusCode)
        {
            Value = valueAndStatusCode?.Value;
        }

        public WebResult(Exception exception)
        {
            Exception = exception;
        }
    }
}
