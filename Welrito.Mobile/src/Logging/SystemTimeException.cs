/*
 * Wraps an inner exception under the fixed message "FromSystemTimeError".
 */
using System;

namespace Welrito.Mobile.Logging;

public class SystemTimeException : Exception
{
    public SystemTimeException(Exception exception)
        : base("FromSystemTimeError", exception)
    {
    }
}
