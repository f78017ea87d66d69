/*
 * Wraps the Java enum PurchaseState so managed code can read its three constants, PENDING,
 * PURCHASED and UNSPECIFIED_STATE, and call its static valueOf and values methods through JNI.
 * Each constant property reads its static field anew on every access through the shared _members
 * table, then wraps the returned reference with GetObject. The class has no public constructor, so
 * instances come only from these fields, from valueOf or values, or from wrapping an existing Java
 * reference.
 */
using Android.Runtime;
using Com.Revenuecat.Purchases.Models;
using Java.Interop;
using System;

namespace Com.Revenuecat.Purchases.Models {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PurchaseState']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/models/PurchaseState", DoNotGenerateAcw=true)]
	public sealed class PurchaseState : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PurchaseState']/field[@name='PENDING']"
		[Register ("PENDING")]
		public static global::Com.Revenuecat.Purchases.Models.PurchaseState? Pending {
			get {
				// The __id pairs the field name with its type descriptor, the enum class itself,
				// which is how the static field is resolved.
				const string __id = "PENDING.Lcom/revenuecat/purchases/models/PurchaseState;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.PurchaseState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PurchaseState']/field[@name='PURCHASED']"
		[Register ("PURCHASED")]
		public static global::Com.Revenuecat.Purchases.Models.PurchaseState? Purchased {
			get {
				// Same lookup as Pending, for the PURCHASED field.
				const string __id = "PURCHASED.Lcom/revenuecat/purchases/models/PurchaseState;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.PurchaseState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PurchaseState']/field[@name='UNSPECIFIED_STATE']"
		[Register ("UNSPECIFIED_STATE")]
		public static global::Com.Revenuecat.Purchases.Models.PurchaseState? UnspecifiedState {
			get {
				// Same lookup again, for the UNSPECIFIED_STATE field.
				const string __id = "UNSPECIFIED_STATE.Lcom/revenuecat/purchases/models/PurchaseState;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.PurchaseState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Raw JNI handle of the enum class, read from _members.
		/// </summary>
		internal static new IntPtr class_ref {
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

		/// <summary>
		/// Only way to build a wrapper: adopt an existing Java enum reference with the given
		/// ownership.
		/// </summary>
		internal PurchaseState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PurchaseState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/revenuecat/purchases/models/PurchaseState;", "")]
		public static unsafe global::Com.Revenuecat.Purchases.Models.PurchaseState? ValueOf (string? value)
		{
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/revenuecat/purchases/models/PurchaseState;";
			// The name becomes a JNI string local reference that is freed in finally even if the
			// call throws. Java enum valueOf accepts only an exact constant name such as PENDING
			// and throws for any other.
			var native_value = JNIEnv.NewString (value);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				// StaticMethods is used because valueOf belongs to the class, so no instance is
				// passed.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.PurchaseState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PurchaseState']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/revenuecat/purchases/models/PurchaseState;", "")]
		public static unsafe global::Com.Revenuecat.Purchases.Models.PurchaseState?[] Values ()
		{
			const string __id = "values.()[Lcom/revenuecat/purchases/models/PurchaseState;";
			// values returns a Java array of every constant, which GetArray converts into a
			// managed PurchaseState array.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return (global::Com.Revenuecat.Purchases.Models.PurchaseState?[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Revenuecat.Purchases.Models.PurchaseState));
		}

		/// <summary>
		/// Declared last, but as a static field initializer it runs before any static member above
		/// is first used, so the properties and methods can rely on it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/models/PurchaseState", typeof (PurchaseState));
	}
}
