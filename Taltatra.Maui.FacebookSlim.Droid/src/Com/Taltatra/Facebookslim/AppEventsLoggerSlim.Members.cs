/*
 * Binds an instance Java method that logs a named event with a Bundle of parameters. The event
 * name is marshalled as a new Java string and the Bundle as its peer handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltatra.Facebookslim
{
	// The peer members, activation constructor and logEvent binding of AppEventsLoggerSlim, whose
	// callback AppEventsLoggerSlim.cs already declares.
	public partial class AppEventsLoggerSlim {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/facebookslim/AppEventsLoggerSlim", typeof (AppEventsLoggerSlim));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected AppEventsLoggerSlim (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("logEvent", "(Ljava/lang/String;Landroid/os/Bundle;)V", "GetLogEvent_Ljava_lang_String_Landroid_os_Bundle_Handler")]
		public virtual unsafe void LogEvent (string? eventName, global::Android.OS.Bundle? parameters)
		{
			// InvokeVirtualVoidMethod picks a virtual or a non-virtual Java call depending on
			// whether this object is a managed subclass, so a C# override that calls base does not
			// loop back into itself.
			const string __id = "logEvent.(Ljava/lang/String;Landroid/os/Bundle;)V";
			IntPtr native_eventName = JNIEnv.NewString (eventName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_eventName);
				__args [1] = new JniArgumentValue ((parameters == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parameters).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// The Java string is deleted even when the call throws, and KeepAlive holds the
				// Bundle until the call has finished with its handle.
				JNIEnv.DeleteLocalRef (native_eventName);
				global::System.GC.KeepAlive (parameters);
			}
		}
	}
}
