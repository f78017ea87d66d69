/*
 * Order of icon and text in a button; IconFirst is the default value 0.
 */
namespace Welrito.Mobile.CustomControls.Buttons.WithConfig.Config
{
    public enum TextButtonOrder
    {
        IconFirst =0,
        TextFirst
    }
}
