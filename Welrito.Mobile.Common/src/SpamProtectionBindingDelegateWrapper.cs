/*
 * Wraps a bindable-property changed delegate so that a call arriving while another call is running
 * is dropped rather than nested or queued.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Common
{
    public class SpamProtectionBindingDelegateWrapper
    {
        private volatile bool _active;
        private readonly object _lock = new object();
        private readonly BindableProperty.BindingPropertyChangedDelegate _action;

        public SpamProtectionBindingDelegateWrapper(BindableProperty.BindingPropertyChangedDelegate action)
        {
            _action = action;
        }

        public void Handler(BindableObject bindable, object oldValue, object newValue)
        {

            // A call that comes in while the flag is set returns at once, for example one the
            // wrapped delegate triggers by changing the property again.
            if (_active)
            {
                return;
            }

            try
            {
                _active = true;
                lock (_lock)
                {
                    _action.Invoke(bindable, oldValue, newValue);
                }
            }
            finally
            {
                _active = false;
            }
        }
    }
}
