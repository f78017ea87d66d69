using Xamarin.Forms;

namespace Welrito.Mobile.Effects
{
    /// <summary>
    /// Shows a numeric keypad that accepts digits only (NumericKeyboardEffectDroid on Android).
    /// </summary>
    public class NumericKeyboardEffect : RoutingEffect
    {
        public NumericKeyboardEffect() : base("WelritoApp.NumericKeyboardEffect") { }
    }
}
