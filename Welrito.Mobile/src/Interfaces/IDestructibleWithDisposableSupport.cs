using System;
using Prism.Navigation;

namespace Welrito.Mobile.Interfaces;

/// <summary>
/// An extension of <see cref="Prism.Navigation.IDestructible"/>
/// that implements <see cref="IDisposable"/> by calling Destroy and ignoring any exception it throws.
/// </summary>
public interface IDestructibleWithDisposableSupport : IDisposable, IDestructible
{
    /// <summary>
    /// Dispose never throws, so it can run in using blocks or cleanup without hiding an earlier
    /// exception.
    /// </summary>
    void IDisposable.Dispose()
    {
        try
        {
            Destroy();
        }
        catch (Exception)
        {
        }
    }
}
