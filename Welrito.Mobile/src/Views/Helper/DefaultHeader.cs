using Xamarin.Forms;

namespace Welrito.Mobile.Views.Helper
{
    /// <summary>
    /// The header bar of a page: the row of controls the page puts into it (back button, title,
    /// menu...), at the default header height the page's XAML gives it.
    /// </summary>
    public class DefaultHeader : ContentView
    {
    }
}
