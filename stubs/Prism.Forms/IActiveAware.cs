// Stands in for Prism.IActiveAware (Prism.Core 7.2): something that knows whether it is the active one.
using System;

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
