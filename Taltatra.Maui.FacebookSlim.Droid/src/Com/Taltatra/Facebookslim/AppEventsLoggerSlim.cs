/*
 * Binds a Java class for logging events to managed code. Java calls into n_LogEvent through a
 * cached delegate. That method wraps the raw JNI handles as managed objects and forwards them to
 * LogEvent. The JNI class handle for the Java type is read from the shared _members table.
 */
using System;
using Android.Runtime;

namespace Com.Taltatra.Facebookslim
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='AppEventsLoggerSlim']"
	[global::Android.Runtime.Register ("com/taltatra/facebookslim/AppEventsLoggerSlim", DoNotGenerateAcw=true)]
	public partial class AppEventsLoggerSlim : global::Java.Lang.Object {
		/// <summary>
		/// Returns the JNI class handle held by _members. The `new` modifier hides the base member
		/// of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		static Delegate? cb_logEvent_Ljava_lang_String_Landroid_os_Bundle_;

		/// <summary>
		/// Creates the wrapping delegate on the first call and returns the same instance
		/// afterwards. The static field keeps it reachable, so the garbage collector cannot free a
		/// callback that native code may still invoke.
		/// </summary>
		static Delegate GetLogEvent_Ljava_lang_String_Landroid_os_Bundle_Handler ()
		{
			if (cb_logEvent_Ljava_lang_String_Landroid_os_Bundle_ == null)
				cb_logEvent_Ljava_lang_String_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_V (n_LogEvent_Ljava_lang_String_Landroid_os_Bundle_));
			return cb_logEvent_Ljava_lang_String_Landroid_os_Bundle_;
		}

#pragma warning disable CA1416, CA1422
		static void n_LogEvent_Ljava_lang_String_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventName, IntPtr native_parameters)
		{
			// DoNotTransfer leaves each reference owned by the Java caller, so the wrappers made
			// here never delete it. A zero parameters handle yields a null Bundle rather than a
			// wrapper.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Taltatra.Facebookslim.AppEventsLoggerSlim> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var eventName = JNIEnv.GetString (native_eventName, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_parameters, JniHandleOwnership.DoNotTransfer);
			__this.LogEvent (eventName, p0);
		}
#pragma warning restore CA1416, CA1422
	}
}
