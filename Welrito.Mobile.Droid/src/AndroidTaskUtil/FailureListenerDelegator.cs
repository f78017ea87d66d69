/*
 * Adapts a .NET Action to the Play services IOnFailureListener interface, so a managed handler
 * attached to a Java task receives the Java exception when the task fails.
 */
using Android.Gms.Tasks;
using Welrito.Common;
using System;


namespace Welrito.Mobile.Droid.AndroidTaskUtil
{
    public class FailureListenerDelegator : Java.Lang.Object, IOnFailureListener
    {
        private readonly Action<Java.Lang.Exception> _failureAction;

        public FailureListenerDelegator(Action<Java.Lang.Exception> failureAction)
        {
            _failureAction = failureAction.CheckNonNull(nameof(failureAction));
        }

        public void OnFailure(Java.Lang.Exception e)
        {
            _failureAction(e);
        }
    }
}
