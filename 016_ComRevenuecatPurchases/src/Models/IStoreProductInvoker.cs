/*
 * Lets managed code use a Java object that implements com/revenuecat/purchases/models/StoreProduct
 * through the IStoreProduct interface, and lets Java call back into a managed IStoreProduct. The
 * constructor first checks that the handle is an instance of StoreProduct. It then keeps a global
 * reference to that object's concrete class, which every property and method later uses to look up
 * its Java method ID on first call. Each getter calls the Java method on Handle and turns the
 * returned local reference into a managed string or wrapper. The static n_ callbacks go the other
 * way: they find the managed object behind a Java handle, read the matching member and return a
 * fresh local JNI reference. Dispose releases the cached class reference before the base disposal
 * runs.
 */
using System;
using Android.Runtime;
using Com.Revenuecat.Purchases;
using Com.Revenuecat.Purchases.Models;
using Java.Interop;

namespace Com.Revenuecat.Purchases.Models
{
    [Register("com/revenuecat/purchases/models/StoreProduct", DoNotGenerateAcw = true)]
    internal class IStoreProductInvoker : Java.Lang.Object, IStoreProduct
    {
        /// <summary>
        /// Static, so one peer-member table for the StoreProduct type name is shared by every
        /// instance of this class.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/models/StoreProduct", typeof (IStoreProductInvoker));

