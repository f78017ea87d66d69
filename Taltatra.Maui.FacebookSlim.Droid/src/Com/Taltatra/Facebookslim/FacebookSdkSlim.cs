/*
 * Exposes two static members of the Java class to C#: a debug flag that DebugEnabled reads and
 * writes, and AddLoggingBehavior, which passes a string to the Java side. Each accessor builds a
 * key from the Java method name and its JNI signature. It packs any arguments into a stack buffer
 * of JniArgumentValue and calls through _members.StaticMethods, which finds the Java static method
 * by that key. The string path also creates a JNI local string reference before the call and
 * deletes it afterwards. No flag value is held on the managed side; each get or set goes to Java.
 */
using System;
using Android.Runtime;

namespace Com.Taltatra.Facebookslim;

/// <java-name>com/taltatra/facebookslim/FacebookSdkSlim</java-name>
[global::Android.Runtime.Register ("com/taltatra/facebookslim/FacebookSdkSlim", DoNotGenerateAcw=true)]
public class FacebookSdkSlim : global::Java.Lang.Object {

	/// <summary>
	/// Internal JNI class handle for this type; it is the same value ThresholdClass returns.
	/// </summary>
	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Hands the static member table to the Java.Lang.Object base; the static calls below go
	/// through the same table.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL3050:RequiresDynamicCode", Justification = "_members metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "_members metadata is preserved by the generator")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// Class handle that the base compares against when it decides how to dispatch calls for this
	/// binding.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.JniPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL3050:RequiresDynamicCode", Justification = "_members.JniPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "_members.JniPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	/// <summary>
	/// Returns typeof(FacebookSdkSlim), the managed type given to _members.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.ManagedPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL3050:RequiresDynamicCode", Justification = "_members.ManagedPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "_members.ManagedPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// This protected wrapping constructor is the only one. The bound Java members here are static,
	/// so callers use them without an instance.
	/// </summary>
	protected FacebookSdkSlim (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>
	/// Member table for the Java class named here; its StaticMethods resolves the method keys used
	/// below.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL3050:RequiresDynamicCode", Justification = "_members metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "_members metadata is preserved by the generator")]
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/taltatra/facebookslim/FacebookSdkSlim", typeof (FacebookSdkSlim));

	// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='FacebookSdkSlim']/method[@name='isDebugEnabled' and count(parameter)=0]"
	public static unsafe bool DebugEnabled {
		// The getter binds to isDebugEnabled, whose signature ()Z means no parameters and a
		// boolean result.
		[global::Android.Runtime.Register ("isDebugEnabled", "()Z", "")]
		get {
			// The key is the Java method name, a dot, then the JNI signature. It must match the
			// Java method exactly, or no method is found.
			const string __id = "isDebugEnabled.()Z";
			// The argument pointer is null because the Java method takes no parameters.
			var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, null);
			return __rm;
		}
		// The setter binds to setDebugEnabled, whose signature (Z)V means one boolean in and
		// nothing returned.
		[global::Android.Runtime.Register ("setDebugEnabled", "(Z)V", "")]
		set {
			const string __id = "setDebugEnabled.(Z)V";
			// One-slot argument buffer on the stack that lives only for this call; stackalloc of a
			// pointer type is why the property is declared unsafe.
			Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
			// The C# value becomes the single boolean argument; the slot order must follow the
			// signature.
			__args [0] = new Java.Interop.JniArgumentValue (value);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='FacebookSdkSlim']/method[@name='addLoggingBehavior' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[global::Android.Runtime.Register ("addLoggingBehavior", "(Ljava/lang/String;)V", "")]
	public static unsafe void AddLoggingBehavior (string? loggingBehavior)
	{
		// Key for the static method that takes one java.lang.String and returns void.
		const string __id = "addLoggingBehavior.(Ljava/lang/String;)V";
		// Converts the managed string into a JNI local reference to a new Java string, which the
		// finally block must release.
		var native_loggingBehavior = Android.Runtime.JNIEnv.NewString (loggingBehavior);
		// The try/finally deletes the local reference even when the Java call throws and the
		// exception comes back into managed code.
		try {
			Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
			// The argument slot carries the local reference handle, not the managed string.
			__args [0] = new Java.Interop.JniArgumentValue (native_loggingBehavior);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		} finally {
			// Releases the local reference made above; without it, each call would keep a Java
			// string reference alive until the surrounding JNI frame ends.
			Android.Runtime.JNIEnv.DeleteLocalRef (native_loggingBehavior);
		}
	}
}
