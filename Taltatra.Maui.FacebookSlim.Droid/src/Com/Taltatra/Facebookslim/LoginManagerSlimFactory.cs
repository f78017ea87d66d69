/*
 * Wraps a Java factory class for login managers with the same JNI plumbing as the other classes
 * here. One static _members table resolves the class handle, the threshold class and the threshold
 * type. A protected constructor wraps an existing Java instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltatra.Facebookslim
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.taltatra.facebookslim']/class[@name='LoginManagerSlimFactory']"
	[global::Android.Runtime.Register ("com/taltatra/facebookslim/LoginManagerSlimFactory", DoNotGenerateAcw=true)]
	public partial class LoginManagerSlimFactory : global::Java.Lang.Object {
		/// <summary>
		/// Links the Java class com/taltatra/facebookslim/LoginManagerSlimFactory to this managed
		/// type. The class_ref, ThresholdClass and ThresholdType properties all read from it.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0051:Remove unused private members", Justification = "https://github.com/xamarin/xamarin-android/issues/8613")]
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/facebookslim/LoginManagerSlimFactory", typeof (LoginManagerSlimFactory));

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

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The transfer argument decides whether this wrapper owns the passed JNI reference. Pass
		/// DoNotTransfer when the caller keeps responsibility for releasing it.
		/// </summary>
		protected LoginManagerSlimFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
