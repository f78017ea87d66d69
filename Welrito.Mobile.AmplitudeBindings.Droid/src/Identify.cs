/*
 * Wraps the Java class com.amplitude.api.Identify. The managed constructor creates a new Java
 * instance, and twelve Set overloads pass a string key, plus a boolean, double, int, float, long
 * or string value or an array of one of these, to the matching Java set method. Each overload
 * turns its key and any string or array value into JNI local references, makes a virtual call
 * through _members and wraps the Identify it returns, so calls can be chained. A finally block
 * frees those references whether or not the call throws.
 */
using Android.Runtime;
using Java.Interop;
using Org.Json;
using System;

namespace Welrito.Mobile.AmplitudeBindings.Droid {

	/// <java-name>
	/// com/amplitude/api/Identify
	/// </java-name>
	[Register("com/amplitude/api/Identify", DoNotGenerateAcw = true)]
	public class Identify : Java.Lang.Object
	{
		/// <summary>
		/// Every method id below is resolved through _members against this Java class.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amplitude/api/Identify", typeof (Identify));

		/// <summary>
		/// class_ref reads the Java class handle from _members on each access rather than keeping
		/// its own copy.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the static _members means every Identify shares one method lookup.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Unlike the invokers, the threshold class here is the static class handle, not the
		/// runtime class of each object.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java Identify handle instead of creating a new object; transfer states
		/// whether the reference is taken over.
		/// </summary>
		protected Identify (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[Register (".ctor", "()V", "")]
		public unsafe Identify () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle set before this body runs means the Java object already exists, so no
			// second one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() ties creation to the runtime type of this, which can be a
				// subclass of Identify.
				var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// SetHandle takes over the local reference and binds the new Java object to this
				// wrapper before FinishCreateInstance completes the construction.
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;Z)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, bool value)
		{
			// The id names the Java set(String, boolean) method; Z is JNI's code for boolean.
			const string __id = "set.(Ljava/lang/String;Z)Lcom/amplitude/api/Identify;";
			// The key becomes a Java string local reference, which the finally block deletes even
			// if the call throws.
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				// The arguments sit in a stack-allocated array of two JniArgumentValue items,
				// freed when the method returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (value);
				// InvokeVirtualObjectMethod dispatches on this and returns a JNI reference to the
				// resulting Identify.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// TransferLocalRef hands that reference to GetObject, which wraps it; the ! adds
				// no runtime null check.
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Only the key needs deleting, because the bool travels by value in its argument
				// slot.
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;[Z)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, bool[]? value)
		{
			const string __id = "set.(Ljava/lang/String;[Z)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			// A bool[] is copied into a new Java boolean[] ([Z); like the key, it is a local
			// reference freed in finally.
			IntPtr native_value = JNIEnv.NewArray (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				// Both references are deleted in finally, so repeated calls do not pile up local
				// references.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;D)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, double value)
		{
			// D is JNI's code for double. Set("k", 3.0) picks this overload, while Set("k", 3)
			// picks the int one.
			const string __id = "set.(Ljava/lang/String;D)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;[D)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, double[]? value)
		{
			const string __id = "set.(Ljava/lang/String;[D)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			// A double[] becomes a Java double[] ([D), released with the key in finally.
			IntPtr native_value = JNIEnv.NewArray (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Java receives its own array, so changing the managed double[] after the call
				// does not reach it.
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;I)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, int value)
		{
			const string __id = "set.(Ljava/lang/String;I)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;[I)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, int[]? value)
		{
			const string __id = "set.(Ljava/lang/String;[I)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			// An int[] is passed as a Java int[] ([I) and is never widened to long[] or double[].
			IntPtr native_value = JNIEnv.NewArray (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;F)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, float value)
		{
			// F is float. A literal like 1.5f lands here, while 1.5 without the suffix goes to the
			// double overload.
			const string __id = "set.(Ljava/lang/String;F)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				// The float stays 32-bit on both sides; no widening to double happens.
				__args [1] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;[F)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, float[]? value)
		{
			const string __id = "set.(Ljava/lang/String;[F)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			// A float[] travels as a Java float[] ([F).
			IntPtr native_value = JNIEnv.NewArray (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;J)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, long value)
		{
			// J is JNI's code for long. Set("k", 5L) lands here, and a long argument is never
			// narrowed to the int overload.
			const string __id = "set.(Ljava/lang/String;J)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (value);
				// A long keeps all 64 bits across JNI, since Java's long is also 64-bit.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;[J)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, long[]? value)
		{
			const string __id = "set.(Ljava/lang/String;[J)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			// A long[] becomes a Java long[] ([J) and is freed after the call.
			IntPtr native_value = JNIEnv.NewArray (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;Ljava/lang/String;)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, string? value)
		{
			// A bare null value does not compile, because it fits this overload and every array
			// overload equally well; a cast such as (string?)null picks this one.
			const string __id = "set.(Ljava/lang/String;Ljava/lang/String;)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			// The value is converted with NewString like the key, so each string is its own local
			// reference.
			IntPtr native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Identify']/method[@name='set']"
		[Register ("set", "(Ljava/lang/String;[Ljava/lang/String;)Lcom/amplitude/api/Identify;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Identify Set (string? key, string[]? value)
		{
			// [Ljava/lang/String; is JNI's name for String[].
			const string __id = "set.(Ljava/lang/String;[Ljava/lang/String;)Lcom/amplitude/api/Identify;";
			IntPtr native_key = JNIEnv.NewString (key);
			// NewArray builds a Java String[] from the managed strings, and that array reference
			// is freed in finally.
			IntPtr native_value = JNIEnv.NewArray (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

	}
}
