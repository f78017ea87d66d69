/*
 * Lets managed code call a Java object that implements the LoginResultListener interface. The
 * constructor checks the handle's Java type, then keeps a global reference to the object's own
 * class. On first use, each of the three callbacks looks up its Java method against that class,
 * caches the ID in a static field and calls it through JNI. Dispose releases the class reference
 * before the base class disposes the object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltatra.Facebookslim
{
	[global::Android.Runtime.Register ("com/taltatra/facebookslim/LoginResultListener", DoNotGenerateAcw=true)]
	internal partial class ILoginResultListenerInvoker : global::Java.Lang.Object, ILoginResultListener {
		/// <summary>
		/// _members names the Java interface, and java_class_ref, which Validate checks against, is
		/// taken from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/facebookslim/LoginResultListener", typeof (ILoginResultListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		/// <summary>
		/// Returns the managed object for a JNI handle; transfer states whether the handle's
		/// reference is taken over.
		/// </summary>
		public static ILoginResultListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ILoginResultListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltatra.facebookslim.LoginResultListener"));
			return handle;
		}

		/// <summary>
		/// Zeroing class_ref after deleting it makes a second Dispose skip the delete.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ILoginResultListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, valid only in the current native frame. It
			// is promoted to a global reference here, and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static IntPtr id_onCanceled;
		public void OnCanceled ()
		{
			// The first call resolves the no-argument, void onCanceled against class_ref, and the
			// ID then stays cached.
			if (id_onCanceled == IntPtr.Zero)
				id_onCanceled = JNIEnv.GetMethodID (class_ref, "onCanceled", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCanceled);
		}

		static IntPtr id_onError_Ljava_lang_Exception_;
		public unsafe void OnError (global::Java.Lang.Exception? p0)
		{
			if (id_onError_Ljava_lang_Exception_ == IntPtr.Zero)
				id_onError_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onError", "(Ljava/lang/Exception;)V");
			// The single argument is packed into a stack-allocated JValue array, which needs no
			// freeing and lives only for this call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onError_Ljava_lang_Exception_, __args);
		}

		static IntPtr id_onSuccess_Lcom_taltatra_facebookslim_LoginResultSlim_;
		public unsafe void OnSuccess (global::Com.Taltatra.Facebookslim.ILoginResultSlim? p0)
		{
			// The JNI signature expects a LoginResultSlim, the Java type that
			// ILoginResultSlimInvoker wraps.
			if (id_onSuccess_Lcom_taltatra_facebookslim_LoginResultSlim_ == IntPtr.Zero)
				id_onSuccess_Lcom_taltatra_facebookslim_LoginResultSlim_ = JNIEnv.GetMethodID (class_ref, "onSuccess", "(Lcom/taltatra/facebookslim/LoginResultSlim;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSuccess_Lcom_taltatra_facebookslim_LoginResultSlim_, __args);
		}
	}
}
