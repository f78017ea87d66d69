/*
 * Adapts a .NET Action to the Play services IOnSuccessListener interface, passing the task's
 * result, which may be null, to the managed handler when the task succeeds.
 */
using Android.Gms.Tasks;
using Welrito.Common;
using System;


namespace Welrito.Mobile.Droid.AndroidTaskUtil
{
    public class SuccessListenerDelegator : Java.Lang.Object, IOnSuccessListener
    {
        private readonly Action<Java.Lang.Object> _successAction;

        public SuccessListenerDelegator(Action<Java.Lang.Object> successAction)
        {
            _successAction = successAction.CheckNonNull(nameof(successAction));
        }

        public void OnSuccess(Java.Lang.Object? result)
        {
            _successAction(result);
        }
    }
}
