// Stands in for Rg.Plugins.Popup.Enums.MoveAnimationOptions: where a popup's content comes from and goes to.
namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}
