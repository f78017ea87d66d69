/*
 * When the effect attaches to an Android EditText, it switches the field to the phone-style keypad
 * and allows only the digits 0 to 9. Detaching leaves these settings in place.
 */
using Android.Text;
using Android.Text.Method;
using Welrito.Mobile.CustomControls;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using AEditText = Android.Widget.EditText;
using AInputTypes = Android.Text.InputTypes;
using Application = Xamarin.Forms.Application;
using VisualElement = Xamarin.Forms.VisualElement;

namespace Welrito.Mobile.Droid.Effects
{
    public class NumericKeyboardEffectDroid : PlatformEffect
    {
        protected override void OnAttached()
        {
                // Controls that are not an EditText are left unchanged.
                if (Control is AEditText editText)
                {
                    editText.InputType = AInputTypes.ClassPhone;
                    // This listener rejects any typed character that is not in the given digit
                    // string.
                    editText.KeyListener = DigitsKeyListener.GetInstance("1234567890");
                }
        }
        protected override void OnDetached()
        {
        }
    }
}
