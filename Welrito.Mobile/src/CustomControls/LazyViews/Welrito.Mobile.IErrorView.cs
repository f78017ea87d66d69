/*
 * Contract for a view that reports whether it is in an error state.
 */
namespace Welrito.Mobile.CustomControls.LazyViews
{
    public interface IErrorView
    {
        bool IsError { get; }
    }
}
