/*
 * Three display modes: collection view, carousel or stack layout.
 */
namespace Welrito.Mobile.Views.TabbedPage
{
    public enum DisplayMode
    {
        CollectionView,
        Carousel,
        StackLayout
    }
}
