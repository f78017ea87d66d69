/*
 * Wraps a Java product object so .NET code can build one, read its values and copy it, with every
 * member forwarding through JNI to the Java object. A static JniPeerMembers instance caches the
 * Java class and its method IDs. Each member looks up its Java method by a "name.signature" key,
 * packs arguments into a stack array of JniArgumentValue, calls through the cache, and turns the
 * returned local reference into a .NET string or peer object. Strings become Java local references
 * before a call and are deleted in finally blocks afterward, while managed object arguments are
 * held by GC.KeepAlive until the call returns.
 */
#pragma warning disable 1591
#nullable restore
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases.Amazon {
	/// <summary>
	/// DoNotGenerateAcw=true tells the Android build not to emit a Java callable wrapper, because
	/// the named Java class already exists and this type only binds to it; the string must match
	/// that class's JNI name exactly or type lookup fails at run time.
	/// </summary>
	[global::Android.Runtime.Register ("com/revenuecat/purchases/amazon/AmazonStoreProduct", DoNotGenerateAcw=true)]
	public sealed class AmazonStoreProduct : global::Java.Lang.Object, global::Com.Revenuecat.Purchases.Models.IStoreProduct {
		/// <summary>
		/// Shared by every member of the class: it resolves the Java class once and caches method
		/// IDs per key, so each "name.signature" string used below is looked up only on first use.
		/// Its managed type argument must be this class so the runtime can map the Java class back
		/// to it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/amazon/AmazonStoreProduct", typeof (AmazonStoreProduct));

		/// <summary>
		/// Raw JNI handle of the Java class, read from the same cache; `new` hides the base class's
		/// member of the same name so this class reports its own Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The runtime reads JniPeerMembers to find this class's method cache; the two attributes
		/// only hide it from debugger views and editor completion.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// which .NET type this binding stands for, and the base uses them when it dispatches calls
		/// for instances of this type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returns the .NET type recorded in the cache, which is this class itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime when an existing Java reference must be wrapped, for example by
		/// GetObject in the getters below; transfer states whether the wrapper takes over the given
		/// reference or leaves it with the caller.
		/// </summary>
		internal AmazonStoreProduct (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Builds a new Java object from twelve values whose order and types must match the JNI
		/// descriptor in this attribute and in both create calls; any value may be null, which
		/// reaches Java as a null reference.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Lcom/revenuecat/purchases/ProductType;Ljava/lang/String;Ljava/lang/String;Lcom/revenuecat/purchases/models/Period;Lcom/revenuecat/purchases/models/Price;Lcom/revenuecat/purchases/models/SubscriptionOptions;Lcom/revenuecat/purchases/models/SubscriptionOption;Ljava/lang/String;Lcom/revenuecat/purchases/models/Period;Lorg/json/JSONObject;Ljava/lang/String;)V", "")]
		public unsafe AmazonStoreProduct (string? id, global::Com.Revenuecat.Purchases.ProductType? type, string? title, string? description, global::Com.Revenuecat.Purchases.Models.Period? period, global::Com.Revenuecat.Purchases.Models.Price? price, global::Com.Revenuecat.Purchases.Models.SubscriptionOptions? subscriptionOptions, global::Com.Revenuecat.Purchases.Models.ISubscriptionOption? defaultOption, string? iconUrl, global::Com.Revenuecat.Purchases.Models.Period? freeTrialPeriod, global::Org.Json.JSONObject? originalProductJSON, string? presentedOfferingIdentifier) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor received IntPtr.Zero, so a nonzero Handle here means a Java
			// object is already attached to this peer; returning early keeps a second Java object
			// from being created for it.
			if (Handle != IntPtr.Zero)
				return;

			// Each string becomes a new JNI local reference, with IntPtr.Zero for null, and all
			// five are deleted in the finally block after the Java call.
			var native_id = global::Android.Runtime.JNIEnv.NewString (id);
			var native_title = global::Android.Runtime.JNIEnv.NewString (title);
			var native_description = global::Android.Runtime.JNIEnv.NewString (description);
			var native_iconUrl = global::Android.Runtime.JNIEnv.NewString (iconUrl);
			var native_presentedOfferingIdentifier = global::Android.Runtime.JNIEnv.NewString (presentedOfferingIdentifier);
			try {
				// Twelve slots on the stack, filled in the descriptor's order; stackalloc memory
				// needs no freeing and stays valid until the constructor returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [12];
				__args [0] = new JniArgumentValue (native_id);
				// Object arguments pass the Java handle of their wrapper; the cast to
				// Java.Lang.Object reaches Handle whatever the parameter's declared type, and null
				// becomes a null Java reference.
				__args [1] = new JniArgumentValue ((type == null) ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
				__args [2] = new JniArgumentValue (native_title);
				__args [3] = new JniArgumentValue (native_description);
				__args [4] = new JniArgumentValue ((period == null) ? IntPtr.Zero : ((global::Java.Lang.Object) period).Handle);
				__args [5] = new JniArgumentValue ((price == null) ? IntPtr.Zero : ((global::Java.Lang.Object) price).Handle);
				__args [6] = new JniArgumentValue ((subscriptionOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) subscriptionOptions).Handle);
				__args [7] = new JniArgumentValue ((defaultOption == null) ? IntPtr.Zero : ((global::Java.Lang.Object) defaultOption).Handle);
				__args [8] = new JniArgumentValue (native_iconUrl);
				__args [9] = new JniArgumentValue ((freeTrialPeriod == null) ? IntPtr.Zero : ((global::Java.Lang.Object) freeTrialPeriod).Handle);
				__args [10] = new JniArgumentValue ((originalProductJSON == null) ? IntPtr.Zero : ((global::Java.Lang.Object) originalProductJSON).Handle);
				__args [11] = new JniArgumentValue (native_presentedOfferingIdentifier);
				// Starts creating a Java object of the class registered for GetType(), which for
				// this sealed type is always this class; the descriptor string selects which Java
				// constructor runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Lcom/revenuecat/purchases/ProductType;Ljava/lang/String;Ljava/lang/String;Lcom/revenuecat/purchases/models/Period;Lcom/revenuecat/purchases/models/Price;Lcom/revenuecat/purchases/models/SubscriptionOptions;Lcom/revenuecat/purchases/models/SubscriptionOption;Ljava/lang/String;Lcom/revenuecat/purchases/models/Period;Lorg/json/JSONObject;Ljava/lang/String;)V", GetType (), __args);
				// Attaches the new Java object to this wrapper and takes over its local reference,
				// so from here on Handle is nonzero and the Java object is tied to this .NET
				// instance.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes the two-step creation with the same descriptor and arguments; it comes
				// after SetHandle because it is passed this, which by then already carries the new
				// Java object.
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Lcom/revenuecat/purchases/ProductType;Ljava/lang/String;Ljava/lang/String;Lcom/revenuecat/purchases/models/Period;Lcom/revenuecat/purchases/models/Price;Lcom/revenuecat/purchases/models/SubscriptionOptions;Lcom/revenuecat/purchases/models/SubscriptionOption;Ljava/lang/String;Lcom/revenuecat/purchases/models/Period;Lorg/json/JSONObject;Ljava/lang/String;)V", this, __args);
			} finally {
				// The string references are deleted only after the Java call, so they stay valid
				// while it runs; anything the Java object keeps is held by Java's own references.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_id);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_title);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_description);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_iconUrl);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_presentedOfferingIdentifier);
				// KeepAlive stops the collector from finalizing these wrappers, and so releasing
				// their Java handles, before the call that used those handles has finished;
				// strings need no such step because their Java copies are separate references.
				global::System.GC.KeepAlive (type);
				global::System.GC.KeepAlive (period);
				global::System.GC.KeepAlive (price);
				global::System.GC.KeepAlive (subscriptionOptions);
				global::System.GC.KeepAlive (defaultOption);
				global::System.GC.KeepAlive (freeTrialPeriod);
				global::System.GC.KeepAlive (originalProductJSON);
			}
		}

		public unsafe global::Com.Revenuecat.Purchases.Models.ISubscriptionOption? DefaultOption {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getDefaultOption' and count(parameter)=0]"
			[Register ("getDefaultOption", "()Lcom/revenuecat/purchases/models/SubscriptionOption;", "")]
			get {
				// Cache key built from the Java method name, a dot and its JNI descriptor; it must
				// match the Java method exactly, otherwise the lookup fails with a Java error the
				// first time the getter is read.
				const string __id = "getDefaultOption.()Lcom/revenuecat/purchases/models/SubscriptionOption;";
				// InvokeAbstractObjectMethod makes a virtual call on the Java object, so the
				// object's runtime Java class picks the implementation; passing null for the
				// argument pointer means no arguments.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetObject takes over the returned local reference and gives back the existing
				// .NET peer for that Java object or a new wrapper; a null Java result yields null,
				// and the trailing ! only silences the nullable warning without checking.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		public unsafe string? Description {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getDescription' and count(parameter)=0]"
			[Register ("getDescription", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getDescription.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetString copies the Java string into a .NET string and, under TransferLocalRef,
				// deletes the local reference; a null Java result yields null.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Com.Revenuecat.Purchases.Models.Period? FreeTrialPeriod {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getFreeTrialPeriod' and count(parameter)=0]"
			[Register ("getFreeTrialPeriod", "()Lcom/revenuecat/purchases/models/Period;", "")]
			get {
				const string __id = "getFreeTrialPeriod.()Lcom/revenuecat/purchases/models/Period;";
				// Unlike the virtual calls, InvokeNonvirtualObjectMethod calls the method as
				// declared on this Java class, so an override in a Java subclass is not chosen;
				// the FreeTrialPeriod, IconUrl and OriginalProductJSON getters, every Component
				// method and Copy use this form.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Period> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string? IconUrl {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getIconUrl' and count(parameter)=0]"
			[Register ("getIconUrl", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getIconUrl.()Ljava/lang/String;";
				// Same string conversion as Description, reached through the nonvirtual call.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string? Id {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getId' and count(parameter)=0]"
			[Register ("getId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Org.Json.JSONObject? OriginalProductJSON {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getOriginalProductJSON' and count(parameter)=0]"
			[Register ("getOriginalProductJSON", "()Lorg/json/JSONObject;", "")]
			get {
				const string __id = "getOriginalProductJSON.()Lorg/json/JSONObject;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// The result wraps the Java JSON object itself rather than a .NET copy, so changes
				// made through it act on that Java object.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Com.Revenuecat.Purchases.Models.Period? Period {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getPeriod' and count(parameter)=0]"
			[Register ("getPeriod", "()Lcom/revenuecat/purchases/models/Period;", "")]
			get {
				const string __id = "getPeriod.()Lcom/revenuecat/purchases/models/Period;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Period is converted through GetObject like FreeTrialPeriod, but through the
				// virtual call.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Period> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string? PresentedOfferingIdentifier {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getPresentedOfferingIdentifier' and count(parameter)=0]"
			[Register ("getPresentedOfferingIdentifier", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getPresentedOfferingIdentifier.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Com.Revenuecat.Purchases.Models.Price? Price {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getPrice' and count(parameter)=0]"
			[Register ("getPrice", "()Lcom/revenuecat/purchases/models/Price;", "")]
			get {
				const string __id = "getPrice.()Lcom/revenuecat/purchases/models/Price;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Price> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Com.Revenuecat.Purchases.Models.IPurchasingData? PurchasingData {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getPurchasingData' and count(parameter)=0]"
			[Register ("getPurchasingData", "()Lcom/revenuecat/purchases/amazon/AmazonPurchasingData;", "")]
			get {
				// The descriptor names a more specific Java purchasing-data class as the return
				// type, and it must stay that way for the lookup to match, while .NET callers see
				// the result only through IPurchasingData.
				const string __id = "getPurchasingData.()Lcom/revenuecat/purchases/amazon/AmazonPurchasingData;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.IPurchasingData> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Marked obsolete, so any C# use produces a compiler warning; the call itself works like
		/// the other string getters.
		/// </summary>
		[global::System.Obsolete ("deprecated")]
		public unsafe string? Sku {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getSku' and count(parameter)=0]"
			[Register ("getSku", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getSku.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Com.Revenuecat.Purchases.Models.SubscriptionOptions? SubscriptionOptions {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getSubscriptionOptions' and count(parameter)=0]"
			[Register ("getSubscriptionOptions", "()Lcom/revenuecat/purchases/models/SubscriptionOptions;", "")]
			get {
				const string __id = "getSubscriptionOptions.()Lcom/revenuecat/purchases/models/SubscriptionOptions;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// The SubscriptionOptions result is a wrapper around whatever Java object the
				// method returns, or null.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.SubscriptionOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string? Title {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getTitle' and count(parameter)=0]"
			[Register ("getTitle", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getTitle.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Com.Revenuecat.Purchases.ProductType? Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='getType' and count(parameter)=0]"
			[Register ("getType", "()Lcom/revenuecat/purchases/ProductType;", "")]
			get {
				const string __id = "getType.()Lcom/revenuecat/purchases/ProductType;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetObject can hand back the same .NET peer on repeated reads when the runtime
				// still tracks one for that Java object.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.ProductType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component1' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string? Component1 ()
		{
			// The Component methods take no arguments and differ only in their key and in how the
			// result is converted; each return type matches the constructor parameter at the same
			// position, here String for position 1.
			const string __id = "component1.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component10' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component10", "()Lcom/revenuecat/purchases/models/Period;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.Period? Component10 ()
		{
			// Component10 to Component12 sit before Component2 because the members are ordered by
			// name as text; this one returns a Period, the type of the tenth constructor
			// parameter.
			const string __id = "component10.()Lcom/revenuecat/purchases/models/Period;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Period> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component11' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component11", "()Lorg/json/JSONObject;", "")]
		public unsafe global::Org.Json.JSONObject? Component11 ()
		{
			// JSONObject, matching the eleventh constructor parameter.
			const string __id = "component11.()Lorg/json/JSONObject;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component12' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component12", "()Ljava/lang/String;", "")]
		public unsafe string? Component12 ()
		{
			// String, matching the twelfth constructor parameter.
			const string __id = "component12.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component2' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component2", "()Lcom/revenuecat/purchases/ProductType;", "")]
		public unsafe global::Com.Revenuecat.Purchases.ProductType? Component2 ()
		{
			const string __id = "component2.()Lcom/revenuecat/purchases/ProductType;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			// ProductType, matching the second constructor parameter.
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.ProductType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component3' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component3", "()Ljava/lang/String;", "")]
		public unsafe string? Component3 ()
		{
			const string __id = "component3.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component4' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component4", "()Ljava/lang/String;", "")]
		public unsafe string? Component4 ()
		{
			const string __id = "component4.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component5' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component5", "()Lcom/revenuecat/purchases/models/Period;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.Period? Component5 ()
		{
			const string __id = "component5.()Lcom/revenuecat/purchases/models/Period;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			// Period, matching the fifth constructor parameter.
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Period> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component6' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component6", "()Lcom/revenuecat/purchases/models/Price;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.Price? Component6 ()
		{
			const string __id = "component6.()Lcom/revenuecat/purchases/models/Price;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Price> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component7' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component7", "()Lcom/revenuecat/purchases/models/SubscriptionOptions;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.SubscriptionOptions? Component7 ()
		{
			const string __id = "component7.()Lcom/revenuecat/purchases/models/SubscriptionOptions;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.SubscriptionOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component8' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component8", "()Lcom/revenuecat/purchases/models/SubscriptionOption;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.ISubscriptionOption? Component8 ()
		{
			const string __id = "component8.()Lcom/revenuecat/purchases/models/SubscriptionOption;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			// ISubscriptionOption, matching the eighth constructor parameter, whose Java type is
			// the one the descriptor names.
			return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.ISubscriptionOption> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='component9' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component9", "()Ljava/lang/String;", "")]
		public unsafe string? Component9 ()
		{
			const string __id = "component9.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='copy' and count(parameter)=12 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.revenuecat.purchases.ProductType'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='com.revenuecat.purchases.models.Period'] and parameter[6][@type='com.revenuecat.purchases.models.Price'] and parameter[7][@type='com.revenuecat.purchases.models.SubscriptionOptions'] and parameter[8][@type='com.revenuecat.purchases.models.SubscriptionOption'] and parameter[9][@type='java.lang.String'] and parameter[10][@type='com.revenuecat.purchases.models.Period'] and parameter[11][@type='org.json.JSONObject'] and parameter[12][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("copy", "(Ljava/lang/String;Lcom/revenuecat/purchases/ProductType;Ljava/lang/String;Ljava/lang/String;Lcom/revenuecat/purchases/models/Period;Lcom/revenuecat/purchases/models/Price;Lcom/revenuecat/purchases/models/SubscriptionOptions;Lcom/revenuecat/purchases/models/SubscriptionOption;Ljava/lang/String;Lcom/revenuecat/purchases/models/Period;Lorg/json/JSONObject;Ljava/lang/String;)Lcom/revenuecat/purchases/amazon/AmazonStoreProduct;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Amazon.AmazonStoreProduct Copy (string? id, global::Com.Revenuecat.Purchases.ProductType? type, string? title, string? description, global::Com.Revenuecat.Purchases.Models.Period? period, global::Com.Revenuecat.Purchases.Models.Price? price, global::Com.Revenuecat.Purchases.Models.SubscriptionOptions? subscriptionOptions, global::Com.Revenuecat.Purchases.Models.ISubscriptionOption? defaultOption, string? iconUrl, global::Com.Revenuecat.Purchases.Models.Period? freeTrialPeriod, global::Org.Json.JSONObject? originalProductJSON, string? presentedOfferingIdentifier)
		{
			// Copy sends the same twelve values in the same order as the constructor but calls the
			// Java copy method on this existing object; because the descriptor's return type is
			// this class, GetObject wraps the result as this class.
			const string __id = "copy.(Ljava/lang/String;Lcom/revenuecat/purchases/ProductType;Ljava/lang/String;Ljava/lang/String;Lcom/revenuecat/purchases/models/Period;Lcom/revenuecat/purchases/models/Price;Lcom/revenuecat/purchases/models/SubscriptionOptions;Lcom/revenuecat/purchases/models/SubscriptionOption;Ljava/lang/String;Lcom/revenuecat/purchases/models/Period;Lorg/json/JSONObject;Ljava/lang/String;)Lcom/revenuecat/purchases/amazon/AmazonStoreProduct;";
			// Same string marshalling and cleanup as the constructor: the local references made
			// here are deleted in finally, also when the Java call throws.
			var native_id = global::Android.Runtime.JNIEnv.NewString (id);
			var native_title = global::Android.Runtime.JNIEnv.NewString (title);
			var native_description = global::Android.Runtime.JNIEnv.NewString (description);
			var native_iconUrl = global::Android.Runtime.JNIEnv.NewString (iconUrl);
			var native_presentedOfferingIdentifier = global::Android.Runtime.JNIEnv.NewString (presentedOfferingIdentifier);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [12];
				__args [0] = new JniArgumentValue (native_id);
				__args [1] = new JniArgumentValue ((type == null) ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
				__args [2] = new JniArgumentValue (native_title);
				__args [3] = new JniArgumentValue (native_description);
				__args [4] = new JniArgumentValue ((period == null) ? IntPtr.Zero : ((global::Java.Lang.Object) period).Handle);
				__args [5] = new JniArgumentValue ((price == null) ? IntPtr.Zero : ((global::Java.Lang.Object) price).Handle);
				__args [6] = new JniArgumentValue ((subscriptionOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) subscriptionOptions).Handle);
				__args [7] = new JniArgumentValue ((defaultOption == null) ? IntPtr.Zero : ((global::Java.Lang.Object) defaultOption).Handle);
				__args [8] = new JniArgumentValue (native_iconUrl);
				__args [9] = new JniArgumentValue ((freeTrialPeriod == null) ? IntPtr.Zero : ((global::Java.Lang.Object) freeTrialPeriod).Handle);
				__args [10] = new JniArgumentValue ((originalProductJSON == null) ? IntPtr.Zero : ((global::Java.Lang.Object) originalProductJSON).Handle);
				__args [11] = new JniArgumentValue (native_presentedOfferingIdentifier);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The returned reference may point to a different Java object from this one;
				// GetObject returns its peer or a new wrapper, and the ! does not check for null.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Amazon.AmazonStoreProduct> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_id);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_title);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_description);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_iconUrl);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_presentedOfferingIdentifier);
				// Only raw handles went into the argument array, so the wrappers are kept alive
				// here until the Java call has finished.
				global::System.GC.KeepAlive (type);
				global::System.GC.KeepAlive (period);
				global::System.GC.KeepAlive (price);
				global::System.GC.KeepAlive (subscriptionOptions);
				global::System.GC.KeepAlive (defaultOption);
				global::System.GC.KeepAlive (freeTrialPeriod);
				global::System.GC.KeepAlive (originalProductJSON);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.amazon']/class[@name='AmazonStoreProduct']/method[@name='copyWithOfferingId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("copyWithOfferingId", "(Ljava/lang/String;)Lcom/revenuecat/purchases/models/StoreProduct;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.IStoreProduct CopyWithOfferingId (string offeringId)
		{
			// One-argument key; the descriptor declares a StoreProduct return, which reaches .NET
			// through the IStoreProduct interface.
			const string __id = "copyWithOfferingId.(Ljava/lang/String;)Lcom/revenuecat/purchases/models/StoreProduct;";
			// The only JNI reference this method creates, deleted in finally after the call.
			var native_offeringId = global::Android.Runtime.JNIEnv.NewString (offeringId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_offeringId);
				// Virtual call, so the Java object's own class picks the implementation.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// GetObject picks or creates the peer for the returned reference and exposes it
				// through the interface type.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.IStoreProduct> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_offeringId);
			}
		}

	}
}
