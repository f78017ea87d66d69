/*
 * Wraps a Java access-token object so C# can read it. Each property or method calls a no-argument
 * Java getter through JNI and converts the result to a .NET string, a Java Date or a string array.
 * The constructor checks the handle's type and takes a global reference to its class. CallObject
 * resolves method IDs against that class and caches them in static fields. Nothing is cached on
 * the managed side, so each read calls into Java again and returns what the Java object holds at
 * that moment.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltatra.Facebookslim
{
	[global::Android.Runtime.Register ("com/taltatra/facebookslim/AccessTokenSlim", DoNotGenerateAcw=true)]
	internal partial class IAccessTokenSlimInvoker : global::Java.Lang.Object, IAccessTokenSlim {
		/// <summary>
		/// Metadata for the Java token type; Validate checks incoming handles against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/facebookslim/AccessTokenSlim", typeof (IAccessTokenSlimInvoker));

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
		/// Global reference to the wrapped object's Java class; it is freed and zeroed in Dispose.
		/// </summary>
		IntPtr class_ref;

		public static IAccessTokenSlim? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IAccessTokenSlim> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Throws InvalidCastException naming the actual Java class when the handle is not a
			// token, before the base constructor runs.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltatra.facebookslim.AccessTokenSlim"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference only once, because it is zeroed right after.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IAccessTokenSlimInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one for the object's lifetime and
			// then released at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Shared path for every getter here. It resolves the ID on first use, then calls the
		/// no-argument Java method and returns the result as a local reference that the caller must
		/// take over.
		/// </summary>
		IntPtr CallObject (ref IntPtr id, string name, string signature)
		{
			if (id == IntPtr.Zero)
				id = JNIEnv.GetMethodID (class_ref, name, signature);
			return JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id);
		}

		static IntPtr id_getApplicationId;
		public string ApplicationId {
			// GetString with TransferLocalRef converts the Java string and frees the local
			// reference in one step.
			get { return JNIEnv.GetString (CallObject (ref id_getApplicationId, "getApplicationId", "()Ljava/lang/String;"), JniHandleOwnership.TransferLocalRef); }
		}

		static IntPtr id_getDataAccessExpirationTime;
		public global::Java.Util.Date? DataAccessExpirationTime {
			// Dates come back as Java.Util.Date peers rather than System.DateTime, so any
			// conversion is left to callers.
			get { return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (CallObject (ref id_getDataAccessExpirationTime, "getDataAccessExpirationTime", "()Ljava/util/Date;"), JniHandleOwnership.TransferLocalRef); }
		}

		static IntPtr id_getExpires;
		public global::Java.Util.Date? Expires {
			get { return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (CallObject (ref id_getExpires, "getExpires", "()Ljava/util/Date;"), JniHandleOwnership.TransferLocalRef); }
		}

		static IntPtr id_getGraphDomain;
		public string? GraphDomain {
			// Same conversion as ApplicationId; only this property is typed as nullable.
			get { return JNIEnv.GetString (CallObject (ref id_getGraphDomain, "getGraphDomain", "()Ljava/lang/String;"), JniHandleOwnership.TransferLocalRef); }
		}

		static IntPtr id_getLastRefresh;
		public global::Java.Util.Date? LastRefresh {
			get { return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (CallObject (ref id_getLastRefresh, "getLastRefresh", "()Ljava/util/Date;"), JniHandleOwnership.TransferLocalRef); }
		}

		static IntPtr id_getToken;
		public string Token {
			get { return JNIEnv.GetString (CallObject (ref id_getToken, "getToken", "()Ljava/lang/String;"), JniHandleOwnership.TransferLocalRef); }
		}

		static IntPtr id_getUserId;
		public string UserId {
			get { return JNIEnv.GetString (CallObject (ref id_getUserId, "getUserId", "()Ljava/lang/String;"), JniHandleOwnership.TransferLocalRef); }
		}

		static IntPtr id_getDeclinedPermissions;
		public string[] GetDeclinedPermissions ()
		{
			// GetArray turns the Java String[] into a managed string[] of the element type given
			// and takes over the local reference.
			return (string[]) JNIEnv.GetArray (CallObject (ref id_getDeclinedPermissions, "getDeclinedPermissions", "()[Ljava/lang/String;"), JniHandleOwnership.TransferLocalRef, typeof (string));
		}

		static IntPtr id_getExpiredPermissions;
		public string[] GetExpiredPermissions ()
		{
			// Same path as GetDeclinedPermissions, with its own cached method ID.
			return (string[]) JNIEnv.GetArray (CallObject (ref id_getExpiredPermissions, "getExpiredPermissions", "()[Ljava/lang/String;"), JniHandleOwnership.TransferLocalRef, typeof (string));
		}

		static IntPtr id_getPermissions;
		public string[] GetPermissions ()
		{
			// Same path again; each call crosses into Java and builds a new managed array.
			return (string[]) JNIEnv.GetArray (CallObject (ref id_getPermissions, "getPermissions", "()[Ljava/lang/String;"), JniHandleOwnership.TransferLocalRef, typeof (string));
		}
	}
}
