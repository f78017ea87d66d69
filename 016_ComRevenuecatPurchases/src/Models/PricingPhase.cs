/*
 * Wraps the Java PricingPhase object. It groups a billing Period, a RecurrenceMode, a nullable
 * java.lang.Integer cycle count and a Price. Through JNI, managed code can construct it, read it,
 * copy it and write it to a Parcel. Every member goes through the shared _members table keyed by
 * the JNI class name. Object arguments are passed as the handles of their managed wrappers, and
 * null is sent as a zero handle. No local references are created on the way in, because these
 * arguments are already Java objects rather than strings; GC.KeepAlive instead holds each wrapper
 * until its call ends. Getters and component methods build managed wrappers with GetObject from
 * the returned local reference. The nested Creator wraps PricingPhase$Creator for rebuilding
 * instances from a Parcel and allocating arrays.
 */
using Android.OS;
using Android.Runtime;
using Com.Revenuecat.Purchases.Models;
using Java.Interop;
using System;

namespace Com.Revenuecat.Purchases.Models {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']"
	 [global::Android.Runtime.Register ("com/revenuecat/purchases/models/PricingPhase", DoNotGenerateAcw=true)]
	public sealed class PricingPhase : global::Java.Lang.Object, global::Android.OS.IParcelable {
		/// <summary>
		/// Peer-member table shared by every member of PricingPhase; it binds the JNI class name
		/// and resolves member IDs from the __id keys.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/revenuecat/purchases/models/PricingPhase", typeof (PricingPhase));

