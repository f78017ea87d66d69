/*
 * Lets managed code use a Java object that implements the subscription-option interface, and lets
 * Java call into a managed implementation of that interface. Each property getter looks up its
 * Java method ID on first use and calls the method. The lookup is made against the object's own
 * runtime class, which the constructor pins as a global reference in class_ref. The getter then
 * wraps or converts whatever Java returns. Each n_ method works the other way: it finds the
 * managed object for a Java handle, reads the matching property and returns the value as a JNI
 * value. Dispose releases class_ref.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Revenuecat.Purchases.Models {

	/// <summary>
	/// Register binds this type to the Java interface name. DoNotGenerateAcw stops a Java callable
	/// wrapper from being emitted, so this type only wraps objects that already exist in Java.
	/// </summary>
	[global::Android.Runtime.Register ("com/revenuecat/purchases/models/SubscriptionOption", DoNotGenerateAcw=true)]
	internal class ISubscriptionOptionInvoker : global::Java.Lang.Object, global::Com.Revenuecat.Purchases.Models.ISubscriptionOption {

		/// <summary>
		/// Holds the delegate for the Java-to-managed getBillingPeriod callback and stays null
		/// until GetGetBillingPeriodHandler first runs. Every cb_ field below follows the same
		/// pattern.
		/// </summary>
		static Delegate? cb_getBillingPeriod;
		#pragma warning disable 0169
		/// <summary>
		/// Wraps n_GetBillingPeriod with JNINativeWrapper.CreateDelegate on the first call only.
		/// Later calls return the cached instance, so native registration always receives one
		/// shared delegate.
		/// </summary>
		static Delegate GetGetBillingPeriodHandler ()
		{
			if (cb_getBillingPeriod == null)
				cb_getBillingPeriod = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBillingPeriod);
			return cb_getBillingPeriod;
		}

		static IntPtr n_GetBillingPeriod (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the handle belongs to the Java caller, so looking up
			// the managed object must not take ownership of it or release it.
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed Period into a local JNI reference, which Java receives as the
			// method's return value.
			return JNIEnv.ToLocalJniHandle (__this.BillingPeriod);
		}
#pragma warning restore 0169

		/// <summary>
		/// Holds the method ID for getBillingPeriod, with IntPtr.Zero meaning it has not been
		/// resolved yet. It is an instance field because it is resolved against this instance's
		/// class_ref, and each id_ field works the same way.
		/// </summary>
		IntPtr id_getBillingPeriod;
		public global::Com.Revenuecat.Purchases.Models.Period? BillingPeriod {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='getBillingPeriod' and count(parameter)=0]"
			get {
				// Only the first access pays for GetMethodID; later accesses reuse the ID. The
				// signature string must match the Java method exactly or the lookup fails.
				if (id_getBillingPeriod == IntPtr.Zero)
		id_getBillingPeriod = JNIEnv.GetMethodID (class_ref, "getBillingPeriod", "()Lcom/revenuecat/purchases/models/Period;");
				// TransferLocalRef gives the wrapper ownership of the local reference from
				// CallObjectMethod, so the wrapper frees it. Without this, every read would leave
				// a local reference behind.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Period> (JNIEnv.CallObjectMethod  (Handle, id_getBillingPeriod), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getFreePhase;
		#pragma warning disable 0169
		static Delegate GetGetFreePhaseHandler ()
		{
			if (cb_getFreePhase == null)
				cb_getFreePhase = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFreePhase);
			return cb_getFreePhase;
		}

		static IntPtr n_GetFreePhase (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.FreePhase);
		}
#pragma warning restore 0169

		IntPtr id_getFreePhase;
		public global::Com.Revenuecat.Purchases.Models.PricingPhase? FreePhase {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='getFreePhase' and count(parameter)=0]"
			get {
				if (id_getFreePhase == IntPtr.Zero)
		id_getFreePhase = JNIEnv.GetMethodID (class_ref, "getFreePhase", "()Lcom/revenuecat/purchases/models/PricingPhase;");
				// Follows the same lookup-and-wrap steps as BillingPeriod. The result is nullable,
				// so callers must handle a missing free phase.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.PricingPhase> (JNIEnv.CallObjectMethod  (Handle, id_getFreePhase), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getFullPricePhase;
		#pragma warning disable 0169
		static Delegate GetGetFullPricePhaseHandler ()
		{
			if (cb_getFullPricePhase == null)
				cb_getFullPricePhase = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFullPricePhase);
			return cb_getFullPricePhase;
		}

		static IntPtr n_GetFullPricePhase (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.FullPricePhase);
		}
#pragma warning restore 0169

		IntPtr id_getFullPricePhase;
		public global::Com.Revenuecat.Purchases.Models.PricingPhase? FullPricePhase {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='getFullPricePhase' and count(parameter)=0]"
			get {
				if (id_getFullPricePhase == IntPtr.Zero)
		id_getFullPricePhase = JNIEnv.GetMethodID (class_ref, "getFullPricePhase", "()Lcom/revenuecat/purchases/models/PricingPhase;");
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.PricingPhase> (JNIEnv.CallObjectMethod  (Handle, id_getFullPricePhase), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getId;
		#pragma warning disable 0169
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetId);
			return cb_getId;
		}

		static IntPtr n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Strings cross to Java as new string local references made by NewString, not as
			// wrapped objects.
			return JNIEnv.NewString (__this.Id);
		}
#pragma warning restore 0169

		IntPtr id_getId;
		public string Id {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='getId' and count(parameter)=0]"
			get {
				if (id_getId == IntPtr.Zero)
		id_getId = JNIEnv.GetMethodID (class_ref, "getId", "()Ljava/lang/String;");
				// GetString copies the Java string into a managed string and frees the local
				// reference. The null-forgiving operator matches Id being declared non-null.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getId), JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_getIntroPhase;
		#pragma warning disable 0169
		static Delegate GetGetIntroPhaseHandler ()
		{
			if (cb_getIntroPhase == null)
				cb_getIntroPhase = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIntroPhase);
			return cb_getIntroPhase;
		}

		static IntPtr n_GetIntroPhase (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.IntroPhase);
		}
#pragma warning restore 0169

		IntPtr id_getIntroPhase;
		public global::Com.Revenuecat.Purchases.Models.PricingPhase? IntroPhase {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='getIntroPhase' and count(parameter)=0]"
			get {
				if (id_getIntroPhase == IntPtr.Zero)
		id_getIntroPhase = JNIEnv.GetMethodID (class_ref, "getIntroPhase", "()Lcom/revenuecat/purchases/models/PricingPhase;");
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.PricingPhase> (JNIEnv.CallObjectMethod  (Handle, id_getIntroPhase), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_isBasePlan;
		#pragma warning disable 0169
		static Delegate GetIsBasePlanHandler ()
		{
			if (cb_isBasePlan == null)
				cb_isBasePlan = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsBasePlan);
			return cb_isBasePlan;
		}

		static bool n_IsBasePlan (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The bool is returned straight to Java with no handle conversion.
			return __this.IsBasePlan;
		}
#pragma warning restore 0169

		IntPtr id_isBasePlan;
		public bool IsBasePlan {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='isBasePlan' and count(parameter)=0]"
			get {
				if (id_isBasePlan == IntPtr.Zero)
		id_isBasePlan = JNIEnv.GetMethodID (class_ref, "isBasePlan", "()Z");
				// The descriptor ()Z is a Java boolean, read directly with CallBooleanMethod, so
				// no wrapper or reference cleanup is involved.
				return JNIEnv.CallBooleanMethod (Handle, id_isBasePlan);
			}
		}

		static Delegate? cb_isPrepaid;
		#pragma warning disable 0169
		static Delegate GetIsPrepaidHandler ()
		{
			if (cb_isPrepaid == null)
				cb_isPrepaid = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsPrepaid);
			return cb_isPrepaid;
		}

		static bool n_IsPrepaid (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsPrepaid;
		}
#pragma warning restore 0169

		IntPtr id_isPrepaid;
		public bool IsPrepaid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='isPrepaid' and count(parameter)=0]"
			get {
				if (id_isPrepaid == IntPtr.Zero)
		id_isPrepaid = JNIEnv.GetMethodID (class_ref, "isPrepaid", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isPrepaid);
			}
		}

		static Delegate? cb_getPresentedOfferingIdentifier;
		#pragma warning disable 0169
		static Delegate GetGetPresentedOfferingIdentifierHandler ()
		{
			if (cb_getPresentedOfferingIdentifier == null)
				cb_getPresentedOfferingIdentifier = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPresentedOfferingIdentifier);
			return cb_getPresentedOfferingIdentifier;
		}

		static IntPtr n_GetPresentedOfferingIdentifier (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.PresentedOfferingIdentifier);
		}
#pragma warning restore 0169

		IntPtr id_getPresentedOfferingIdentifier;
		public string? PresentedOfferingIdentifier {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='getPresentedOfferingIdentifier' and count(parameter)=0]"
			get {
				if (id_getPresentedOfferingIdentifier == IntPtr.Zero)
		id_getPresentedOfferingIdentifier = JNIEnv.GetMethodID (class_ref, "getPresentedOfferingIdentifier", "()Ljava/lang/String;");
				// The property is declared nullable, unlike Id, so callers must expect that there
				// may be no presented offering identifier.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getPresentedOfferingIdentifier), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getPricingPhases;
		#pragma warning disable 0169
		static Delegate GetGetPricingPhasesHandler ()
		{
			if (cb_getPricingPhases == null)
				cb_getPricingPhases = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPricingPhases);
			return cb_getPricingPhases;
		}

		static IntPtr n_GetPricingPhases (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// JavaList.ToLocalJniHandle turns the managed list of phases into a Java list
			// reference for the caller.
			return global::Android.Runtime.JavaList<global::Com.Revenuecat.Purchases.Models.PricingPhase>.ToLocalJniHandle (__this.PricingPhases);
		}
#pragma warning restore 0169

		IntPtr id_getPricingPhases;
		public global::System.Collections.Generic.IList<global::Com.Revenuecat.Purchases.Models.PricingPhase> PricingPhases {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='getPricingPhases' and count(parameter)=0]"
			get {
				if (id_getPricingPhases == IntPtr.Zero)
		id_getPricingPhases = JNIEnv.GetMethodID (class_ref, "getPricingPhases", "()Ljava/util/List;");
				// The descriptor only says java.util.List, so the element type comes from
				// JavaList<PricingPhase>. FromJniHandle wraps the returned list as an IList and
				// takes ownership of the local reference.
				return global::Android.Runtime.JavaList<global::Com.Revenuecat.Purchases.Models.PricingPhase>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getPricingPhases), JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_getPurchasingData;
		#pragma warning disable 0169
		static Delegate GetGetPurchasingDataHandler ()
		{
			if (cb_getPurchasingData == null)
				cb_getPurchasingData = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPurchasingData);
			return cb_getPurchasingData;
		}

		static IntPtr n_GetPurchasingData (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.PurchasingData);
		}
#pragma warning restore 0169

		IntPtr id_getPurchasingData;
		public global::Com.Revenuecat.Purchases.Models.IPurchasingData PurchasingData {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='getPurchasingData' and count(parameter)=0]"
			get {
				if (id_getPurchasingData == IntPtr.Zero)
		id_getPurchasingData = JNIEnv.GetMethodID (class_ref, "getPurchasingData", "()Lcom/revenuecat/purchases/models/PurchasingData;");
				// PurchasingData is declared non-null, so the null-forgiving operator is applied
				// to the wrapped interface result.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.IPurchasingData> (JNIEnv.CallObjectMethod  (Handle, id_getPurchasingData), JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_getTags;
		#pragma warning disable 0169
		static Delegate GetGetTagsHandler ()
		{
			if (cb_getTags == null)
				cb_getTags = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTags);
			return cb_getTags;
		}

		static IntPtr n_GetTags (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Revenuecat.Purchases.Models.ISubscriptionOption __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Tags are sent to Java as a java.util.List built through JavaList<string>.
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.Tags);
		}
#pragma warning restore 0169

		IntPtr id_getTags;
		public global::System.Collections.Generic.IList<string>? Tags {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']/method[@name='getTags' and count(parameter)=0]"
			get {
				if (id_getTags == IntPtr.Zero)
		id_getTags = JNIEnv.GetMethodID (class_ref, "getTags", "()Ljava/util/List;");
				// Read the same way as PricingPhases, but declared nullable.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getTags), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Handle of the Java interface class itself, taken from _members. Validate uses it for the
		/// instance check, whereas class_ref holds the runtime class of one wrapped object.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Global reference to this object's concrete Java class. The constructor sets it, every
		/// GetMethodID call targets it, and it becomes zero after Dispose.
		/// </summary>
		IntPtr class_ref;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the instance's runtime class rather than the interface class.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Returns the managed peer type registered in _members, which is this invoker type.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Shared table that binds the Java interface name to this invoker type. JniPeerMembers,
		/// ThresholdType and java_class_ref all read from it.
		/// </summary>
		readonly static global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/revenuecat/purchases/models/SubscriptionOption", typeof (ISubscriptionOptionInvoker));

		/// <summary>
		/// Returns the managed object for a Java handle, typed as the interface. The transfer
		/// argument says whether ownership of the handle passes along.
		/// </summary>
		public static new global::Com.Revenuecat.Purchases.Models.ISubscriptionOption? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Rejects any handle whose object does not implement the interface, and names the
			// actual Java class in the message. This catches a wrong cast before any method ID is
			// looked up.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.revenuecat.purchases.models.SubscriptionOption"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference only if one is held. Zeroing it afterwards makes
			// a second Dispose skip the delete.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs inside the base-constructor argument, so a bad handle throws before the
		/// base class takes it on.
		/// </summary>
		public ISubscriptionOptionInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is only valid in the current JNI
			// frame. It is promoted to a global reference and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

	}
}
