/*
 * Exposes the constants of a Java enum to managed code, along with its static valueOf and values
 * lookups and a nested Kotlin companion class whose default() returns one policy. Every member of
 * the outer class reaches Java through the _members peer table, which resolves fields and methods
 * at run time by name-plus-descriptor strings. Those strings must therefore match the Java class
 * exactly. Each field read or call yields a local JNI reference that is handed to a managed
 * wrapper with TransferLocalRef, so the wrapper owns it and callers never delete it. The companion
 * is a separate Java class with its own table, keyed on the nested-class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CacheFetchPolicy']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/CacheFetchPolicy", DoNotGenerateAcw=true)]
	public sealed partial class CacheFetchPolicy : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CacheFetchPolicy']/field[@name='CACHED_OR_FETCHED']"
		[global::Android.Runtime.Register ("CACHED_OR_FETCHED")]
		public static global::Com.Revenuecat.Purchases.CacheFetchPolicy CachedOrFetched {
			// Nothing is cached here: each get performs a fresh JNI static-field read and wraps
			// the result, so reading it in a tight loop crosses JNI every time.
			get {
				// The key is the Java field name, a dot, then the field's JNI type descriptor;
				// both halves must match the Java declaration, and a mismatch surfaces only when
				// this getter first runs.
				const string __id = "CACHED_OR_FETCHED.Lcom/revenuecat/purchases/CacheFetchPolicy;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef makes the wrapper responsible for the local reference that the
				// field read returned, so no explicit DeleteLocalRef follows.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.CacheFetchPolicy> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CacheFetchPolicy']/field[@name='CACHE_ONLY']"
		[global::Android.Runtime.Register ("CACHE_ONLY")]
		public static global::Com.Revenuecat.Purchases.CacheFetchPolicy CacheOnly {
			get {
				// Same lookup pattern as CachedOrFetched; only the field name in the key differs,
				// and the descriptor after the dot is identical because every constant has the
				// enum's own type.
				const string __id = "CACHE_ONLY.Lcom/revenuecat/purchases/CacheFetchPolicy;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.CacheFetchPolicy> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CacheFetchPolicy']/field[@name='NOT_STALE_CACHED_OR_CURRENT']"
		[global::Android.Runtime.Register ("NOT_STALE_CACHED_OR_CURRENT")]
		public static global::Com.Revenuecat.Purchases.CacheFetchPolicy NotStaleCachedOrCurrent {
			get {
				const string __id = "NOT_STALE_CACHED_OR_CURRENT.Lcom/revenuecat/purchases/CacheFetchPolicy;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.CacheFetchPolicy> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Raw jclass handle for this enum, for binding code that needs the class itself; the
		/// handle belongs to the peer table's type object, so callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the same table that the static members use, so lookups made through the base
		/// class resolve against this Java enum rather than java.lang.Enum.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type this binding
		/// wraps; the runtime compares them with an object's actual type to choose between virtual
		/// and non-virtual Java dispatch.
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
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CacheFetchPolicy']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/revenuecat/purchases/CacheFetchPolicy;", "")]
		public static unsafe global::Com.Revenuecat.Purchases.CacheFetchPolicy ValueOf (string value)
		{
			// Creates a Java string local reference for the lookup; the finally block deletes it
			// whether valueOf returns or throws.
			IntPtr native_value = JNIEnv.NewString (value);
			try {
				// One argument slot on the stack, released when the method returns, which outlives
				// the JNI call that reads it.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				// Java's valueOf matches the exact constant name: ValueOf("CACHE_ONLY") yields the
				// same constant as CacheOnly, while "cache_only" or "CacheOnly" makes Java throw
				// IllegalArgumentException, which reaches the caller as a managed exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/revenuecat/purchases/CacheFetchPolicy;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.CacheFetchPolicy> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CacheFetchPolicy']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lcom/revenuecat/purchases/CacheFetchPolicy;", "")]
		public static unsafe global::Com.Revenuecat.Purchases.CacheFetchPolicy[] Values ()
		{
			// values() takes no parameters, so null is passed for the argument array; Java returns
			// the constants in declaration order in a fresh array.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/revenuecat/purchases/CacheFetchPolicy;", null);
			// GetArray turns the Java array into a managed array of enum wrappers, and
			// TransferLocalRef lets it release the array's local reference.
			return (global::Com.Revenuecat.Purchases.CacheFetchPolicy[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Revenuecat.Purchases.CacheFetchPolicy));
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CacheFetchPolicy.Companion']"
		[global::Android.Runtime.Register ("com/revenuecat/purchases/CacheFetchPolicy$Companion", DoNotGenerateAcw=true)]
		public sealed class Companion : global::Java.Lang.Object {
			/// <summary>
			/// The companion's own peer table, keyed by the JVM name of the nested class (outer
			/// name, $, inner name); its members live on a different Java class than the enum, so
			/// they cannot share the outer table.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/CacheFetchPolicy$Companion", typeof (Companion));

			/// <summary>
			/// The new modifier hides the inherited class_ref, so code asking Companion for its
			/// class gets the companion's jclass.
			/// </summary>
			internal static new IntPtr class_ref {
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
			/// Used when an existing Java companion object must be wrapped; the ownership flag says
			/// whether this wrapper takes over the passed reference or leaves it with the caller.
			/// </summary>
			internal Companion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CacheFetchPolicy.Companion']/constructor[@name='CacheFetchPolicy.Companion' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.internal.DefaultConstructorMarker']]"
			[global::Android.Runtime.Register (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			public unsafe Companion (global::Kotlin.Jvm.Internal.DefaultConstructorMarker? _constructor_marker) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means a Java peer is already attached to this wrapper, and
				// creating another Java object would leave one of the two unbound, so construction
				// stops here.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null marker travels as a JNI null reference; Kotlin-generated code passes
					// null for this parameter, which serves only to tell the synthetic constructor
					// apart.
					__args [0] = new JniArgumentValue (_constructor_marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
					// Creation runs in a fixed order: allocate the Java object for the runtime
					// type, bind it to this wrapper with SetHandle, then run the Java constructor,
					// so the managed peer already exists while the constructor executes.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// Keeps the marker wrapper reachable until the JNI calls that used its raw
					// handle have finished.
					GC.KeepAlive (_constructor_marker);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='CacheFetchPolicy.Companion']/method[@name='default' and count(parameter)=0]"
			[global::Android.Runtime.Register ("default", "()Lcom/revenuecat/purchases/CacheFetchPolicy;", "")]
			public unsafe global::Com.Revenuecat.Purchases.CacheFetchPolicy Default ()
			{
				// Called non-virtually on this instance with no arguments, which suits a sealed
				// type that no subclass can override; the policy returned is chosen by the Java
				// code.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("default.()Lcom/revenuecat/purchases/CacheFetchPolicy;", this, null);
				// The returned local reference is handed to the wrapper, as with the static
				// fields.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.CacheFetchPolicy> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

		}
	}
}
