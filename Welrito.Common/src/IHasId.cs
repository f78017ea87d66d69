/*
 * Contract for objects that expose a read-only Guid identifier through Id.
 */
using System;

namespace Welrito.Common {
    public interface IHasId {
        Guid Id { get; }
    }
}
