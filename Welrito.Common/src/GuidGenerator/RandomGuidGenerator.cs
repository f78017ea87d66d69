/*
 * Produces Guids by passing each call straight to Guid.NewGuid.
 */
using System;

namespace Welrito.Common.GuidGenerator
{
    public class RandomGuidGenerator : IGuidGenerator
    {
        public Guid NewGuid() =>
            Guid.NewGuid();
    }
}
