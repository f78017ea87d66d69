/*
 * An Entry that raises its OnBackspace event whenever OnBackspacePressed is called.
 */
using System;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class OTPCustomEntry : Entry
    {
        public delegate void BackspaceEventHandler(object sender, EventArgs e);
        public event BackspaceEventHandler OnBackspace;

        public void OnBackspacePressed()
        {
            // Event args are passed as null, so handlers must not read them.
            OnBackspace?.Invoke(this, null);
        }
    }
}
