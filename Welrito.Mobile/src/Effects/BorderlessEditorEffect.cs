using Xamarin.Forms;

namespace Welrito.Mobile.Effects
{
    /// <summary>
    /// Removes the platform border of an entry or editor.
    /// </summary>
    public class BorderlessEditorEffect : RoutingEffect
    {
        public BorderlessEditorEffect() : base("WelritoApp.BorderlessEditorEffect") { }
    }
}