		/// <summary>
		/// Raw JNI handle of the Java class, read from _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Report the bound Java class and managed type to the Java.Lang.Object base.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java PricingPhase that already exists; nint is the same type as IntPtr, so this
		/// matches the IntPtr-based wrapping constructors elsewhere.
		/// </summary>
		internal PricingPhase (nint javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/constructor[@name='PricingPhase' and count(parameter)=4 and parameter[1][@type='com.revenuecat.purchases.models.Period'] and parameter[2][@type='com.revenuecat.purchases.models.RecurrenceMode'] and parameter[3][@type='java.lang.Integer'] and parameter[4][@type='com.revenuecat.purchases.models.Price']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/revenuecat/purchases/models/Period;Lcom/revenuecat/purchases/models/RecurrenceMode;Ljava/lang/Integer;Lcom/revenuecat/purchases/models/Price;)V", "")]
		public unsafe PricingPhase (global::Com.Revenuecat.Purchases.Models.Period? billingPeriod, global::Com.Revenuecat.Purchases.Models.RecurrenceMode? recurrenceMode, global::Java.Lang.Integer? billingCycleCount, global::Com.Revenuecat.Purchases.Models.Price? price)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// An already attached peer means the base constructor found an existing Java object,
			// so none is created here.
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __args = stackalloc JniArgumentValue [4];
				// Each argument is cast to Java.Lang.Object only to read its Handle; a null
				// argument becomes IntPtr.Zero, so any of the four may reach Java as null.
				__args [0] = new JniArgumentValue (billingPeriod == null ? IntPtr.Zero : ((global::Java.Lang.Object) billingPeriod).Handle);
				__args [1] = new JniArgumentValue (recurrenceMode == null ? IntPtr.Zero : ((global::Java.Lang.Object) recurrenceMode).Handle);
				// billingCycleCount is a boxed java.lang.Integer rather than an int, which is what
				// permits a zero handle here. A count of 0 still needs a non-null Integer.
				__args [2] = new JniArgumentValue (billingCycleCount == null ? IntPtr.Zero : ((global::Java.Lang.Object) billingCycleCount).Handle);
				__args [3] = new JniArgumentValue (price == null ? IntPtr.Zero : ((global::Java.Lang.Object) price).Handle);
				// The signature lists Period, RecurrenceMode, Integer and Price in that order,
				// matching __args 0 to 3; reordering either side would bind values to the wrong
				// Java parameters.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/revenuecat/purchases/models/Period;Lcom/revenuecat/purchases/models/RecurrenceMode;Ljava/lang/Integer;Lcom/revenuecat/purchases/models/Price;)V", this.GetType (), __args);
				// The returned reference must be adopted before FinishCreateInstance completes
				// creation on this peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/revenuecat/purchases/models/Period;Lcom/revenuecat/purchases/models/RecurrenceMode;Ljava/lang/Integer;Lcom/revenuecat/purchases/models/Price;)V", this, __args);
			} finally {
				// The four wrappers are kept reachable until the JNI call is done, so none of
				// their handles is finalized while Java reads them.
				GC.KeepAlive (billingPeriod);
				GC.KeepAlive (recurrenceMode);
				GC.KeepAlive (billingCycleCount);
				GC.KeepAlive (price);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='getBillingCycleCount' and count(parameter)=0]"
		public unsafe global::Java.Lang.Integer? BillingCycleCount {
			[Register ("getBillingCycleCount", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getBillingCycleCount.()Ljava/lang/Integer;";
				// Reads getBillingCycleCount non-virtually. The result is a Java Integer wrapper,
				// not an int, and the property is declared nullable, so callers check for null
				// before using the value.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='getBillingPeriod' and count(parameter)=0]"
		public unsafe global::Com.Revenuecat.Purchases.Models.Period? BillingPeriod {
			[Register ("getBillingPeriod", "()Lcom/revenuecat/purchases/models/Period;", "")]
			get {
				const string __id = "getBillingPeriod.()Lcom/revenuecat/purchases/models/Period;";
				// Reads getBillingPeriod and wraps the returned reference as a Period, taking over
				// the local reference.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Period> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='getOfferPaymentMode' and count(parameter)=0]"
		public unsafe global::Com.Revenuecat.Purchases.Models.OfferPaymentMode? OfferPaymentMode {
			[Register ("getOfferPaymentMode", "()Lcom/revenuecat/purchases/models/OfferPaymentMode;", "")]
			get {
				// This value has no matching constructor parameter or component method in this
				// class; it can only be read through getOfferPaymentMode.
				const string __id = "getOfferPaymentMode.()Lcom/revenuecat/purchases/models/OfferPaymentMode;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.OfferPaymentMode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='getPrice' and count(parameter)=0]"
		public unsafe global::Com.Revenuecat.Purchases.Models.Price? Price {
			[Register ("getPrice", "()Lcom/revenuecat/purchases/models/Price;", "")]
			get {
				const string __id = "getPrice.()Lcom/revenuecat/purchases/models/Price;";
				// Returns a wrapper of the Price binding declared alongside this class, so
				// AmountMicros, CurrencyCode and Formatted can be read from it.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Price> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='getRecurrenceMode' and count(parameter)=0]"
		public unsafe global::Com.Revenuecat.Purchases.Models.RecurrenceMode? RecurrenceMode {
			[Register ("getRecurrenceMode", "()Lcom/revenuecat/purchases/models/RecurrenceMode;", "")]
			get {
				const string __id = "getRecurrenceMode.()Lcom/revenuecat/purchases/models/RecurrenceMode;";
				// Reads getRecurrenceMode and wraps the result as a RecurrenceMode.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.RecurrenceMode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Lcom/revenuecat/purchases/models/Period;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.Period? Component1 ()
		{
			// component1 to component4 return, in order, the same types as the constructor
			// parameters: Period, RecurrenceMode, Integer and Price.
			const string __id = "component1.()Lcom/revenuecat/purchases/models/Period;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Period> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Lcom/revenuecat/purchases/models/RecurrenceMode;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.RecurrenceMode? Component2 ()
		{
			// Second component, typed as RecurrenceMode.
			const string __id = "component2.()Lcom/revenuecat/purchases/models/RecurrenceMode;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.RecurrenceMode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='component3' and count(parameter)=0]"
		[Register ("component3", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer? Component3 ()
		{
			// Third component, a nullable Integer like BillingCycleCount.
			const string __id = "component3.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='component4' and count(parameter)=0]"
		[Register ("component4", "()Lcom/revenuecat/purchases/models/Price;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.Price? Component4 ()
		{
			// Fourth component, typed as Price.
			const string __id = "component4.()Lcom/revenuecat/purchases/models/Price;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Price> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='copy' and count(parameter)=4 and parameter[1][@type='com.revenuecat.purchases.models.Period'] and parameter[2][@type='com.revenuecat.purchases.models.RecurrenceMode'] and parameter[3][@type='java.lang.Integer'] and parameter[4][@type='com.revenuecat.purchases.models.Price']]"
		[Register ("copy", "(Lcom/revenuecat/purchases/models/Period;Lcom/revenuecat/purchases/models/RecurrenceMode;Ljava/lang/Integer;Lcom/revenuecat/purchases/models/Price;)Lcom/revenuecat/purchases/models/PricingPhase;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.PricingPhase? Copy (global::Com.Revenuecat.Purchases.Models.Period? billingPeriod, global::Com.Revenuecat.Purchases.Models.RecurrenceMode? recurrenceMode, global::Java.Lang.Integer? billingCycleCount, global::Com.Revenuecat.Purchases.Models.Price? price)
		{
			// copy takes the four values in the same order as the constructor and returns a
			// separate Java PricingPhase, which GetObject wraps.
			const string __id = "copy.(Lcom/revenuecat/purchases/models/Period;Lcom/revenuecat/purchases/models/RecurrenceMode;Ljava/lang/Integer;Lcom/revenuecat/purchases/models/Price;)Lcom/revenuecat/purchases/models/PricingPhase;";
			try {
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (billingPeriod == null ? IntPtr.Zero : ((global::Java.Lang.Object) billingPeriod).Handle);
				__args [1] = new JniArgumentValue (recurrenceMode == null ? IntPtr.Zero : ((global::Java.Lang.Object) recurrenceMode).Handle);
				__args [2] = new JniArgumentValue (billingCycleCount == null ? IntPtr.Zero : ((global::Java.Lang.Object) billingCycleCount).Handle);
				__args [3] = new JniArgumentValue (price == null ? IntPtr.Zero : ((global::Java.Lang.Object) price).Handle);
				// Non-virtual call, resolved on PricingPhase itself; the arguments are passed as
				// handles only, so no local references are created here.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.PricingPhase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps all four wrappers alive through the call, as in the constructor.
				GC.KeepAlive (billingPeriod);
				GC.KeepAlive (recurrenceMode);
				GC.KeepAlive (billingCycleCount);
				GC.KeepAlive (price);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "")]
		public unsafe int DescribeContents ()
		{
			// Dispatched virtually through the Parcelable method with InvokeAbstractInt32Method,
			// unlike the getters.
			const string __id = "describeContents.()I";
			return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int' and @managed-return='value.value']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "")]
		public unsafe void WriteToParcel (global::Android.OS.Parcel? @out, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			try {
				var __args = stackalloc JniArgumentValue [2];
				// A null Parcel is sent as a zero handle.
				__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) @out) is null ? IntPtr.Zero : ((global::Java.Lang.Object) @out).Handle);
				__args [1] = new JniArgumentValue ((int) flags);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Holds the Parcel wrapper until Java has finished writing into it.
				GC.KeepAlive (@out);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/class[@name='PricingPhase.Creator']"
		[global::Android.Runtime.Register ("com/revenuecat/purchases/models/PricingPhase$Creator", DoNotGenerateAcw=true)]
		public sealed class Creator : global::Java.Lang.Object {

			/// <summary>
			/// Peer-member table for the nested Java class PricingPhase$Creator.
			/// </summary>
			static readonly JniPeerMembers _members =  new XAPeerMembers ("com/revenuecat/purchases/models/PricingPhase$Creator", typeof (global::Com.Revenuecat.Purchases.Models.PricingPhase.Creator));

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
			/// Wraps an existing Java Creator reference with the given ownership.
			/// </summary>
			internal Creator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/class[@name='PricingPhase.Creator']/constructor[@name='PricingPhase.Creator' and count(parameter)=0]"
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Creator ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when a Java peer is already attached.
				if (Handle != IntPtr.Zero)
					return;

				// ()V takes no arguments, so both creation steps get a null argument pointer.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/class[@name='PricingPhase.Creator']/method[@name='createFromParcel' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
			[Register ("createFromParcel", "(Landroid/os/Parcel;)Lcom/revenuecat/purchases/models/PricingPhase;", "")]
			public unsafe global::Com.Revenuecat.Purchases.Models.PricingPhase? CreateFromParcel (global::Android.OS.Parcel? parcel)
			{
				const string __id = "createFromParcel.(Landroid/os/Parcel;)Lcom/revenuecat/purchases/models/PricingPhase;";
				try {
					var __args = stackalloc JniArgumentValue [1];
					// The Parcel handle is the single argument; a null Parcel becomes a zero
					// handle.
					__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) parcel) is null ? IntPtr.Zero : ((global::Java.Lang.Object) parcel).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// Wraps the returned PricingPhase; the finally block keeps the Parcel wrapper
					// alive until this call has returned.
					return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.PricingPhase> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (parcel);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='PricingPhase']/class[@name='PricingPhase.Creator']/method[@name='newArray' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("newArray", "(I)[Lcom/revenuecat/purchases/models/PricingPhase;", "")]
			public unsafe global::Com.Revenuecat.Purchases.Models.PricingPhase?[] NewArray (int size)
			{
				const string __id = "newArray.(I)[Lcom/revenuecat/purchases/models/PricingPhase;";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (size);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// GetArray converts the Java array into a managed PricingPhase array, taking the
				// element type from its last argument.
				return (global::Com.Revenuecat.Purchases.Models.PricingPhase?[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Revenuecat.Purchases.Models.PricingPhase));
			}
		}
	}
}
