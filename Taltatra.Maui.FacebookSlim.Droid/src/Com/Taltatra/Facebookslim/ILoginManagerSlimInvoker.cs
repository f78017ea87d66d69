/*
 * Wraps a Java LoginManagerSlim object so managed code can call its onActivityResult. The
 * constructor checks the object's Java type and keeps a global reference to the object's own
 * class. The call looks up the Java method against that class once and invokes it through JNI.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltatra.Facebookslim
{
	// The invoker's peer plumbing and the onActivityResult call, which ILoginManagerSlim.cs declares
	// a callback for but did not bind.
	internal partial class ILoginManagerSlimInvoker {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/facebookslim/LoginManagerSlim", typeof (ILoginManagerSlimInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		IntPtr class_ref;

		/// <summary>
		/// Validate runs as the base constructor's argument, so a handle of the wrong Java type
		/// throws InvalidCastException before any wrapping happens.
		/// </summary>
		public ILoginManagerSlimInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltatra.facebookslim.LoginManagerSlim"));
			return handle;
		}

		static IntPtr id_onActivityResult_IILandroid_content_Intent_;
		public unsafe bool OnActivityResult (int p0, int p1, global::Android.Content.Intent? p2)
		{
			// The method ID is looked up once and kept in a static field, so later calls on any
			// instance reuse it.
			if (id_onActivityResult_IILandroid_content_Intent_ == IntPtr.Zero)
				id_onActivityResult_IILandroid_content_Intent_ = JNIEnv.GetMethodID (class_ref, "onActivityResult", "(IILandroid/content/Intent;)Z");
			// The three arguments sit in a stack-allocated JValue array that needs no freeing and
			// lives only for this call.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_onActivityResult_IILandroid_content_Intent_, __args);
		}
	}
}
