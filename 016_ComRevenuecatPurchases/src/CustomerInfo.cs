/*
 * Exposes a Java customer-information object to .NET by forwarding each public constructor,
 * property and method across JNI to the Java class, so the managed instance keeps no fields of its
 * own beyond what its base Java object holds. Each class has one static peer-members table, which
 * resolves a Java member from a "name.signature" string and invokes it on this instance's handle.
 * Outgoing arguments become JNI values: Java wrappers pass their existing handles, while
 * dictionaries and strings are first turned into temporary local references that are deleted once
 * the call returns. Results come back as fresh local references that the returned wrapper, string
 * or collection takes over. The nested Creator wraps the Java-side factory that rebuilds instances
 * from a Parcel, the counterpart of WriteToParcel.
 */
using System;
using Android.Runtime;
using Java.Interop;

#nullable restore
namespace Com.Revenuecat.Purchases {

	/// <summary>
	/// <para>Contains information about the customer. There are several ways to access parts of this information:
	/// [getEntitlements], [getActiveSubscriptions], [getAllPurchasedSkus],  [getAllExpirationDatesByProduct],  [getAllPurchaseDatesByProduct],  [getExpirationDateForSku], and [getPurchaseDateForSku]. 
	/// Additionally, you may extract the raw JSON response from this object via the [getRawData] method.</para>
	/// </summary>
	/// <java-name>
	/// com/revenuecat/purchases/CustomerInfo
	/// </java-name>
	[global::Android.Runtime.Register ("com/revenuecat/purchases/CustomerInfo", DoNotGenerateAcw=true)]
	public sealed class CustomerInfo : global::Java.Lang.Object, global::Android.OS.IParcelable, global::Com.Revenuecat.Purchases.Models.IRawDataContainer {
		/// <summary>
		/// Binds this managed type to the Java class name given here; every member below looks up
		/// its Java method or constructor through this table, so the class string and each
		/// signature string must match the Java side exactly or the lookup fails.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/revenuecat/purchases/CustomerInfo", typeof (global::Com.Revenuecat.Purchases.CustomerInfo));

		/// <summary>
		/// Returns the JNI handle of the Java class, read from the shared peer-members table each
		/// time rather than cached in a field here.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// An explicit static constructor, even an empty one, stops the runtime from running the
		/// static field initializer early at a point of its choosing; the table is then built on
		/// the type's first use.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Explicit static constructor to initialize JniPeerMembers lazily.")]
		static CustomerInfo ()
		{
		}

