namespace Welrito.Mobile.WebRequestManagement.Impl
{
    /// <summary>
    /// A fetched value with the HTTP status it came with.
    /// </summary>
    public class ValueAndStatusCode<TResult>
    {
        public TResult Value { get; }

        public int StatusCode { get; }

        public ValueAndStatusCode(TResult value, int statusCode)
        {
            Value = value;
            StatusCode = statusCode;
        }
    }
}
