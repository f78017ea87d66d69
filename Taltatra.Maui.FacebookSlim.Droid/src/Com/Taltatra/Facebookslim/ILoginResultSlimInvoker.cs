/*
 * Lets managed code read a Java LoginResultSlim object: its access token and two string arrays of
 * recently granted and recently denied permissions. The constructor checks the handle's Java type
 * and keeps a global reference to the object's class. Each getter uses that reference to look up
 * its Java method once and cache the ID in a static field, and Dispose releases it. Every getter
 * gets a fresh local reference from Java and hands ownership of it to the conversion call.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltatra.Facebookslim
{
	[global::Android.Runtime.Register ("com/taltatra/facebookslim/LoginResultSlim", DoNotGenerateAcw=true)]
	internal partial class ILoginResultSlimInvoker : global::Java.Lang.Object, ILoginResultSlim {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/facebookslim/LoginResultSlim", typeof (ILoginResultSlimInvoker));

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

		/// <summary>
		/// class_ref is the concrete class of this object, found at construction, not the interface
		/// handle that java_class_ref reads from _members.
		/// </summary>
		IntPtr class_ref;

		public static ILoginResultSlim? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ILoginResultSlim> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// IsInstanceOf also accepts objects whose classes implement or extend LoginResultSlim.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltatra.facebookslim.LoginResultSlim"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ILoginResultSlimInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// Deleting the local reference right away keeps the constructor from holding a JNI
			// local slot.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static IntPtr id_getAccessToken;
		public global::Com.Taltatra.Facebookslim.IAccessTokenSlim? AccessToken {
			get {
				if (id_getAccessToken == IntPtr.Zero)
					id_getAccessToken = JNIEnv.GetMethodID (class_ref, "getAccessToken", "()Lcom/taltatra/facebookslim/AccessTokenSlim;");
				// CallObjectMethod yields a local reference. TransferLocalRef lets GetObject take
				// it over and free it, so repeated reads do not pile up references.
				return global::Java.Lang.Object.GetObject<global::Com.Taltatra.Facebookslim.IAccessTokenSlim> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getAccessToken), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getRecentlyDeniedPermissions;
		public string[]? GetRecentlyDeniedPermissions ()
		{
			if (id_getRecentlyDeniedPermissions == IntPtr.Zero)
				id_getRecentlyDeniedPermissions = JNIEnv.GetMethodID (class_ref, "getRecentlyDeniedPermissions", "()[Ljava/lang/String;");
			// JNIEnv.GetArray turns the returned Java String[] into a managed string[], using
			// typeof(string) as the element type, and takes over the local array reference.
			return (string[]?) JNIEnv.GetArray (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getRecentlyDeniedPermissions), JniHandleOwnership.TransferLocalRef, typeof (string));
		}

		static IntPtr id_getRecentlyGrantedPermissions;
		public string[]? GetRecentlyGrantedPermissions ()
		{
			// Same path as the denied list; the two method IDs are cached in separate static
			// fields.
			if (id_getRecentlyGrantedPermissions == IntPtr.Zero)
				id_getRecentlyGrantedPermissions = JNIEnv.GetMethodID (class_ref, "getRecentlyGrantedPermissions", "()[Ljava/lang/String;");
			return (string[]?) JNIEnv.GetArray (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getRecentlyGrantedPermissions), JniHandleOwnership.TransferLocalRef, typeof (string));
		}
	}
}
