/*
 * Binds a Java class but gives C# only the runtime plumbing: the member cache, the class handle,
 * the threshold properties and the constructor that wraps an existing Java reference. No Java
 * methods of the class can be reached through this type, and it has no public constructor.
 */
#pragma warning disable 1591
#nullable restore
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases.Amazon {
	/// <summary>
	/// No Java callable wrapper is generated, because the Java class already exists under this
	/// name.
	/// </summary>
	[global::Android.Runtime.Register ("com/revenuecat/purchases/amazon/ErrorsKt", DoNotGenerateAcw=true)]
	public sealed class ErrorsKt : global::Java.Lang.Object {
		/// <summary>
		/// Resolves the Java class for the runtime; with no bound methods, no method IDs are ever
		/// cached here.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/amazon/ErrorsKt", typeof (ErrorsKt));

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
		/// Used only by the runtime to wrap an existing Java reference.
		/// </summary>
		internal ErrorsKt (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
