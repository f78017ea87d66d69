/*
 * Exposes the Java class com/revenuecat/purchases/Purchases and its nested AttributionNetwork enum
 * to managed code through JNI. Each member resolves a Java method or field by a
 * name-plus-signature string through a per-class JniPeerMembers table. It packs the arguments into
 * JniArgumentValue slots, invokes the Java member and wraps any returned handle in a managed peer.
 * Java strings and maps created for a call are local references that the finally blocks delete.
 * GC.KeepAlive keeps managed wrappers reachable until the call returns, so their handles stay
 * valid while Java uses them.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='Purchases']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/Purchases", DoNotGenerateAcw=true)]
	public sealed partial class Purchases : global::Java.Lang.Object {
		/// <summary>
		/// Caches the Java class and the method and field IDs looked up by the __id strings below;
		/// every member of the outer class resolves through this one table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/Purchases", typeof (Purchases));

		/// <summary>
		/// Raw JNI handle of the Java class; `new` hides the member of the same name inherited from
		/// Java.Lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the base Java.Lang.Object this class's table, so calls made through the base
		/// resolve against the Purchases Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class this binding level stands for, taken from the same cached peer
		/// type as class_ref.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed counterpart of ThresholdClass: the managed type registered with _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer tells the wrapper whether it now owns the
		/// handle or must make its own reference.
		/// </summary>
		internal Purchases (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='Purchases']/method[@name='getSharedInstance' and count(parameter)=0]"
		public static unsafe global::Com.Revenuecat.Purchases.Purchases SharedInstance {
			[Register ("getSharedInstance", "()Lcom/revenuecat/purchases/Purchases;", "")]
			get {
				// The part after the dot is the JNI signature: no parameters, returns a Purchases
				// object; it must match the Java method exactly or the lookup fails.
				const string __id = "getSharedInstance.()Lcom/revenuecat/purchases/Purchases;";
				try {
					// Static call with no arguments, so the argument pointer is null.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// TransferLocalRef gives the returned local reference to the wrapper, which
					// takes over releasing it.
					return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Purchases> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='Purchases']/method[@name='configure' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register ("configure", "(Landroid/content/Context;Ljava/lang/String;)Lcom/revenuecat/purchases/Purchases;", "")]
		public static unsafe global::Com.Revenuecat.Purchases.Purchases Configure (global::Android.Content.Context context, string apiKey)
		{
			// Signature order (Context, String) fixes the slot order used in __args below.
			const string __id = "configure.(Landroid/content/Context;Ljava/lang/String;)Lcom/revenuecat/purchases/Purchases;";
			// Creates a Java string local reference for the key; it is deleted in the finally
			// block once the call is done.
			IntPtr native_apiKey = JNIEnv.NewString (apiKey);
			try {
				// Two slots on the stack, one per Java parameter, filled in signature order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null context is passed to Java as a null reference (IntPtr.Zero).
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_apiKey);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Purchases> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Runs whether the call returns or throws, so the string reference never outlives
				// the call.
				JNIEnv.DeleteLocalRef (native_apiKey);
				// Keeps the context wrapper alive up to this point so the handle read at slot 0 is
				// not released while Java still uses it.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='Purchases']/method[@name='addAttributionData' and count(parameter)=3 and parameter[1][@type='java.util.Map&lt;java.lang.String, ?&gt;'] and parameter[2][@type='com.revenuecat.purchases.Purchases.AttributionNetwork'] and parameter[3][@type='java.lang.String']]"
		[Register ("addAttributionData", "(Ljava/util/Map;Lcom/revenuecat/purchases/Purchases$AttributionNetwork;Ljava/lang/String;)V", "")]
		public static unsafe void AddAttributionData (global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> data, global::Com.Revenuecat.Purchases.Purchases.AttributionNetwork network, string? networkUserId)
		{
			// Returns void (V); the Map parameter is passed as a raw java.util.Map, so the generic
			// types are not part of the signature.
			const string __id = "addAttributionData.(Ljava/util/Map;Lcom/revenuecat/purchases/Purchases$AttributionNetwork;Ljava/lang/String;)V";
			// Converts the managed dictionary into a local JNI handle for a java.util.Map,
			// released in the finally block.
			IntPtr native_data = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (data);
			// networkUserId is nullable and goes to Java as a string argument.
			IntPtr native_networkUserId = JNIEnv.NewString (networkUserId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_data);
				// A null network becomes a null Java reference, the same way context is handled in
				// Configure.
				__args [1] = new JniArgumentValue ((network == null) ? IntPtr.Zero : ((global::Java.Lang.Object) network).Handle);
				__args [2] = new JniArgumentValue (native_networkUserId);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Both locally created references are deleted even when the Java call throws.
				JNIEnv.DeleteLocalRef (native_data);
				JNIEnv.DeleteLocalRef (native_networkUserId);
				// Keeps the enum wrapper reachable until Java has finished with its handle.
				global::System.GC.KeepAlive (network);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='Purchases.AttributionNetwork']"
		[global::Android.Runtime.Register ("com/revenuecat/purchases/Purchases$AttributionNetwork", DoNotGenerateAcw=true)]
		public sealed class AttributionNetwork : global::Java.Lang.Enum {

			/// <summary>
			/// Managed view of the Java enum constant FACEBOOK; each read fetches the static field
			/// again and wraps the result.
			/// </summary>
			[Register ("FACEBOOK")]
			public static global::Com.Revenuecat.Purchases.Purchases.AttributionNetwork Facebook {
				get {
					// A field descriptor, not a method signature: the name, then the field's type,
					// with no parentheses.
					const string __id = "FACEBOOK.Lcom/revenuecat/purchases/Purchases$AttributionNetwork;";

					// Resolves through the nested class's own _members, not the outer one, because
					// the name binds to the closer declaration.
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Purchases.AttributionNetwork> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// Hides the outer _members inside this nested type and points lookups at the
			/// $AttributionNetwork Java class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/Purchases$AttributionNetwork", typeof (AttributionNetwork));

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Gives the Java.Lang.Enum base the nested table, so base calls resolve against
				// the enum's Java class.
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
			/// Wrapping constructor used when a Java enum handle such as the one from Facebook is
			/// turned into a managed object.
			/// </summary>
			internal AttributionNetwork (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
