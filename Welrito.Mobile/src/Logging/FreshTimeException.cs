/*
 * Wraps an inner exception under the fixed message "FreshTimeError".
 */
using System;

namespace Welrito.Mobile.Logging;

public class FreshTimeException : Exception
{
    public FreshTimeException(Exception exception)
        : base("FreshTimeError", exception)
    {
    }
}