		/// <summary>
		/// Hands the base Java object this class's own table, so base-class calls resolve members
		/// against the Java CustomerInfo class and not against a more general class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class handle from the same table to the base class; ThresholdType below
		/// reports the matching managed type, and the two must describe the same class.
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

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/constructor[@name='CustomerInfo' and count(parameter)=10 and parameter[1][@type='com.revenuecat.purchases.EntitlementInfos'] and parameter[2][@type='java.util.Map'] and parameter[3][@type='java.util.Map'] and parameter[4][@type='java.util.Date'] and parameter[5][@type='int'] and parameter[6][@type='java.util.Date'] and parameter[7][@type='java.lang.String'] and parameter[8][@type='android.net.Uri'] and parameter[9][@type='java.util.Date'] and parameter[10][@type='org.json.JSONObject']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/revenuecat/purchases/EntitlementInfos;Ljava/util/Map;Ljava/util/Map;Ljava/util/Date;ILjava/util/Date;Ljava/lang/String;Landroid/net/Uri;Ljava/util/Date;Lorg/json/JSONObject;)V", "")]
		public unsafe CustomerInfo (global::Com.Revenuecat.Purchases.EntitlementInfos? entitlements, global::System.Collections.Generic.IDictionary<string, global::Java.Util.Date?>? allExpirationDatesByProduct, global::System.Collections.Generic.IDictionary<string, global::Java.Util.Date?>? allPurchaseDatesByProduct, global::Java.Util.Date? requestDate, int schemaVersion, global::Java.Util.Date? firstSeen, string? originalAppUserId, global::Android.Net.Uri? managementURL, global::Java.Util.Date? originalPurchaseDate, global::Org.Json.JSONObject? jsonObject) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already attached at this point, this managed object is already bound
			// to a Java instance, so it returns before creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			// Managed dictionaries have no Java handle of their own, so each is turned into a Java
			// Map local reference; these references belong to this constructor and are deleted in
			// the finally block.
			IntPtr native_allExpirationDatesByProduct = global::Android.Runtime.JavaDictionary<string, global::Java.Util.Date?>.ToLocalJniHandle (allExpirationDatesByProduct);
			IntPtr native_allPurchaseDatesByProduct = global::Android.Runtime.JavaDictionary<string, global::Java.Util.Date?>.ToLocalJniHandle (allPurchaseDatesByProduct);
			// The string is likewise turned into a new Java String local reference, owned here and
			// deleted in the finally block.
			IntPtr native_originalAppUserId = global::Android.Runtime.JNIEnv.NewString (originalAppUserId);
			try {
				// Ten slots, one per Java parameter, filled in the order of the signature string;
				// putting a value in the wrong slot would hand the Java constructor an argument of
				// the wrong type. Slot 4 carries schemaVersion as a plain int.
				JniArgumentValue* __args = stackalloc JniArgumentValue [10];
				// Wrapper arguments pass their existing handles without giving up ownership; a
				// null argument becomes IntPtr.Zero, which JNI receives as Java null.
				__args [0] = new JniArgumentValue (entitlements is null ? IntPtr.Zero : ((global::Java.Lang.Object) entitlements).Handle);
				__args [1] = new JniArgumentValue (native_allExpirationDatesByProduct);
				__args [2] = new JniArgumentValue (native_allPurchaseDatesByProduct);
				__args [3] = new JniArgumentValue (requestDate is null ? IntPtr.Zero : ((global::Java.Lang.Object) requestDate).Handle);
				__args [4] = new JniArgumentValue (schemaVersion);
				__args [5] = new JniArgumentValue (firstSeen is null ? IntPtr.Zero : ((global::Java.Lang.Object) firstSeen).Handle);
				__args [6] = new JniArgumentValue (native_originalAppUserId);
				__args [7] = new JniArgumentValue (managementURL is null ? IntPtr.Zero : ((global::Java.Lang.Object) managementURL).Handle);
				__args [8] = new JniArgumentValue (originalPurchaseDate is null ? IntPtr.Zero : ((global::Java.Lang.Object) originalPurchaseDate).Handle);
				__args [9] = new JniArgumentValue (jsonObject is null ? IntPtr.Zero : ((global::Java.Lang.Object) jsonObject).Handle);
				// Creation has three steps in a fixed order: StartCreateInstance allocates the
				// Java object for this runtime type, SetHandle binds it to this managed object and
				// takes over the returned local reference, and only then does FinishCreateInstance
				// run the Java constructor with the ten arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/revenuecat/purchases/EntitlementInfos;Ljava/util/Map;Ljava/util/Map;Ljava/util/Date;ILjava/util/Date;Ljava/lang/String;Landroid/net/Uri;Ljava/util/Date;Lorg/json/JSONObject;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/revenuecat/purchases/EntitlementInfos;Ljava/util/Map;Ljava/util/Map;Ljava/util/Date;ILjava/util/Date;Ljava/lang/String;Landroid/net/Uri;Ljava/util/Date;Lorg/json/JSONObject;)V", this, __args);
			} finally {
				// Runs even when creation throws, so the three temporary references are released
				// on every path; deleting a local reference does not free an object that Java code
				// still refers to elsewhere.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_allExpirationDatesByProduct);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_allPurchaseDatesByProduct);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_originalAppUserId);

				// Keeps each managed wrapper reachable until the JNI call has finished; without
				// this the collector could finalize a wrapper whose handle sat only in the
				// argument array and release that Java reference during the call.
				GC.KeepAlive (entitlements);
				GC.KeepAlive (allExpirationDatesByProduct);
				GC.KeepAlive (allPurchaseDatesByProduct);
				GC.KeepAlive (requestDate);
				GC.KeepAlive (firstSeen);
				GC.KeepAlive (managementURL);
				GC.KeepAlive (originalPurchaseDate);
				GC.KeepAlive (jsonObject);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getActiveSubscriptions' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.ICollection<string?>? ActiveSubscriptions {
			// The Register attribute ties this getter to the Java method name and signature, and
			// that pair must match the id string used below.
			[global::Android.Runtime.Register ("getActiveSubscriptions", "()Ljava/util/Set;", "")]
			get {
				// The lookup key joins the Java method name to its JNI signature; each accessor in
				// this class builds its key the same way.
				const string __id = "getActiveSubscriptions.()Ljava/util/Set;";
				// A nonvirtual call runs CustomerInfo's own getter directly; null means no
				// arguments.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Wraps the returned Java Set in a managed collection that takes over the local
				// reference, so nothing is deleted here.
				return global::Android.Runtime.JavaSet<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getAllExpirationDatesByProduct' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Util.Date?>? AllExpirationDatesByProduct {
			[global::Android.Runtime.Register ("getAllExpirationDatesByProduct", "()Ljava/util/Map;", "")]
			get {
				const string __id = "getAllExpirationDatesByProduct.()Ljava/util/Map;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Each entry maps a string key to a Java Date wrapper; the dictionary wraps the
				// returned Java Map and owns its reference, as the set above does.
				return global::Android.Runtime.JavaDictionary<string, global::Java.Util.Date?>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getAllPurchaseDatesByProduct' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Util.Date?>? AllPurchaseDatesByProduct {
			[global::Android.Runtime.Register ("getAllPurchaseDatesByProduct", "()Ljava/util/Map;", "")]
			get {
				const string __id = "getAllPurchaseDatesByProduct.()Ljava/util/Map;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Same Map conversion as AllExpirationDatesByProduct, but for the Java method
				// holding purchase dates.
				return global::Android.Runtime.JavaDictionary<string, global::Java.Util.Date?>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same Set-returning pattern as ActiveSubscriptions, calling getAllPurchasedProductIds.
		/// </summary>
		public unsafe global::System.Collections.Generic.ICollection<string?>? AllPurchasedProductIds {
			[global::Android.Runtime.Register ("getAllPurchasedProductIds", "()Ljava/util/Set;", "")]
			get {
				const string __id = "getAllPurchasedProductIds.()Ljava/util/Set;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaSet<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getAllPurchasedSkus' and count(parameter)=0]"
		[global::System.Obsolete ("deprecated")]
		public unsafe global::System.Collections.Generic.ICollection<string?>? AllPurchasedSkus {
			// The Obsolete attribute on this property makes the C# compiler warn at every call
			// site; the call itself works like AllPurchasedProductIds but against
			// getAllPurchasedSkus.
			[global::Android.Runtime.Register ("getAllPurchasedSkus", "()Ljava/util/Set;", "")]
			get {
				const string __id = "getAllPurchasedSkus.()Ljava/util/Set;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaSet<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getEntitlements' and count(parameter)=0]"
		public unsafe global::Com.Revenuecat.Purchases.EntitlementInfos Entitlements {
			[global::Android.Runtime.Register ("getEntitlements", "()Lcom/revenuecat/purchases/EntitlementInfos;", "")]
			get {
				const string __id = "getEntitlements.()Lcom/revenuecat/purchases/EntitlementInfos;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// GetObject finds or creates the managed wrapper for the handle and takes over the
				// local reference; the trailing ! only silences the nullable warning, so a null
				// from Java would still come out as null despite the non-nullable property type.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.EntitlementInfos> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getFirstSeen' and count(parameter)=0]"
		public unsafe global::Java.Util.Date? FirstSeen {
			[global::Android.Runtime.Register ("getFirstSeen", "()Ljava/util/Date;", "")]
			get {
				const string __id = "getFirstSeen.()Ljava/util/Date;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// A Java Date comes back as a Java.Util.Date wrapper, not a DateTime; a Java null
				// yields null.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getLatestExpirationDate' and count(parameter)=0]"
		public unsafe global::Java.Util.Date? LatestExpirationDate {
			[global::Android.Runtime.Register ("getLatestExpirationDate", "()Ljava/util/Date;", "")]
			get {
				const string __id = "getLatestExpirationDate.()Ljava/util/Date;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Same Date-wrapping pattern as FirstSeen, calling getLatestExpirationDate.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getManagementURL' and count(parameter)=0]"
		public unsafe global::Android.Net.Uri? ManagementURL {
			[global::Android.Runtime.Register ("getManagementURL", "()Landroid/net/Uri;", "")]
			get {
				const string __id = "getManagementURL.()Landroid/net/Uri;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// The result is an Android Uri wrapper; nothing here parses or checks it.
				return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getNonSubscriptionTransactions' and count(parameter)=0]"
		public unsafe global::System.Collections.Generic.IList<global::Com.Revenuecat.Purchases.Models.Transaction>? NonSubscriptionTransactions {
			[global::Android.Runtime.Register ("getNonSubscriptionTransactions", "()Ljava/util/List;", "")]
			get {
				const string __id = "getNonSubscriptionTransactions.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Wraps the returned Java List as a managed list of Transaction wrappers that owns
				// the local reference.
				return global::Android.Runtime.JavaList<global::Com.Revenuecat.Purchases.Models.Transaction>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getOriginalAppUserId' and count(parameter)=0]"
		public unsafe string? OriginalAppUserId {
			[global::Android.Runtime.Register ("getOriginalAppUserId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getOriginalAppUserId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// GetString copies the Java String into a managed string and releases the local
				// reference; a Java null gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getOriginalPurchaseDate' and count(parameter)=0]"
		public unsafe global::Java.Util.Date? OriginalPurchaseDate {
			[global::Android.Runtime.Register ("getOriginalPurchaseDate", "()Ljava/util/Date;", "")]
			get {
				const string __id = "getOriginalPurchaseDate.()Ljava/util/Date;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Same Date-wrapping pattern as FirstSeen, calling getOriginalPurchaseDate.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getRawData' and count(parameter)=0]"
		public unsafe global::Org.Json.JSONObject? RawData {
			[global::Android.Runtime.Register ("getRawData", "()Lorg/json/JSONObject;", "")]
			get {
				const string __id = "getRawData.()Lorg/json/JSONObject;";
				// Unlike the other getters, this one is invoked as an abstract, virtual call,
				// because getRawData is also the member that implements the raw-data interface;
				// the JSON comes back as a JSONObject wrapper and is not parsed into managed
				// types.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getRequestDate' and count(parameter)=0]"
		public unsafe global::Java.Util.Date? RequestDate {
			[global::Android.Runtime.Register ("getRequestDate", "()Ljava/util/Date;", "")]
			get {
				const string __id = "getRequestDate.()Ljava/util/Date;";
				// Same Date-wrapping pattern as FirstSeen, calling getRequestDate.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getSchemaVersion' and count(parameter)=0]"
		public unsafe int SchemaVersion {
			[global::Android.Runtime.Register ("getSchemaVersion", "()I", "")]
			get {
				const string __id = "getSchemaVersion.()I";
				// An int comes straight back from the Int32 invocation, so there is no handle to
				// take over or release.
				return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='component1' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component1", "()Lcom/revenuecat/purchases/EntitlementInfos;", "")]
		public unsafe global::Com.Revenuecat.Purchases.EntitlementInfos? Component1 ()
		{
			// Each componentN method returns the value at position N; its return type matches the
			// constructor parameter at that position, here EntitlementInfos. Unlike the
			// Entitlements property, this result is declared nullable and has no ! cast.
			const string __id = "component1.()Lcom/revenuecat/purchases/EntitlementInfos;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.EntitlementInfos> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='component2' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component2", "()Ljava/util/Map;", "")]
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Util.Date?>? Component2 ()
		{
			// Second position, a Map typed like allExpirationDatesByProduct, wrapped as a managed
			// dictionary that owns its reference.
			const string __id = "component2.()Ljava/util/Map;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JavaDictionary<string, global::Java.Util.Date?>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='component3' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component3", "()Ljava/util/Map;", "")]
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Util.Date?>? Component3 ()
		{
			// Third position, a Map typed like allPurchaseDatesByProduct, converted the same way
			// as Component2.
			const string __id = "component3.()Ljava/util/Map;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JavaDictionary<string, global::Java.Util.Date?>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='component4' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component4", "()Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? Component4 ()
		{
			// Fourth position, a Date typed like requestDate.
			const string __id = "component4.()Ljava/util/Date;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='component5' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component5", "()I", "")]
		public unsafe int Component5 ()
		{
			// Fifth position, an int typed like schemaVersion, returned directly with no handle to
			// release.
			const string __id = "component5.()I";
			return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='component6' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component6", "()Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? Component6 ()
		{
			// Sixth position, a Date typed like firstSeen.
			const string __id = "component6.()Ljava/util/Date;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='component7' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component7", "()Ljava/lang/String;", "")]
		public unsafe string? Component7 ()
		{
			// Seventh position, a String typed like originalAppUserId, copied into a managed
			// string.
			const string __id = "component7.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='component8' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component8", "()Landroid/net/Uri;", "")]
		public unsafe global::Android.Net.Uri? Component8 ()
		{
			// Eighth position, a Uri typed like managementURL.
			const string __id = "component8.()Landroid/net/Uri;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='component9' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component9", "()Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? Component9 ()
		{
			// Ninth position, a Date typed like originalPurchaseDate.
			const string __id = "component9.()Ljava/util/Date;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='copy' and count(parameter)=10 and parameter[1][@type='com.revenuecat.purchases.EntitlementInfos'] and parameter[2][@type='java.util.Map'] and parameter[3][@type='java.util.Map'] and parameter[4][@type='java.util.Date'] and parameter[5][@type='int'] and parameter[6][@type='java.util.Date'] and parameter[7][@type='java.lang.String'] and parameter[8][@type='android.net.Uri'] and parameter[9][@type='java.util.Date'] and parameter[10][@type='org.json.JSONObject']]"
		[global::Android.Runtime.Register ("copy", "(Lcom/revenuecat/purchases/EntitlementInfos;Ljava/util/Map;Ljava/util/Map;Ljava/util/Date;ILjava/util/Date;Ljava/lang/String;Landroid/net/Uri;Ljava/util/Date;Lorg/json/JSONObject;)Lcom/revenuecat/purchases/CustomerInfo;", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "XS1701", Justification = "Required to match Java API")]
		public unsafe global::Com.Revenuecat.Purchases.CustomerInfo? Copy (global::Com.Revenuecat.Purchases.EntitlementInfos? entitlements, global::System.Collections.Generic.IDictionary<string, global::Java.Util.Date?>? allExpirationDatesByProduct, global::System.Collections.Generic.IDictionary<string, global::Java.Util.Date?>? allPurchaseDatesByProduct, global::Java.Util.Date? requestDate, int schemaVersion, global::Java.Util.Date? firstSeen, string? originalAppUserId, global::Android.Net.Uri? managementURL, global::Java.Util.Date? originalPurchaseDate, global::Org.Json.JSONObject? jsonObject)
		{
			// Copy marshals its ten arguments exactly as the constructor does, but calls the Java
			// copy method on this existing instance instead of creating a new peer, and wraps
			// whatever CustomerInfo Java returns.
			const string __id = "copy.(Lcom/revenuecat/purchases/EntitlementInfos;Ljava/util/Map;Ljava/util/Map;Ljava/util/Date;ILjava/util/Date;Ljava/lang/String;Landroid/net/Uri;Ljava/util/Date;Lorg/json/JSONObject;)Lcom/revenuecat/purchases/CustomerInfo;";
			// Temporary Java Map and String references, owned by this method and deleted in the
			// finally block after the call.
			IntPtr native_allExpirationDatesByProduct = global::Android.Runtime.JavaDictionary<string, global::Java.Util.Date?>.ToLocalJniHandle (allExpirationDatesByProduct);
			IntPtr native_allPurchaseDatesByProduct = global::Android.Runtime.JavaDictionary<string, global::Java.Util.Date?>.ToLocalJniHandle (allPurchaseDatesByProduct);
			IntPtr native_originalAppUserId = global::Android.Runtime.JNIEnv.NewString (originalAppUserId);
			try {
				// Same slot order as the constructor and the signature in the id string; slot 4 is
				// the int schemaVersion.
				JniArgumentValue* __args = stackalloc JniArgumentValue [10];
				__args [0] = new JniArgumentValue (entitlements is null ? IntPtr.Zero : ((global::Java.Lang.Object) entitlements).Handle);
				__args [1] = new JniArgumentValue (native_allExpirationDatesByProduct);
				__args [2] = new JniArgumentValue (native_allPurchaseDatesByProduct);
				__args [3] = new JniArgumentValue (requestDate is null ? IntPtr.Zero : ((global::Java.Lang.Object) requestDate).Handle);
				__args [4] = new JniArgumentValue (schemaVersion);
				__args [5] = new JniArgumentValue (firstSeen is null ? IntPtr.Zero : ((global::Java.Lang.Object) firstSeen).Handle);
				__args [6] = new JniArgumentValue (native_originalAppUserId);
				__args [7] = new JniArgumentValue (managementURL is null ? IntPtr.Zero : ((global::Java.Lang.Object) managementURL).Handle);
				__args [8] = new JniArgumentValue (originalPurchaseDate is null ? IntPtr.Zero : ((global::Java.Lang.Object) originalPurchaseDate).Handle);
				__args [9] = new JniArgumentValue (jsonObject is null ? IntPtr.Zero : ((global::Java.Lang.Object) jsonObject).Handle);
				// The returned handle is a fresh local reference; GetObject takes it over and
				// returns a managed wrapper, or null for a Java null.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.CustomerInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Released on every path, including when the Java call throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_allExpirationDatesByProduct);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_allPurchaseDatesByProduct);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_originalAppUserId);

				// Keeps each wrapper argument reachable until Java has finished with its handle.
				GC.KeepAlive (entitlements);
				GC.KeepAlive (allExpirationDatesByProduct);
				GC.KeepAlive (allPurchaseDatesByProduct);
				GC.KeepAlive (requestDate);
				GC.KeepAlive (firstSeen);
				GC.KeepAlive (managementURL);
				GC.KeepAlive (originalPurchaseDate);
				GC.KeepAlive (jsonObject);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='describeContents' and count(parameter)=0]"
		[global::Android.Runtime.Register ("describeContents", "()I", "")]
		public unsafe int DescribeContents ()
		{
			const string __id = "describeContents.()I";
			// Part of the Parcelable contract; the call goes through an abstract invocation and
			// its int is returned unchanged.
			return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getExpirationDateForEntitlement' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getExpirationDateForEntitlement", "(Ljava/lang/String;)Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? GetExpirationDateForEntitlement (string? entitlement)
		{
			// Looks up a date by entitlement name; the name travels as a temporary Java String.
			const string __id = "getExpirationDateForEntitlement.(Ljava/lang/String;)Ljava/util/Date;";
			// This local reference is owned here and deleted in the finally block whether or not
			// the call throws.
			IntPtr native_entitlement = global::Android.Runtime.JNIEnv.NewString (entitlement);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_entitlement);
				// One argument slot holding the Java String handle.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_entitlement);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getExpirationDateForProductId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getExpirationDateForProductId", "(Ljava/lang/String;)Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? GetExpirationDateForProductId (string? productId)
		{
			// Same single-string pattern as GetExpirationDateForEntitlement, keyed by product id
			// instead.
			const string __id = "getExpirationDateForProductId.(Ljava/lang/String;)Ljava/util/Date;";
			IntPtr native_productId = global::Android.Runtime.JNIEnv.NewString (productId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_productId);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the product id String reference on every path.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getExpirationDateForSku' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::System.Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("getExpirationDateForSku", "(Ljava/lang/String;)Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? GetExpirationDateForSku (string? sku)
		{
			// Marked Obsolete, so callers get a compiler warning; otherwise the same single-string
			// lookup, calling getExpirationDateForSku.
			const string __id = "getExpirationDateForSku.(Ljava/lang/String;)Ljava/util/Date;";
			IntPtr native_sku = global::Android.Runtime.JNIEnv.NewString (sku);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_sku);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_sku);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getPurchaseDateForEntitlement' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getPurchaseDateForEntitlement", "(Ljava/lang/String;)Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? GetPurchaseDateForEntitlement (string? entitlement)
		{
			// Purchase-date counterpart of GetExpirationDateForEntitlement, with the same
			// temporary-string handling.
			const string __id = "getPurchaseDateForEntitlement.(Ljava/lang/String;)Ljava/util/Date;";
			IntPtr native_entitlement = global::Android.Runtime.JNIEnv.NewString (entitlement);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_entitlement);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_entitlement);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getPurchaseDateForProductId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getPurchaseDateForProductId", "(Ljava/lang/String;)Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? GetPurchaseDateForProductId (string? productId)
		{
			// Purchase-date counterpart of GetExpirationDateForProductId.
			const string __id = "getPurchaseDateForProductId.(Ljava/lang/String;)Ljava/util/Date;";
			IntPtr native_productId = global::Android.Runtime.JNIEnv.NewString (productId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_productId);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_productId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='getPurchaseDateForSku' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::System.Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("getPurchaseDateForSku", "(Ljava/lang/String;)Ljava/util/Date;", "")]
		public unsafe global::Java.Util.Date? GetPurchaseDateForSku (string? sku)
		{
			// Obsolete purchase-date lookup by sku, marshalled like the other single-string
			// methods.
			const string __id = "getPurchaseDateForSku.(Ljava/lang/String;)Ljava/util/Date;";
			IntPtr native_sku = global::Android.Runtime.JNIEnv.NewString (sku);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_sku);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_sku);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "")]
		public unsafe void WriteToParcel (global::Android.OS.Parcel @out, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			// Forwards to the Java writeToParcel, so the Java object decides what goes into the
			// parcel; Creator.CreateFromParcel reads it back.
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The parcel is passed by handle; a null parcel reaches Java as null.
				__args [0] = new JniArgumentValue (@out is null ? IntPtr.Zero : ((global::Java.Lang.Object) @out).Handle);
				// The managed flags enum is cast to the int that the Java signature declares.
				__args [1] = new JniArgumentValue ((int) flags);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the parcel wrapper alive until Java has finished writing into it.
				global::System.GC.KeepAlive (@out);
			}
		}

		/// <summary>
		/// The interface declares getRawData returning java.lang.Object, so this explicit
		/// implementation meets it by returning the typed RawData; the ! silences only the nullable
		/// warning, so a Java null still passes through.
		/// </summary>
		global::Java.Lang.Object global::Com.Revenuecat.Purchases.Models.IRawDataContainer.RawData {
			 // This member is explicitly implemented
			[global::Android.Runtime.Register ("getRawData", "()Ljava/lang/Object;", "GetGetRawDataHandler:Com.Revenuecat.Purchases.Models.IRawDataContainerInvoker, Taltatra.Maui.RevenueCat.Android")]
			get {
				return this.RawData!;
			}
		}
		/// <summary>
		/// Wraps the Java nested class CustomerInfo$Creator, which has its own peer-members table
		/// declared at the end of this class.
		/// </summary>
		[global::Android.Runtime.Register ("com/revenuecat/purchases/CustomerInfo$Creator", DoNotGenerateAcw=true)]
		public sealed class Creator : global::Java.Lang.Object {
			/// <summary>
			/// Inside Creator the name _members refers to the Creator's own field, which hides the
			/// outer one, so this handle is the Creator's Java class and not CustomerInfo's.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Gives the base object the Creator's table, so its members resolve against the
			/// Creator's Java class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Java class handle of the Creator, taken from the same table as JniPeerMembers.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Managed type recorded in the Creator's table.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java Creator handle with the given ownership instead of creating a
			/// new Java object.
			/// </summary>
			internal Creator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo.Creator']/constructor[@name='CustomerInfo.Creator' and count(parameter)=0]"
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Creator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if this object is already bound to a Java instance.
				if (Handle != IntPtr.Zero)
					return;

				// No-argument Java constructor, in the same allocate, bind, then construct order
				// as the CustomerInfo constructor; null means no arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo.Creator']/method[@name='createFromParcel' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
			[global::Android.Runtime.Register ("createFromParcel", "(Landroid/os/Parcel;)Lcom/revenuecat/purchases/CustomerInfo;", "")]
			public unsafe global::Com.Revenuecat.Purchases.CustomerInfo? CreateFromParcel (global::Android.OS.Parcel? parcel)
			{
				// Asks the Java Creator to build a CustomerInfo from the parcel's contents and
				// wraps the result.
				const string __id = "createFromParcel.(Landroid/os/Parcel;)Lcom/revenuecat/purchases/CustomerInfo;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null parcel is passed to Java as null.
					__args [0] = new JniArgumentValue (parcel is null ? IntPtr.Zero : ((global::Java.Lang.Object) parcel).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// GetObject takes over the returned local reference and yields a wrapper, or
					// null for a Java null.
					return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.CustomerInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the parcel wrapper alive until the Java call returns.
					global::System.GC.KeepAlive (parcel);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CustomerInfo.Creator']/method[@name='newArray' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("newArray", "(I)[Lcom/revenuecat/purchases/CustomerInfo;", "")]
			public unsafe global::Com.Revenuecat.Purchases.CustomerInfo [] NewArray (int size)
			{
				// The requested length is passed to Java as a plain int.
				const string __id = "newArray.(I)[Lcom/revenuecat/purchases/CustomerInfo;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (size);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// GetArray copies the returned Java array into a new managed array of CustomerInfo
				// wrappers and releases the local reference, so later writes to the managed array
				// do not reach the Java array.
				return (global::Com.Revenuecat.Purchases.CustomerInfo[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Revenuecat.Purchases.CustomerInfo));
			}

			/// <summary>
			/// Although declared after the members that use it, this static field is initialized
			/// before it is first read, as for any static field initializer.
			/// </summary>
			private static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/revenuecat/purchases/CustomerInfo$Creator", typeof (global::Com.Revenuecat.Purchases.CustomerInfo.Creator));
		}
	}
}
