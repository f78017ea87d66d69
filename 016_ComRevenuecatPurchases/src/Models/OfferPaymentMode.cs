/*
 * Exposes a Java enum of offer payment modes to managed code. Each constant property reads the
 * matching Java static field by name and type descriptor through the shared _members table, then
 * wraps the returned reference. None of these reads is cached in this class. ValueOf and Values
 * call the enum's static Java methods of the same names. The constructor is internal, so instances
 * come only from wrapping references that Java hands back.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases.Models {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='OfferPaymentMode']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/models/OfferPaymentMode", DoNotGenerateAcw=true)]
	public sealed class OfferPaymentMode : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='OfferPaymentMode']/field[@name='DISCOUNTED_RECURRING_PAYMENT']"
		[Register ("DISCOUNTED_RECURRING_PAYMENT")]
		public static global::Com.Revenuecat.Purchases.Models.OfferPaymentMode DiscountedRecurringPayment {
			get {
				// The field ID is the field name, a dot, then the JNI type descriptor. The
				// descriptor must name this enum class or the field lookup fails.
				const string __id = "DISCOUNTED_RECURRING_PAYMENT.Lcom/revenuecat/purchases/models/OfferPaymentMode;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef lets the wrapper free the local reference returned by
				// GetObjectValue.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.OfferPaymentMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='OfferPaymentMode']/field[@name='FREE_TRIAL']"
		[Register ("FREE_TRIAL")]
		public static global::Com.Revenuecat.Purchases.Models.OfferPaymentMode FreeTrial {
			get {
				// Follows the same name-and-descriptor lookup as DiscountedRecurringPayment.
				const string __id = "FREE_TRIAL.Lcom/revenuecat/purchases/models/OfferPaymentMode;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.OfferPaymentMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='OfferPaymentMode']/field[@name='SINGLE_PAYMENT']"
		[Register ("SINGLE_PAYMENT")]
		public static global::Com.Revenuecat.Purchases.Models.OfferPaymentMode SinglePayment {
			get {
				const string __id = "SINGLE_PAYMENT.Lcom/revenuecat/purchases/models/OfferPaymentMode;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.OfferPaymentMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Handle of the Java enum class, taken from _members and shared with other code in the
		/// assembly.
		/// </summary>
		internal static IntPtr class_ref {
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
		/// Instances come only from wrapping existing Java references, as the constant properties
		/// and ValueOf do.
		/// </summary>
		internal OfferPaymentMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Binds the Java enum class name to this type. The static field reads and static method
		/// calls both go through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/models/OfferPaymentMode", typeof (OfferPaymentMode));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='OfferPaymentMode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/revenuecat/purchases/models/OfferPaymentMode;", "")]
		public static unsafe global::Com.Revenuecat.Purchases.Models.OfferPaymentMode? ValueOf (string? value)
		{
			// The method ID is the Java method name, a dot, then its JNI signature: one String in
			// and this enum out.
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/revenuecat/purchases/models/OfferPaymentMode;";
			// Turns the managed string into a Java string local reference that this method owns
			// and must delete.
			IntPtr native_value = JNIEnv.NewString (value);
			try {
				// Reserves one argument slot on the stack, which is why the method is unsafe. The
				// slot carries the Java string handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Java's Enum.valueOf needs an exact constant name such as "FREE_TRIAL"; any other
				// name makes the Java call throw.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.OfferPaymentMode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs even when the call throws, so the Java string never outlives this method.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='OfferPaymentMode']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/revenuecat/purchases/models/OfferPaymentMode;", "")]
		public static unsafe global::Com.Revenuecat.Purchases.Models.OfferPaymentMode[] Values ()
		{
			const string __id = "values.()[Lcom/revenuecat/purchases/models/OfferPaymentMode;";
			try {
				// values() takes no arguments, so null is passed in place of an argument array.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// GetArray copies the returned Java array into a managed OfferPaymentMode array,
				// in the order Java returns the constants. It also takes ownership of the array's
				// local reference.
				return (global::Com.Revenuecat.Purchases.Models.OfferPaymentMode[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (Com.Revenuecat.Purchases.Models.OfferPaymentMode));
			} finally {
			}
		}

	}
}
