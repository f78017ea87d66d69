/*
 * Lets an object receive appearing and disappearing notifications from a lazy view.
 */
namespace Welrito.Mobile.Interfaces.UI
{
    public interface ILazyViewLifecycleAware
    {
        void OnAppearing();
        void OnDisappearing();
    }
}
