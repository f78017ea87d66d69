/*
 * Exposes the implementer's Skia-backed components as a read-only list.
 */
using System.Collections.Generic;
using Welrito.Mobile.Common;

namespace Welrito.Mobile.Interfaces.UI
{
    public interface ISkiaComponentsAware
    {
        IReadOnlyList<IHasSkia> SkiaComponents { get; }
    }
}
