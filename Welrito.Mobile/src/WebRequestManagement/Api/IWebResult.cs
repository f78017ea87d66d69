/*
 * Declares a web result that holds a value and an Exception. The untyped base exposes the value as
 * object, and the generic interface adds a typed Value.
 */
using System;

namespace Welrito.Mobile.WebRequestManagement.Api
{
    public interface IWebResult
    {
        object ValueObj { get; }

        Exception Exception { get; }
    }

    /// <summary>
    /// Because T is covariant (out), an IWebResult&lt;Derived&gt; can be used where an
    /// IWebResult&lt;Base&gt; is expected.
    /// </summary>
    public interface IWebResult<out T> : IWebResult
        where T : class
    {
        T Value { get; }
    }
}
