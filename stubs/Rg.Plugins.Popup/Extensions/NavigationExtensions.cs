// Stands in for the namespace Rg.Plugins.Popup.Extensions, which our code imports without calling
// any of its members; this type only makes the namespace exist.
namespace Rg.Plugins.Popup.Extensions
{
    internal static class NavigationExtensions
    {
    }
}
