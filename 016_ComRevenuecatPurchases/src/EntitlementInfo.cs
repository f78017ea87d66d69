/*
 * Exposes a Java entitlement object to .NET as a sealed managed wrapper, and every value it reads
 * or writes goes to the Java instance through JNI calls. The constructors and Copy pack up to
 * sixteen arguments into a stack-allocated array. Strings become temporary Java strings and
 * wrapped objects are passed by handle, then the Java constructor or method is called by a
 * name-plus-signature string. Getters and the componentN methods call no-argument Java methods and
 * turn the returned local reference into a .NET string or a managed wrapper. The Parcelable
 * members and the nested Creator wrapper follow the same path, and each class resolves its calls
 * through its own static _members table.
 */
using System;
using Com.Revenuecat.Purchases.Interfaces;
using Com.Revenuecat.Purchases.Models;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/EntitlementInfo", DoNotGenerateAcw=true)]
	public sealed class EntitlementInfo : global::Java.Lang.Object, global::Android.OS.IParcelable, global::Com.Revenuecat.Purchases.Models.IRawDataContainer {
		/// <summary>
		/// Handle of the Java class behind this wrapper, taken from the shared _members table
		/// rather than looked up again on each use.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object the same static member table, so framework code that
		/// works through the base type resolves methods against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Java class handle the base object machinery uses as this type's reference point; it must
		/// name the same class as _members or method dispatch would target the wrong class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Managed counterpart of ThresholdClass; both come from _members, so they always describe
		/// the same pair of Java class and .NET type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Wraps a Java reference that already exists; transfer says whether this wrapper takes
		/// over the reference or leaves it with the caller. GetObject calls in the getters below
		/// rely on this form to build wrappers for returned handles.
		/// </summary>
		internal EntitlementInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Older fifteen-argument form, marked obsolete; it matches the sixteen-argument
		/// constructor below without the trailing verification argument.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;ZZLcom/revenuecat/purchases/PeriodType;Ljava/util/Date;Ljava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/Store;Ljava/lang/String;Ljava/lang/String;ZLjava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/OwnershipType;Lorg/json/JSONObject;)V", "")]
		[global::System.Obsolete ("deprecated")]
		public unsafe EntitlementInfo (string? identifier, bool isActive, bool willRenew, global::Com.Revenuecat.Purchases.PeriodType? periodType, global::Java.Util.Date? latestPurchaseDate, global::Java.Util.Date? originalPurchaseDate, global::Java.Util.Date? expirationDate, global::Com.Revenuecat.Purchases.Store? store, string? productIdentifier, string? productPlanIdentifier, bool isSandbox, global::Java.Util.Date? unsubscribeDetectedAt, global::Java.Util.Date? billingIssueDetectedAt, global::Com.Revenuecat.Purchases.OwnershipType? ownershipType, global::Org.Json.JSONObject? jsonObject) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A wrapper that already has a Java peer attached returns at once, so a second Java
			// instance is never created for it.
			if (Handle != IntPtr.Zero)
				return;

			// Each string becomes a Java string local reference before the try; the finally
			// releases all three whether the Java constructor succeeds or throws.
			IntPtr native_identifier = JNIEnv.NewString (identifier);
			IntPtr native_productIdentifier = JNIEnv.NewString (productIdentifier);
			IntPtr native_productPlanIdentifier = JNIEnv.NewString (productPlanIdentifier);
			try {
				// Slot order must match the JNI signature exactly: slot 0 is the String, slots 1
				// and 2 are the two Z booleans, slot 3 the PeriodType, and so on through slot 14,
				// the JSONObject. A swapped slot would pass the wrong value to the Java
				// constructor.
				JniArgumentValue* __args = stackalloc JniArgumentValue [15];
				__args [0] = new JniArgumentValue (native_identifier);
				__args [1] = new JniArgumentValue (isActive);
				__args [2] = new JniArgumentValue (willRenew);
				// A null managed argument becomes IntPtr.Zero, which reaches Java as null;
				// otherwise the wrapper's handle is passed and the wrapper itself stays alive
				// through the KeepAlive calls in the finally.
				__args [3] = new JniArgumentValue ((periodType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) periodType).Handle);
				__args [4] = new JniArgumentValue ((latestPurchaseDate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) latestPurchaseDate).Handle);
				__args [5] = new JniArgumentValue ((originalPurchaseDate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) originalPurchaseDate).Handle);
				__args [6] = new JniArgumentValue ((expirationDate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) expirationDate).Handle);
				__args [7] = new JniArgumentValue ((store == null) ? IntPtr.Zero : ((global::Java.Lang.Object) store).Handle);
				__args [8] = new JniArgumentValue (native_productIdentifier);
				__args [9] = new JniArgumentValue (native_productPlanIdentifier);
				__args [10] = new JniArgumentValue (isSandbox);
				__args [11] = new JniArgumentValue ((unsubscribeDetectedAt == null) ? IntPtr.Zero : ((global::Java.Lang.Object) unsubscribeDetectedAt).Handle);
				__args [12] = new JniArgumentValue ((billingIssueDetectedAt == null) ? IntPtr.Zero : ((global::Java.Lang.Object) billingIssueDetectedAt).Handle);
				__args [13] = new JniArgumentValue ((ownershipType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) ownershipType).Handle);
				__args [14] = new JniArgumentValue ((jsonObject == null) ? IntPtr.Zero : ((global::Java.Lang.Object) jsonObject).Handle);
				// Starts Java object creation with this signature and these arguments and returns
				// a local reference to the new Java object.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;ZZLcom/revenuecat/purchases/PeriodType;Ljava/util/Date;Ljava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/Store;Ljava/lang/String;Ljava/lang/String;ZLjava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/OwnershipType;Lorg/json/JSONObject;)V", GetType (), __args);
				// Binds the new Java object to this wrapper and takes ownership of the local
				// reference, so no separate delete is needed for it.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction with the same signature string and argument array as
				// StartCreateInstance; the two strings must stay identical.
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;ZZLcom/revenuecat/purchases/PeriodType;Ljava/util/Date;Ljava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/Store;Ljava/lang/String;Ljava/lang/String;ZLjava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/OwnershipType;Lorg/json/JSONObject;)V", this, __args);
			} finally {
				// Frees the temporary Java strings; they were only needed during the constructor
				// call, and the Java object holds its own references.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_identifier);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productIdentifier);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productPlanIdentifier);
				// Keeps each passed wrapper reachable until the JNI call has returned, so its Java
				// handle cannot be released while Java still reads it.
				global::System.GC.KeepAlive (periodType);
				global::System.GC.KeepAlive (latestPurchaseDate);
				global::System.GC.KeepAlive (originalPurchaseDate);
				global::System.GC.KeepAlive (expirationDate);
				global::System.GC.KeepAlive (store);
				global::System.GC.KeepAlive (unsubscribeDetectedAt);
				global::System.GC.KeepAlive (billingIssueDetectedAt);
				global::System.GC.KeepAlive (ownershipType);
				global::System.GC.KeepAlive (jsonObject);
			}
		}

		/// <summary>
		/// Current constructor form; it adds the verification value as the sixteenth argument and
		/// is otherwise built step for step like the obsolete one.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;ZZLcom/revenuecat/purchases/PeriodType;Ljava/util/Date;Ljava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/Store;Ljava/lang/String;Ljava/lang/String;ZLjava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/OwnershipType;Lorg/json/JSONObject;Lcom/revenuecat/purchases/VerificationResult;)V", "")]
		public unsafe EntitlementInfo (string? identifier, bool isActive, bool willRenew, global::Com.Revenuecat.Purchases.PeriodType? periodType, global::Java.Util.Date? latestPurchaseDate, global::Java.Util.Date? originalPurchaseDate, global::Java.Util.Date? expirationDate, global::Com.Revenuecat.Purchases.Store? store, string? productIdentifier, string? productPlanIdentifier, bool isSandbox, global::Java.Util.Date? unsubscribeDetectedAt, global::Java.Util.Date? billingIssueDetectedAt, global::Com.Revenuecat.Purchases.OwnershipType? ownershipType, global::Org.Json.JSONObject? jsonObject, global::Com.Revenuecat.Purchases.VerificationResult? verification) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// An already attached Java peer ends construction here, as in the other constructor.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_identifier = JNIEnv.NewString (identifier);
			IntPtr native_productIdentifier = JNIEnv.NewString (productIdentifier);
			IntPtr native_productPlanIdentifier = JNIEnv.NewString (productPlanIdentifier);
			try {
				// Sixteen slots: the fifteen of the older constructor plus slot 15 for
				// verification. Copy uses the same layout.
				JniArgumentValue* __args = stackalloc JniArgumentValue [16];
				__args [0] = new JniArgumentValue (native_identifier);
				__args [1] = new JniArgumentValue (isActive);
				__args [2] = new JniArgumentValue (willRenew);
				__args [3] = new JniArgumentValue ((periodType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) periodType).Handle);
				__args [4] = new JniArgumentValue ((latestPurchaseDate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) latestPurchaseDate).Handle);
				__args [5] = new JniArgumentValue ((originalPurchaseDate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) originalPurchaseDate).Handle);
				__args [6] = new JniArgumentValue ((expirationDate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) expirationDate).Handle);
				__args [7] = new JniArgumentValue ((store == null) ? IntPtr.Zero : ((global::Java.Lang.Object) store).Handle);
				__args [8] = new JniArgumentValue (native_productIdentifier);
				__args [9] = new JniArgumentValue (native_productPlanIdentifier);
				__args [10] = new JniArgumentValue (isSandbox);
				__args [11] = new JniArgumentValue ((unsubscribeDetectedAt == null) ? IntPtr.Zero : ((global::Java.Lang.Object) unsubscribeDetectedAt).Handle);
				__args [12] = new JniArgumentValue ((billingIssueDetectedAt == null) ? IntPtr.Zero : ((global::Java.Lang.Object) billingIssueDetectedAt).Handle);
				__args [13] = new JniArgumentValue ((ownershipType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) ownershipType).Handle);
				__args [14] = new JniArgumentValue ((jsonObject == null) ? IntPtr.Zero : ((global::Java.Lang.Object) jsonObject).Handle);
				// New last slot; a null verification is passed to Java as null like the other
				// object arguments.
				__args [15] = new JniArgumentValue ((verification == null) ? IntPtr.Zero : ((global::Java.Lang.Object) verification).Handle);
				// Signature string ends in VerificationResult;)V, which selects the
				// sixteen-parameter Java constructor instead of the fifteen-parameter one.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;ZZLcom/revenuecat/purchases/PeriodType;Ljava/util/Date;Ljava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/Store;Ljava/lang/String;Ljava/lang/String;ZLjava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/OwnershipType;Lorg/json/JSONObject;Lcom/revenuecat/purchases/VerificationResult;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;ZZLcom/revenuecat/purchases/PeriodType;Ljava/util/Date;Ljava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/Store;Ljava/lang/String;Ljava/lang/String;ZLjava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/OwnershipType;Lorg/json/JSONObject;Lcom/revenuecat/purchases/VerificationResult;)V", this, __args);
			} finally {
				// Same cleanup as the older constructor; the only extra work in this finally is
				// keeping verification alive.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_identifier);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productIdentifier);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productPlanIdentifier);
				global::System.GC.KeepAlive (periodType);
				global::System.GC.KeepAlive (latestPurchaseDate);
				global::System.GC.KeepAlive (originalPurchaseDate);
				global::System.GC.KeepAlive (expirationDate);
				global::System.GC.KeepAlive (store);
				global::System.GC.KeepAlive (unsubscribeDetectedAt);
				global::System.GC.KeepAlive (billingIssueDetectedAt);
				global::System.GC.KeepAlive (ownershipType);
				global::System.GC.KeepAlive (jsonObject);
				// Verification is a wrapped Java object, so it too must stay reachable until the
				// call ends.
				global::System.GC.KeepAlive (verification);
			}
		}

		/// <summary>
		/// Every getter below follows one pattern: a constant "javaName.signature" id, a nonvirtual
		/// call on this object, then conversion of the result.
		/// </summary>
		public unsafe global::Java.Util.Date? BillingIssueDetectedAt {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getBillingIssueDetectedAt' and count(parameter)=0]"
			[Register ("getBillingIssueDetectedAt", "()Ljava/util/Date;", "")]
			get {
				// The id string is both the lookup key for the cached method ID in _members and
				// the JNI name and signature; it must match the Register attribute above.
				const string __id = "getBillingIssueDetectedAt.()Ljava/util/Date;";
				// Nonvirtual call binds to EntitlementInfo's own getBillingIssueDetectedAt rather
				// than an override.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// GetObject takes ownership of the returned local reference and gives back a Date
				// wrapper, or null when Java returned null.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Date getter that returns a wrapper over the Java Date object rather than a .NET
		/// DateTime.
		/// </summary>
		public unsafe global::Java.Util.Date? ExpirationDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getExpirationDate' and count(parameter)=0]"
			[Register ("getExpirationDate", "()Ljava/util/Date;", "")]
			get {
				const string __id = "getExpirationDate.()Ljava/util/Date;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// String getters return a .NET string copied from the Java string.
		/// </summary>
		public unsafe string? Identifier {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getIdentifier' and count(parameter)=0]"
			[Register ("getIdentifier", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getIdentifier.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// GetString reads the Java string into a .NET string and releases the local
				// reference through TransferLocalRef.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Boolean getters get a plain value back from JNI, so there is no reference to release.
		/// </summary>
		public unsafe bool IsActive {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='isActive' and count(parameter)=0]"
			[Register ("isActive", "()Z", "")]
			get {
				const string __id = "isActive.()Z";
				// isActive has signature ()Z, a Java boolean, which InvokeNonvirtualBooleanMethod
				// returns as a bool.
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Same boolean path as IsActive, calling isSandbox.
		/// </summary>
		public unsafe bool IsSandbox {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='isSandbox' and count(parameter)=0]"
			[Register ("isSandbox", "()Z", "")]
			get {
				const string __id = "isSandbox.()Z";
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Date getter over getLatestPurchaseDate; null comes through as null.
		/// </summary>
		public unsafe global::Java.Util.Date? LatestPurchaseDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getLatestPurchaseDate' and count(parameter)=0]"
			[Register ("getLatestPurchaseDate", "()Ljava/util/Date;", "")]
			get {
				const string __id = "getLatestPurchaseDate.()Ljava/util/Date;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Date getter over getOriginalPurchaseDate, using the same ownership transfer as the other
		/// Date getters.
		/// </summary>
		public unsafe global::Java.Util.Date? OriginalPurchaseDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getOriginalPurchaseDate' and count(parameter)=0]"
			[Register ("getOriginalPurchaseDate", "()Ljava/util/Date;", "")]
			get {
				const string __id = "getOriginalPurchaseDate.()Ljava/util/Date;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Returns a wrapper over the Java OwnershipType object; GetObject may return null even
		/// though the property type is not marked nullable.
		/// </summary>
		public unsafe global::Com.Revenuecat.Purchases.OwnershipType OwnershipType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getOwnershipType' and count(parameter)=0]"
			[Register ("getOwnershipType", "()Lcom/revenuecat/purchases/OwnershipType;", "")]
			get {
				const string __id = "getOwnershipType.()Lcom/revenuecat/purchases/OwnershipType;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.OwnershipType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// PeriodType getter; like OwnershipType, the value is a wrapped Java object, not a .NET
		/// enum.
		/// </summary>
		public unsafe global::Com.Revenuecat.Purchases.PeriodType PeriodType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getPeriodType' and count(parameter)=0]"
			[Register ("getPeriodType", "()Lcom/revenuecat/purchases/PeriodType;", "")]
			get {
				const string __id = "getPeriodType.()Lcom/revenuecat/purchases/PeriodType;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PeriodType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// String getter over getProductIdentifier.
		/// </summary>
		public unsafe string? ProductIdentifier {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getProductIdentifier' and count(parameter)=0]"
			[Register ("getProductIdentifier", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getProductIdentifier.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// String getter over getProductPlanIdentifier.
		/// </summary>
		public unsafe string? ProductPlanIdentifier {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getProductPlanIdentifier' and count(parameter)=0]"
			[Register ("getProductPlanIdentifier", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getProductPlanIdentifier.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Typed JSONObject view of the raw data; the explicit interface member near the end of the
		/// class returns this same value.
		/// </summary>
		public unsafe global::Org.Json.JSONObject? RawData {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getRawData' and count(parameter)=0]"
			[Register ("getRawData", "()Lorg/json/JSONObject;", "")]
			get {
				const string __id = "getRawData.()Lorg/json/JSONObject;";
				// Called through InvokeAbstractObjectMethod, a virtual dispatch, because
				// getRawData belongs to the raw-data interface; the plain getters above use
				// nonvirtual calls instead.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Store getter returns a wrapped Java Store object.
		/// </summary>
		public unsafe global::Com.Revenuecat.Purchases.Store Store {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getStore' and count(parameter)=0]"
			[Register ("getStore", "()Lcom/revenuecat/purchases/Store;", "")]
			get {
				const string __id = "getStore.()Lcom/revenuecat/purchases/Store;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Store> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Date getter over getUnsubscribeDetectedAt.
		/// </summary>
		public unsafe global::Java.Util.Date? UnsubscribeDetectedAt {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getUnsubscribeDetectedAt' and count(parameter)=0]"
			[Register ("getUnsubscribeDetectedAt", "()Ljava/util/Date;", "")]
			get {
				const string __id = "getUnsubscribeDetectedAt.()Ljava/util/Date;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Verification getter; the same value is passed in as the last argument of the
		/// sixteen-argument constructor and of Copy.
		/// </summary>
		public unsafe global::Com.Revenuecat.Purchases.VerificationResult Verification {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getVerification' and count(parameter)=0]"
			[Register ("getVerification", "()Lcom/revenuecat/purchases/VerificationResult;", "")]
			get {
				const string __id = "getVerification.()Lcom/revenuecat/purchases/VerificationResult;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.VerificationResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Boolean getter whose Java name is getWillRenew, not willRenew.
		/// </summary>
		public unsafe bool WillRenew {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='getWillRenew' and count(parameter)=0]"
			[Register ("getWillRenew", "()Z", "")]
			get {
				const string __id = "getWillRenew.()Z";
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string? Component1 ()
		{
			// The componentN methods below return, in order, values whose types match the Nth
			// parameter of the sixteen-argument constructor: 1 is a String like identifier, 9 and
			// 10 are Strings like the product identifiers, 16 is a VerificationResult.
			const string __id = "component1.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component10' and count(parameter)=0]"
		[Register ("component10", "()Ljava/lang/String;", "")]
		public unsafe string? Component10 ()
		{
			// Tenth position: String, the same type as productPlanIdentifier.
			const string __id = "component10.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component11' and count(parameter)=0]"
		[Register ("component11", "()Z", "")]
		public unsafe bool Component11 ()
		{
			// Eleventh position: boolean, the same type as isSandbox.
			const string __id = "component11.()Z";
			var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component12' and count(parameter)=0]"
		[Register ("component12", "()Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? Component12 ()
		{
			// Twelfth position: Date, the same type as unsubscribeDetectedAt.
			const string __id = "component12.()Ljava/util/Date;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component13' and count(parameter)=0]"
		[Register ("component13", "()Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? Component13 ()
		{
			// Thirteenth position: Date, the same type as billingIssueDetectedAt.
			const string __id = "component13.()Ljava/util/Date;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component14' and count(parameter)=0]"
		[Register ("component14", "()Lcom/revenuecat/purchases/OwnershipType;", "")]
		public unsafe global::Com.Revenuecat.Purchases.OwnershipType? Component14 ()
		{
			// Fourteenth position: OwnershipType, converted with the same GetObject path as the
			// OwnershipType property.
			const string __id = "component14.()Lcom/revenuecat/purchases/OwnershipType;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.OwnershipType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component16' and count(parameter)=0]"
		[Register ("component16", "()Lcom/revenuecat/purchases/VerificationResult;", "")]
		public unsafe global::Com.Revenuecat.Purchases.VerificationResult? Component16 ()
		{
			// Sixteenth position: VerificationResult, the type of the verification parameter.
			const string __id = "component16.()Lcom/revenuecat/purchases/VerificationResult;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.VerificationResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Z", "")]
		public unsafe bool Component2 ()
		{
			// Second position: boolean, the same type as isActive.
			const string __id = "component2.()Z";
			var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component3' and count(parameter)=0]"
		[Register ("component3", "()Z", "")]
		public unsafe bool Component3 ()
		{
			// Third position: boolean, the same type as willRenew.
			const string __id = "component3.()Z";
			var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component4' and count(parameter)=0]"
		[Register ("component4", "()Lcom/revenuecat/purchases/PeriodType;", "")]
		public unsafe global::Com.Revenuecat.Purchases.PeriodType? Component4 ()
		{
			// Fourth position: PeriodType, converted through GetObject.
			const string __id = "component4.()Lcom/revenuecat/purchases/PeriodType;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PeriodType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component5' and count(parameter)=0]"
		[Register ("component5", "()Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? Component5 ()
		{
			// Fifth position: Date, the same type as latestPurchaseDate.
			const string __id = "component5.()Ljava/util/Date;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component6' and count(parameter)=0]"
		[Register ("component6", "()Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? Component6 ()
		{
			// Sixth position: Date, the same type as originalPurchaseDate.
			const string __id = "component6.()Ljava/util/Date;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component7' and count(parameter)=0]"
		[Register ("component7", "()Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? Component7 ()
		{
			// Seventh position: Date, the same type as expirationDate.
			const string __id = "component7.()Ljava/util/Date;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component8' and count(parameter)=0]"
		[Register ("component8", "()Lcom/revenuecat/purchases/Store;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Store? Component8 ()
		{
			// Eighth position: Store, converted through GetObject.
			const string __id = "component8.()Lcom/revenuecat/purchases/Store;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Store> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='component9' and count(parameter)=0]"
		[Register ("component9", "()Ljava/lang/String;", "")]
		public unsafe string? Component9 ()
		{
			// Ninth position: String, the same type as productIdentifier.
			const string __id = "component9.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='copy' and count(parameter)=16 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean'] and parameter[4][@type='com.revenuecat.purchases.PeriodType'] and parameter[5][@type='java.util.Date'] and parameter[6][@type='java.util.Date'] and parameter[7][@type='java.util.Date'] and parameter[8][@type='com.revenuecat.purchases.Store'] and parameter[9][@type='java.lang.String'] and parameter[10][@type='java.lang.String'] and parameter[11][@type='boolean'] and parameter[12][@type='java.util.Date'] and parameter[13][@type='java.util.Date'] and parameter[14][@type='com.revenuecat.purchases.OwnershipType'] and parameter[15][@type='org.json.JSONObject'] and parameter[16][@type='com.revenuecat.purchases.VerificationResult']]"
		[Register ("copy", "(Ljava/lang/String;ZZLcom/revenuecat/purchases/PeriodType;Ljava/util/Date;Ljava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/Store;Ljava/lang/String;Ljava/lang/String;ZLjava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/OwnershipType;Lorg/json/JSONObject;Lcom/revenuecat/purchases/VerificationResult;)Lcom/revenuecat/purchases/EntitlementInfo;", "")]
		public unsafe global::Com.Revenuecat.Purchases.EntitlementInfo? Copy (string? identifier, bool isActive, bool willRenew, global::Com.Revenuecat.Purchases.PeriodType periodType, global::Java.Util.Date? latestPurchaseDate, global::Java.Util.Date? originalPurchaseDate, global::Java.Util.Date? expirationDate, global::Com.Revenuecat.Purchases.Store store, string? productIdentifier, string? productPlanIdentifier, bool isSandbox, global::Java.Util.Date? unsubscribeDetectedAt, global::Java.Util.Date? billingIssueDetectedAt, global::Com.Revenuecat.Purchases.OwnershipType? ownershipType, global::Org.Json.JSONObject? jsonObject, global::Com.Revenuecat.Purchases.VerificationResult? verification)
		{
			// Copy marshals exactly like the sixteen-argument constructor, but it calls the Java
			// copy method on this instance instead of creating a Java object directly.
			IntPtr native_identifier = JNIEnv.NewString (identifier);
			IntPtr native_productIdentifier = JNIEnv.NewString (productIdentifier);
			IntPtr native_productPlanIdentifier = JNIEnv.NewString (productPlanIdentifier);
			try {
				// Slot layout is the same as the sixteen-argument constructor's, from identifier
				// in slot 0 to verification in slot 15.
				JniArgumentValue* __args = stackalloc JniArgumentValue [16];
				__args [0] = new JniArgumentValue (native_identifier);
				__args [1] = new JniArgumentValue (isActive);
				__args [2] = new JniArgumentValue (willRenew);
				__args [3] = new JniArgumentValue ((periodType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) periodType).Handle);
				__args [4] = new JniArgumentValue ((latestPurchaseDate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) latestPurchaseDate).Handle);
				__args [5] = new JniArgumentValue ((originalPurchaseDate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) originalPurchaseDate).Handle);
				__args [6] = new JniArgumentValue ((expirationDate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) expirationDate).Handle);
				__args [7] = new JniArgumentValue ((store == null) ? IntPtr.Zero : ((global::Java.Lang.Object) store).Handle);
				__args [8] = new JniArgumentValue (native_productIdentifier);
				__args [9] = new JniArgumentValue (native_productPlanIdentifier);
				__args [10] = new JniArgumentValue (isSandbox);
				__args [11] = new JniArgumentValue ((unsubscribeDetectedAt == null) ? IntPtr.Zero : ((global::Java.Lang.Object) unsubscribeDetectedAt).Handle);
				__args [12] = new JniArgumentValue ((billingIssueDetectedAt == null) ? IntPtr.Zero : ((global::Java.Lang.Object) billingIssueDetectedAt).Handle);
				__args [13] = new JniArgumentValue ((ownershipType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) ownershipType).Handle);
				__args [14] = new JniArgumentValue ((jsonObject == null) ? IntPtr.Zero : ((global::Java.Lang.Object) jsonObject).Handle);
				__args [15] = new JniArgumentValue ((verification == null) ? IntPtr.Zero : ((global::Java.Lang.Object) verification).Handle);
				// The Java copy method returns a different EntitlementInfo object as a local
				// reference; this wrapper is not changed by the call.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("copy.(Ljava/lang/String;ZZLcom/revenuecat/purchases/PeriodType;Ljava/util/Date;Ljava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/Store;Ljava/lang/String;Ljava/lang/String;ZLjava/util/Date;Ljava/util/Date;Lcom/revenuecat/purchases/OwnershipType;Lorg/json/JSONObject;Lcom/revenuecat/purchases/VerificationResult;)Lcom/revenuecat/purchases/EntitlementInfo;", this, __args);
				// The returned reference gets its own wrapper through GetObject, which takes
				// ownership of it; a Java null yields null.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.EntitlementInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Temporary Java strings are freed after copy returns, or if it throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_identifier);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productIdentifier);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productPlanIdentifier);
				// Wrapped arguments stay alive until the JNI call has finished reading their
				// handles.
				global::System.GC.KeepAlive (periodType);
				global::System.GC.KeepAlive (latestPurchaseDate);
				global::System.GC.KeepAlive (originalPurchaseDate);
				global::System.GC.KeepAlive (expirationDate);
				global::System.GC.KeepAlive (store);
				global::System.GC.KeepAlive (unsubscribeDetectedAt);
				global::System.GC.KeepAlive (billingIssueDetectedAt);
				global::System.GC.KeepAlive (ownershipType);
				global::System.GC.KeepAlive (jsonObject);
				global::System.GC.KeepAlive (verification);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "")]
		public unsafe int DescribeContents ()
		{
			// Implements the Parcelable contract by asking the Java object; the int comes back
			// unchanged.
			const string __id = "describeContents.()I";
			// Virtual dispatch through InvokeAbstractInt32Method, because describeContents is an
			// interface method.
			var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "")]
		public unsafe void WriteToParcel (global::Android.OS.Parcel? @out, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			// Serializes the Java object into the given parcel; all writing happens on the Java
			// side.
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null parcel is passed to Java as null.
				__args [0] = new JniArgumentValue ((@out == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @out).Handle);
				__args [1] = new JniArgumentValue ((int) flags);
				// Virtual call, as with DescribeContents, since writeToParcel is an interface
				// method.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the parcel wrapper alive until Java has finished writing into it.
				global::System.GC.KeepAlive (@out);
			}
		}

		/// <summary>
		/// Interface view of RawData typed as java.lang.Object; it simply returns the typed RawData
		/// property, so both views make the same Java call.
		/// </summary>
		global::Java.Lang.Object global::Com.Revenuecat.Purchases.Models.IRawDataContainer.RawData {
			// The registration names the invoker type and method that wire Java's getRawData to
			// this managed member.
			[global::Android.Runtime.Register ("getRawData", "()Ljava/lang/Object;", "GetGetRawDataHandler:Com.Revenuecat.Purchases.Models.IRawDataContainerInvoker, Taltatra.Maui.RevenueCat.Android")]
			get { return RawData; }
		}

		/// <summary>
		/// Shared member table for this class: it pairs the JNI class name with the managed type
		/// and caches the method IDs looked up by the id strings above; every member of the outer
		/// class goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/EntitlementInfo", typeof (EntitlementInfo));
		// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo.Creator']"
		[global::Android.Runtime.Register ("com/revenuecat/purchases/EntitlementInfo$Creator", DoNotGenerateAcw=true)]
		public sealed class Creator : global::Java.Lang.Object {
			/// <summary>
			/// Class handle of the nested Java Creator class, read from Creator's own _members and
			/// not the outer class's.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Returns Creator's member table, so calls on a Creator resolve against the nested
				// Java class.
				get {
					return _members;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Handle the base object machinery uses for Creator, kept the same as class_ref.
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get {
					// Managed type paired with Creator's Java class in its member table.
					return _members.ManagedPeerType;
				}
			}

			/// <summary>
			/// Wraps an existing Java Creator reference under the given ownership.
			/// </summary>
			internal Creator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Creates a new Java Creator through its no-argument constructor, using the same
			/// start, bind and finish sequence as the outer class.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Creator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A Creator that already has a Java peer attached skips creation.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Passing null for the arguments matches the empty ()V signature.
					var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo.Creator']/method[@name='createFromParcel' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
			[Register ("createFromParcel", "(Landroid/os/Parcel;)Lcom/revenuecat/purchases/EntitlementInfo;", "")]
			public unsafe global::Com.Revenuecat.Purchases.EntitlementInfo? CreateFromParcel (global::Android.OS.Parcel? parcel)
			{
				// Rebuilds an EntitlementInfo from a parcel by calling the Java createFromParcel;
				// the parcel should hold data written by WriteToParcel.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null parcel is passed to Java as null.
					__args [0] = new JniArgumentValue ((parcel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parcel).Handle);
					// The call is nonvirtual and is bound to the Creator class's own method.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("createFromParcel.(Landroid/os/Parcel;)Lcom/revenuecat/purchases/EntitlementInfo;", this, __args);
					// Wraps the returned Java object, taking ownership of its local reference.
					return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.EntitlementInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the parcel wrapper alive until Java has read from it.
					global::System.GC.KeepAlive (parcel);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfo.Creator']/method[@name='newArray' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("newArray", "(I)[Lcom/revenuecat/purchases/EntitlementInfo;", "")]
			public unsafe global::Com.Revenuecat.Purchases.EntitlementInfo[]? NewArray (int size)
			{
				// Single int slot carrying the requested length.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (size);
				// The Java method returns a Java EntitlementInfo array as a local reference.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("newArray.(I)[Lcom/revenuecat/purchases/EntitlementInfo;", this, __args);
				// GetArray copies the Java array into a managed EntitlementInfo array, wrapping
				// each element, and takes ownership of the array reference. For size 3, the
				// managed result also has three slots.
				return (global::Com.Revenuecat.Purchases.EntitlementInfo[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Revenuecat.Purchases.EntitlementInfo));
			}

			/// <summary>
			/// Creator's own member table, keyed to the nested class name with the $ separator; it
			/// is separate from the outer class's table.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/EntitlementInfo$Creator", typeof (global::Com.Revenuecat.Purchases.EntitlementInfo.Creator));

		}
	}
}
