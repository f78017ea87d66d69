/*
 * Wraps the Java Revenue class through JNI so C# code can build a revenue record by chaining
 * setters. Every member reads the static _members table, which resolves the Java class and looks
 * up method ids by their "name.signature" keys. Each setter puts its one argument into a
 * stack-allocated JNI argument slot, calls the Java method virtually on this object's handle, and
 * wraps the returned Java reference as a Revenue. String arguments become temporary Java strings
 * that are freed after the call; the other arguments pass by value or by an existing handle.
 */
using Android.Runtime;
using Java.Interop;
using Org.Json;
using System;

namespace Welrito.Mobile.AmplitudeBindings.Droid {

	/// <java-name>
	/// com/amplitude/api/Revenue
	/// </java-name>
	[Register("com/amplitude/api/Revenue", DoNotGenerateAcw = true)]
	public class Revenue : Java.Lang.Object
	{
		/// <summary>
		/// Keyed by the JNI class name, which must match the Register attribute; the handle
		/// properties and every call below go through this one table.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amplitude/api/Revenue", typeof (Revenue));

		/// <summary>
		/// Raw JNI handle of the Java class that _members resolved.
		/// </summary>
		internal static IntPtr class_ref {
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
		/// Used when a Java object already exists, such as the one a setter returns: it wraps the
		/// given handle, and transfer says whether the wrapper takes over that reference.
		/// </summary>
		protected Revenue (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[Register (".ctor", "()V", "")]
		public unsafe Revenue () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already bound to this wrapper, so a second
			// one must not be created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// StartCreateInstance yields a local reference to the new Java object for the
				// runtime type, which may be a managed subclass; SetHandle binds it to this
				// wrapper and takes over the local reference before FinishCreateInstance completes
				// creation on the bound object.
				var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Revenue']/method[@name='setPrice']"
		[Register ("setPrice", "(D)Lcom/amplitude/api/Revenue;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue SetPrice (double price)
		{
			// The key pairs the Java method name with its JNI signature: one double ("D") in, a
			// Revenue out.
			const string __id = "setPrice.(D)Lcom/amplitude/api/Revenue;";
			try {
				// One slot per Java parameter, on the stack for the duration of the call only.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (price);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// TransferLocalRef hands the returned local reference to the wrapper, so it is not
				// deleted here; the ! only silences the compiler, and a null Java result still
				// comes back as null.
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Revenue']/method[@name='setProductId']"
		[Register ("setProductId", "(Ljava/lang/String;)Lcom/amplitude/api/Revenue;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue SetProductId (string? productId)
		{
			const string __id = "setProductId.(Ljava/lang/String;)Lcom/amplitude/api/Revenue;";
			// Creates a Java string local reference holding productId for the call.
			IntPtr native_productId = JNIEnv.NewString (productId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_productId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Freeing the temporary Java string in finally also covers a throwing Java method,
				// so repeated calls do not fill the local-reference table.
				JNIEnv.DeleteLocalRef (native_productId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Revenue']/method[@name='setQuantity']"
		[Register ("setQuantity", "(I)Lcom/amplitude/api/Revenue;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue SetQuantity (int quantity)
		{
			const string __id = "setQuantity.(I)Lcom/amplitude/api/Revenue;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (quantity);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Revenue']/method[@name='setRevenueType']"
		[Register ("setRevenueType", "(Ljava/lang/String;)Lcom/amplitude/api/Revenue;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue SetRevenueType (string? revenueType)
		{
			const string __id = "setRevenueType.(Ljava/lang/String;)Lcom/amplitude/api/Revenue;";
			// Same temporary Java string as in SetProductId, freed in finally.
			IntPtr native_revenueType = JNIEnv.NewString (revenueType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_revenueType);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_revenueType);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Revenue']/method[@name='setEventProperties']"
		[Register ("setEventProperties", "(Lorg/json/JSONObject;)Lcom/amplitude/api/Revenue;", "")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue SetEventProperties (global::Org.Json.JSONObject? eventProperties)
		{
			const string __id = "setEventProperties.(Lorg/json/JSONObject;)Lcom/amplitude/api/Revenue;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null JSONObject passes as a zero handle, which Java sees as null; otherwise
				// the existing handle is passed as is, so no reference is created here and finally
				// has nothing to free.
				__args [0] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

	}
}
