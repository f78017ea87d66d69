namespace Welrito.Mobile
{
    /// <summary>
    /// Simple container class, resolveable with DI
    /// </summary>
    public interface IValueHolder<out T>
    {
        /// <summary>
        /// Covariant out T, so an IValueHolder&lt;Derived&gt; can be used as an
        /// IValueHolder&lt;Base&gt;.
        /// </summary>
        T Value { get; }
    }
}
