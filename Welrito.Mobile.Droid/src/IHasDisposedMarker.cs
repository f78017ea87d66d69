/*
 * Lets callers check whether an object has already been disposed.
 */
namespace Welrito.Mobile.Droid
{
    public interface IHasDisposedMarker
    {
        public bool IsDisposed { get; }
    }
}
