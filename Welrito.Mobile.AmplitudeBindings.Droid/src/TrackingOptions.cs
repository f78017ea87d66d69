/*
 * Wraps the Java TrackingOptions class through JNI, binding only its no-argument constructor. The
 * static _members table, keyed by the JNI class name, backs the handle properties and the
 * constructor, which creates the Java object and binds its handle to this wrapper; the protected
 * constructor instead wraps a Java object that already exists.
 */
using Android.Runtime;
using Java.Interop;
using Org.Json;
using System;

namespace Welrito.Mobile.AmplitudeBindings.Droid {

	/// <java-name>
	/// com/amplitude/api/TrackingOptions
	/// </java-name>
	[Register("com/amplitude/api/TrackingOptions", DoNotGenerateAcw = true)]
	public class TrackingOptions : Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amplitude/api/TrackingOptions", typeof (TrackingOptions));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected TrackingOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[Register (".ctor", "()V", "")]
		public unsafe TrackingOptions () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object is already bound, so the wrapper never gets a
			// second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

	}
}
