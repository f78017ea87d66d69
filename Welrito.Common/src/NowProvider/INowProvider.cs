/*
 * Gives the current time both as a DateTime and as a DateTimeOffset.
 */
using System;

namespace Welrito.Common.NowProvider
{
    public interface INowProvider
    {
        DateTime Now();
        DateTimeOffset NowAsOffset();
    }
}
