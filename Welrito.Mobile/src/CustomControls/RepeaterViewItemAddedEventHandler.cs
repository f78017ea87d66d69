/*
 * Handler signature for events raised when a repeater view adds an item.
 */
namespace Welrito.Mobile.CustomControls
{
    public delegate void RepeaterViewItemAddedEventHandler(
        object sender,
        RepeaterViewItemAddedEventArgs args);
}
