using Xamarin.Forms;

namespace Welrito.Mobile.Effects
{
    /// <summary>
    /// Shows a "next" return key on keyboards that have none of their own (the phone keypad); the
    /// platform resolves it by this name.
    /// </summary>
    public class NextButtonEntryEffect : RoutingEffect
    {
        public NextButtonEntryEffect() : base("WelritoApp.NextButtonEntryEffect") { }
    }
}
