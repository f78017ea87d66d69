/*
 * Exposes one static Java helper that takes a store product and returns a nullable result typed as
 * the concrete product class. C# code never creates instances of this type. GetAmazonProduct calls
 * the Java static method through the class's member cache, passes the argument's Java handle and
 * wraps the returned reference.
 */
#pragma warning disable 1591
#nullable restore
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases.Amazon {
	/// <summary>
	/// No Java callable wrapper is generated; this type only binds to the existing Java class of
	/// that name.
	/// </summary>
	[global::Android.Runtime.Register ("com/revenuecat/purchases/amazon/AmazonStoreProductKt", DoNotGenerateAcw=true)]
	public sealed class AmazonStoreProductKt : global::Java.Lang.Object {
		/// <summary>
		/// Caches the Java class and the static method's ID for GetAmazonProduct.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/amazon/AmazonStoreProductKt", typeof (AmazonStoreProductKt));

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
		/// Only the runtime builds instances, from existing Java references; there is no public
		/// constructor.
		/// </summary>
		internal AmazonStoreProductKt (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProductKt']/method[@name='getAmazonProduct' and count(parameter)=1 and parameter[1][@type='com.revenuecat.purchases.models.StoreProduct']]"
		[global::Android.Runtime.Register ("getAmazonProduct", "(Lcom/revenuecat/purchases/models/StoreProduct;)Lcom/revenuecat/purchases/amazon/AmazonStoreProduct;", "")]
		public static unsafe global::Com.Revenuecat.Purchases.Amazon.AmazonStoreProduct? GetAmazonProduct (global::Com.Revenuecat.Purchases.Models.IStoreProduct? obj)
		{
			// Key of the static method; it must match the Java name and JNI descriptor exactly.
			const string __id = "getAmazonProduct.(Lcom/revenuecat/purchases/models/StoreProduct;)Lcom/revenuecat/purchases/amazon/AmazonStoreProduct;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null argument becomes a null Java reference; no local reference is created
				// here, so the finally block only needs KeepAlive.
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				// Calls the Java static method on the class, with no receiver object.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// GetObject takes over the returned reference and yields null when Java returns
				// null.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Amazon.AmazonStoreProduct> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (obj);
			}
		}

	}
}