        /// <summary>
        /// Handle of the StoreProduct interface class itself, used only by Validate. This is
        /// different from class_ref, which holds the concrete class of one wrapped object.
        /// </summary>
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
            // Returns the per-instance class_ref, so after Dispose has cleared it this yields
            // IntPtr.Zero.
            get { return class_ref; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Global reference to the runtime class of the wrapped Java object, created in the
        /// constructor and deleted in Dispose. Every id_ field below is looked up against this
        /// class, so the method ID caches belong to each instance and are not shared.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// Returns the managed peer registered for the handle, or creates one. The transfer
        /// argument decides whether that peer takes over the reference or only borrows it.
        /// </summary>
        public static IStoreProduct GetObject (IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IStoreProduct> (handle, transfer);
        }

        /// <summary>Initializes a new instance of this invoker for the specified Java object handle and ownership.</summary>
        /// <param name="handle">A handle to the Java object.</param>
        /// <param name="transfer">An <see cref="Android.Runtime.JniHandleOwnership" />.</param>
        public IStoreProductInvoker(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(Validate(handle), transfer) {
            // Validate has already run inside the base-constructor argument, so a wrong-typed
            // handle throws before any wrapper exists. GetObjectClass returns a local reference
            // that lasts only for the current JNI frame. Promoting it to a global reference lets
            // it outlive this call, and deleting the local reference right away frees its slot.
            IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
            class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }
                /// <summary>
                /// Passes the handle through unchanged when it is an instance of StoreProduct.
                /// Otherwise it throws InvalidCastException, and the message names the actual Java
                /// class of the instance so the mismatch can be seen.
                /// </summary>
                static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.revenuecat.purchases.models.StoreProduct'.");
            return handle;
        }
        
        /// <summary>
        /// Deletes the global class reference only when one is held, then zeroes it so a second
        /// Dispose does not delete it again. This cleanup runs before base.Dispose, while the JNI
        /// environment for this peer is still usable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cached Java method ID. IntPtr.Zero means it has not been looked up yet; the first getter
        /// call fills it and later calls reuse it. Every id_ field below follows this pattern.
        /// </summary>
        IntPtr id_getDefaultOption;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getDefaultOption' and count(parameter)=0]"
        public ISubscriptionOption DefaultOption {
            get {
                if (id_getDefaultOption == IntPtr.Zero)
                    id_getDefaultOption = JNIEnv.GetMethodID (class_ref, "getDefaultOption", "()Lcom/revenuecat/purchases/models/SubscriptionOption;");
                // TransferLocalRef hands the local reference returned by CallObjectMethod to the
                // resulting wrapper, so it is not deleted here.
                return GetObject<ISubscriptionOption>(JNIEnv.CallObjectMethod  (Handle, id_getDefaultOption), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_getDescription;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getDescription' and count(parameter)=0]"
        public string Description {
            get {
                if (id_getDescription == IntPtr.Zero)
                    id_getDescription = JNIEnv.GetMethodID (class_ref, "getDescription", "()Ljava/lang/String;");
                // With TransferLocalRef, GetString copies the Java string into a .NET string and
                // then releases the local reference, so nothing is left to delete afterwards.
                return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getDescription), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_getId;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getId' and count(parameter)=0]"
        public string Id {
            get {
                if (id_getId == IntPtr.Zero)
                    id_getId = JNIEnv.GetMethodID (class_ref, "getId", "()Ljava/lang/String;");
                return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getId), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_getPeriod;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getPeriod' and count(parameter)=0]"
        public Period Period {
            get {
                if (id_getPeriod == IntPtr.Zero)
                    id_getPeriod = JNIEnv.GetMethodID (class_ref, "getPeriod", "()Lcom/revenuecat/purchases/models/Period;");
                // Period is a wrapped class rather than an interface, but it comes back through
                // the same GetObject path as the interface-typed getters.
                return GetObject<Period>(JNIEnv.CallObjectMethod  (Handle, id_getPeriod), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_getPresentedOfferingIdentifier;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getPresentedOfferingIdentifier' and count(parameter)=0]"
        public string PresentedOfferingIdentifier {
            get {
                if (id_getPresentedOfferingIdentifier == IntPtr.Zero)
                    id_getPresentedOfferingIdentifier = JNIEnv.GetMethodID (class_ref, "getPresentedOfferingIdentifier", "()Ljava/lang/String;");
                // Same string path as Description; only the Java method name differs.
                return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getPresentedOfferingIdentifier), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_getPrice;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getPrice' and count(parameter)=0]"
        public Price Price {
            get {
                if (id_getPrice == IntPtr.Zero)
                    id_getPrice = JNIEnv.GetMethodID (class_ref, "getPrice", "()Lcom/revenuecat/purchases/models/Price;");
                // The JNI signature must match the Java return type exactly. If it differs,
                // GetMethodID fails the lookup.
                return GetObject<Price>(JNIEnv.CallObjectMethod  (Handle, id_getPrice), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_getPurchasingData;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getPurchasingData' and count(parameter)=0]"
        public IPurchasingData PurchasingData {
            get {
                if (id_getPurchasingData == IntPtr.Zero)
                    id_getPurchasingData = JNIEnv.GetMethodID (class_ref, "getPurchasingData", "()Lcom/revenuecat/purchases/models/PurchasingData;");
                return GetObject<IPurchasingData>(JNIEnv.CallObjectMethod  (Handle, id_getPurchasingData), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_getSku;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getSku' and count(parameter)=0]"
        public string Sku {
            get {
                if (id_getSku == IntPtr.Zero)
                    id_getSku = JNIEnv.GetMethodID (class_ref, "getSku", "()Ljava/lang/String;");
                // The getter itself carries no Obsolete mark, unlike its Java-facing callback
                // further down.
                return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getSku), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_getSubscriptionOptions;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getSubscriptionOptions' and count(parameter)=0]"
        public SubscriptionOptions SubscriptionOptions {
            get {
                if (id_getSubscriptionOptions == IntPtr.Zero)
                    id_getSubscriptionOptions = JNIEnv.GetMethodID (class_ref, "getSubscriptionOptions", "()Lcom/revenuecat/purchases/models/SubscriptionOptions;");
                // SubscriptionOptions is resolved to its own wrapper type, taking over the
                // returned local reference.
                return GetObject<SubscriptionOptions>(JNIEnv.CallObjectMethod  (Handle, id_getSubscriptionOptions), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_getTitle;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getTitle' and count(parameter)=0]"
        public string Title {
            get {
                if (id_getTitle == IntPtr.Zero)
                    id_getTitle = JNIEnv.GetMethodID (class_ref, "getTitle", "()Ljava/lang/String;");
                return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getTitle), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_getType;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='getType' and count(parameter)=0]"
        public ProductType Type {
            get {
                if (id_getType == IntPtr.Zero)
                    id_getType = JNIEnv.GetMethodID (class_ref, "getType", "()Lcom/revenuecat/purchases/ProductType;");
                // The Java return type lives in com/revenuecat/purchases, not the models package,
                // as the signature string shows.
                return GetObject<ProductType>(JNIEnv.CallObjectMethod  (Handle, id_getType), JniHandleOwnership.TransferLocalRef);
            }
        }

        IntPtr id_copyWithOfferingId_Ljava_lang_String_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']/method[@name='copyWithOfferingId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        public unsafe IStoreProduct CopyWithOfferingId (string offeringId)
        {
            // The cache field's name includes the parameter signature, so a Java overload with
            // other parameters would get its own ID.
            if (id_copyWithOfferingId_Ljava_lang_String_ == IntPtr.Zero)
                id_copyWithOfferingId_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "copyWithOfferingId", "(Ljava/lang/String;)Lcom/revenuecat/purchases/models/StoreProduct;");
            // NewString creates a Java string local reference that this method owns. For an
            // offeringId of "default", this yields one Java string, passed as the single JValue
            // argument.
            IntPtr native_offeringId = JNIEnv.NewString (offeringId);
            // One stack-allocated JValue per argument; the block lives only for this call, which
            // is why the method is marked unsafe.
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (native_offeringId);
            // The returned StoreProduct copy is wrapped first and takes over its own local
            // reference.
            var __rm = GetObject<IStoreProduct>(JNIEnv.CallObjectMethod  (Handle, id_copyWithOfferingId_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
            // The argument string is released only after the call returns, because Java reads it
            // during the call.
            JNIEnv.DeleteLocalRef (native_offeringId);
            return __rm;
        }

#pragma warning disable 0169
        /// <summary>
        /// Lazily created delegate that is reused for every registration request, so the wrapper is
        /// built once per process.
        /// </summary>
        static Delegate cb_getDefaultOption;
		/// <summary>
		/// Returns the cached callback. _JniMarshal_PP_L means two pointer arguments (the JNI
		/// environment and the Java this reference) and one reference returned.
		/// </summary>
		static Delegate GetGetDefaultOptionHandler ()
		{
			if (cb_getDefaultOption == null)
				cb_getDefaultOption = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDefaultOption);
			return cb_getDefaultOption;
		}
		/// <summary>
		/// DoNotTransfer because the this reference belongs to the Java caller. ToLocalJniHandle
		/// then returns the managed property's value as a new local reference that the caller owns.
		/// </summary>
		static IntPtr n_GetDefaultOption (IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.ToLocalJniHandle(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).DefaultOption);
        }
        
        static Delegate cb_getDescription;
		static Delegate GetGetDescriptionHandler ()
		{
			if (cb_getDescription == null)
				cb_getDescription = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDescription);
			return cb_getDescription;
		}
		/// <summary>
		/// NewString builds a new Java string from the managed Description and returns it to Java.
		/// </summary>
		static IntPtr n_GetDescription (IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Description);
        }
        
        static Delegate cb_getId;
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetId);
			return cb_getId;
		}
		static IntPtr n_GetId (IntPtr jnienv, IntPtr native__this)
        {
            // Same as the Description callback, reading Id instead.
            return JNIEnv.NewString(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Id);
        }
        
        static Delegate cb_getPeriod;
		static Delegate GetGetPeriodHandler ()
		{
			if (cb_getPeriod == null)
				cb_getPeriod = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPeriod);
			return cb_getPeriod;
		}
		static IntPtr n_GetPeriod (IntPtr jnienv, IntPtr native__this)
        {
            // Converts the managed Period wrapper back to a local JNI reference for the Java
            // caller.
            return JNIEnv.ToLocalJniHandle(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Period);
        }
        
        static Delegate cb_getPresentedOfferingIdentifier;
		static Delegate GetGetPresentedOfferingIdentifierHandler ()
		{
			if (cb_getPresentedOfferingIdentifier == null)
				cb_getPresentedOfferingIdentifier = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPresentedOfferingIdentifier);
			return cb_getPresentedOfferingIdentifier;
		}
		static IntPtr n_GetPresentedOfferingIdentifier (IntPtr jnienv, IntPtr native__this)
        {
            // String callback for PresentedOfferingIdentifier, built the same way as
            // n_GetDescription.
            return JNIEnv.NewString(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).PresentedOfferingIdentifier);
        }
        
        static Delegate cb_getPrice;
		static Delegate GetGetPriceHandler ()
		{
			if (cb_getPrice == null)
				cb_getPrice = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPrice);
			return cb_getPrice;
		}
		static IntPtr n_GetPrice (IntPtr jnienv, IntPtr native__this)
        {
            // Returns Price as a new local reference; the managed object stays alive on its own
            // side.
            return JNIEnv.ToLocalJniHandle(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Price);
        }
        
        static Delegate cb_getPurchasingData;
		static Delegate GetGetPurchasingDataHandler ()
		{
			if (cb_getPurchasingData == null)
				cb_getPurchasingData = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPurchasingData);
			return cb_getPurchasingData;
		}
		static IntPtr n_GetPurchasingData (IntPtr jnienv, IntPtr native__this)
        {
            // Resolves the managed peer without taking ownership, then hands PurchasingData back
            // as a local reference.
            return JNIEnv.ToLocalJniHandle(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).PurchasingData);
        }
        
        static Delegate cb_getSku;
#pragma warning disable 0414
		[Obsolete]
		static Delegate GetGetSkuHandler ()
		{
			if (cb_getSku == null)
#pragma warning restore 0414
#pragma warning disable 0612, 0618
				cb_getSku = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSku);
#pragma warning restore 0612, 0618
			return cb_getSku;
		}
		[Obsolete]
		static IntPtr n_GetSku (IntPtr jnienv, IntPtr native__this)
        {
            // Reads the Sku property and returns it as a new Java string.
            return JNIEnv.NewString(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Sku);
        }
        
        static Delegate cb_getSubscriptionOptions;
		static Delegate GetGetSubscriptionOptionsHandler ()
		{
			if (cb_getSubscriptionOptions == null)
				cb_getSubscriptionOptions = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSubscriptionOptions);
			return cb_getSubscriptionOptions;
		}
		static IntPtr n_GetSubscriptionOptions (IntPtr jnienv, IntPtr native__this)
        {
            // SubscriptionOptions goes back through ToLocalJniHandle like the other object-valued
            // members.
            return JNIEnv.ToLocalJniHandle(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SubscriptionOptions);
        }
        
        static Delegate cb_getTitle;
		static Delegate GetGetTitleHandler ()
		{
			if (cb_getTitle == null)
				cb_getTitle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTitle);
			return cb_getTitle;
		}
		static IntPtr n_GetTitle (IntPtr jnienv, IntPtr native__this)
        {
            // Title is returned as a newly created Java string.
            return JNIEnv.NewString(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Title);
        }
        
        static Delegate cb_getType;
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetType);
			return cb_getType;
		}
		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
        {
            // The ProductType object is passed back as a local JNI reference.
            return JNIEnv.ToLocalJniHandle(Java.Lang.Object.GetObject<IStoreProduct>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Type);
        }
        
        static Delegate cb_copyWithOfferingId_Ljava_lang_String_;
		/// <summary>
		/// _JniMarshal_PP_L becomes _JniMarshal_PPL_L here because the callback takes one extra
		/// reference argument, the offering ID string.
		/// </summary>
		static Delegate GetCopyWithOfferingId_Ljava_lang_String_Handler ()
		{
			if (cb_copyWithOfferingId_Ljava_lang_String_ == null)
				cb_copyWithOfferingId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_CopyWithOfferingId_Ljava_lang_String_);
			return cb_copyWithOfferingId_Ljava_lang_String_;
		}
		static IntPtr n_CopyWithOfferingId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_offeringId)
        {
            // The managed implementation is found from the borrowed this reference; ownership
            // stays with Java.
            global::Com.Revenuecat.Purchases.Models.IStoreProduct __this = global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.IStoreProduct> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // DoNotTransfer copies the Java string without deleting the caller's reference, which
            // Java still owns.
            string offeringId = JNIEnv.GetString (native_offeringId, JniHandleOwnership.DoNotTransfer);
            // The managed copy returned by CopyWithOfferingId goes back to Java as a new local
            // reference.
            return JNIEnv.ToLocalJniHandle(__this.CopyWithOfferingId (offeringId));
        }
        
#pragma warning restore 0169

	}
}
