/*
 * Adapts a .NET Action to the Play services IOnCanceledListener interface, so a managed handler
 * attached to a Java task runs when that task is canceled.
 */
using Android.Gms.Tasks;
using Welrito.Common;
using System;


namespace Welrito.Mobile.Droid.AndroidTaskUtil
{
    public class CanceledListenerDelegator : Java.Lang.Object, IOnCanceledListener
    {
        private readonly Action _canceledAction;

        public CanceledListenerDelegator(Action canceledAction)
        {
            _canceledAction = canceledAction.CheckNonNull(nameof(canceledAction));
        }

        public void OnCanceled()
        {
            _canceledAction();
        }
    }
}
