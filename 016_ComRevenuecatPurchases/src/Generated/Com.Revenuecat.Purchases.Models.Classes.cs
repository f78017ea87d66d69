/*
 * Wraps four Java model classes from the com/revenuecat/purchases/models package as sealed managed
 * types. Each instance holds a reference to an existing Java object and reads its values through
 * JNI. Every wrapper keeps one static member table keyed by the Java class name. Each property
 * getter builds a "name.signature" key, calls the Java getter on this instance through that table,
 * and converts the JNI result into a .NET string, number, list or interface wrapper. Instances
 * come only from the internal handle constructor, so nothing here creates Java objects.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases.Models {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Period']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/models/Period", DoNotGenerateAcw=true)]
	public sealed partial class Period : global::Java.Lang.Object {

		/// <summary>
		/// Shared by every Period instance, this table ties the Java class name to this managed
		/// type, and all JNI calls in this class are resolved through it rather than per object.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/models/Period", typeof (Period));

		/// <summary>
		/// Raw JNI handle of the Java class, read from the member table; "new" hides the base
		/// class's own class_ref.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the base object code this type's member table instead of the base Java.Lang.Object
		/// one, so peer lookups use the Period Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the base binding code this wrapper's Java class
		/// and its managed type.
		/// </summary>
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
		/// Wraps a Java reference that already exists, and transfer says whether the wrapper takes
		/// over that reference or makes its own. Because the constructor is internal, Period
		/// objects come from the runtime's marshaling, not from callers.
		/// </summary>
		internal Period (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public unsafe string Iso8601 {
			[Register ("getIso8601", "()Ljava/lang/String;", "")]
			get {
				// The key is the Java method name plus its JNI signature, where
				// "()Ljava/lang/String;" means no parameters and a java.lang.String result. It
				// must match the Java method exactly or the lookup fails when the getter runs.
				const string __id = "getIso8601.()Ljava/lang/String;";
				try {
					// Calls the Java getter on the wrapped object without virtual dispatch, and
					// null means no arguments are passed.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Converts the Java string to a .NET string, and TransferLocalRef frees the
					// JNI local reference; without it, every read would leave one more local
					// reference behind.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe int Value {
			[Register ("getValue", "()I", "")]
			get {
				// "()I" marks a no-argument method returning a Java int, which comes back directly
				// as Int32 with no handle to free.
				const string __id = "getValue.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='StoreTransaction']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/models/StoreTransaction", DoNotGenerateAcw=true)]
	public sealed partial class StoreTransaction : global::Java.Lang.Object {

		/// <summary>
		/// Same kind of member table as Period's, but bound to the Java StoreTransaction class so
		/// its method keys resolve against that class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/models/StoreTransaction", typeof (StoreTransaction));

		internal static new IntPtr class_ref {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal StoreTransaction (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Declared nullable, unlike PurchaseToken, even though both read their string the same
		/// way. The annotation only makes the compiler ask callers to check for null.
		/// </summary>
		public unsafe string? OrderId {
			[Register ("getOrderId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getOrderId.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe long PurchaseTime {
			[Register ("getPurchaseTime", "()J", "")]
			get {
				// "()J" marks a Java long result, returned as Int64 unchanged, and its unit is
				// whatever the Java getter uses.
				const string __id = "getPurchaseTime.()J";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public unsafe string PurchaseToken {
			[Register ("getPurchaseToken", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getPurchaseToken.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe global::System.Collections.Generic.IList<string> ProductIds {
			[Register ("getProductIds", "()Ljava/util/List;", "")]
			get {
				// The signature promises only a raw java.util.List, so the string element type
				// comes from this property's declaration, not from JNI.
				const string __id = "getProductIds.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Turns the returned Java list into an IList<string> and takes over the local
					// reference. The trailing ! only silences the compiler's null warning and does
					// no check at run time.
					return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Transaction']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/models/Transaction", DoNotGenerateAcw=true)]
	public sealed partial class Transaction : global::Java.Lang.Object {

		/// <summary>
		/// Member table for the Java Transaction class, used by both string getters below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/models/Transaction", typeof (Transaction));

		internal static new IntPtr class_ref {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal Transaction (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public unsafe string TransactionIdentifier {
			[Register ("getTransactionIdentifier", "()Ljava/lang/String;", "")]
			get {
				// Follows the same steps as the other string getters: look up by name and
				// signature, call without virtual dispatch, then convert and release the local
				// reference.
				const string __id = "getTransactionIdentifier.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe string ProductIdentifier {
			[Register ("getProductIdentifier", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getProductIdentifier.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='SubscriptionOptions']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/models/SubscriptionOptions", DoNotGenerateAcw=true)]
	public sealed partial class SubscriptionOptions : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/models/SubscriptionOptions", typeof (SubscriptionOptions));

		internal static new IntPtr class_ref {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal SubscriptionOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public unsafe global::Com.Revenuecat.Purchases.Models.ISubscriptionOption? DefaultOffer {
			[Register ("getDefaultOffer", "()Lcom/revenuecat/purchases/models/SubscriptionOption;", "")]
			get {
				// The return type in this signature is the Java SubscriptionOption interface,
				// which is why the result is typed as ISubscriptionOption rather than a class.
				const string __id = "getDefaultOffer.()Lcom/revenuecat/purchases/models/SubscriptionOption;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// GetObject finds or builds a managed wrapper for the returned Java object,
					// typed as the interface. The property is declared nullable, so callers must
					// handle a null result.
					return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}
}
