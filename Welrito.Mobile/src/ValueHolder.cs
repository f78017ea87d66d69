namespace Welrito.Mobile
{
    /// <summary>
    /// Holds one value, which may itself be null.
    /// </summary>
    public class ValueHolder<T> : IValueHolder<T>
    {
        public T Value { get; }

        public ValueHolder(T value)
        {
            Value = value;
        }
    }
}
