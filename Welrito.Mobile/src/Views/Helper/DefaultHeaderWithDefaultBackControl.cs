namespace Welrito.Mobile.Views.Helper
{
    /// <summary>
    /// The header of a page pushed outside the tabs: the default back control (back arrow and the
    /// view model's title).
    /// </summary>
    public class DefaultHeaderWithDefaultBackControl : DefaultHeader
    {
        public DefaultHeaderWithDefaultBackControl()
        {
            Content = new DefaultBackControl();
        }
    }
}
