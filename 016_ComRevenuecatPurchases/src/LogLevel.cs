/*
 * Wraps a Java enum of log levels, exposing its Error, Info, Verbose and Warn constants as static
 * properties along with the static valueOf and values lookups and a nested Kotlin companion class.
 * Each property and method resolves its Java member through the _members peer table with a
 * name-plus-descriptor string, then wraps the returned local reference with TransferLocalRef so
 * the wrapper owns it. The companion keeps a separate table keyed on LogLevel$Companion and offers
 * only constructors.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='LogLevel']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/LogLevel", DoNotGenerateAcw=true)]
	public sealed partial class LogLevel : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='LogLevel']/field[@name='ERROR']"
		[global::Android.Runtime.Register ("ERROR")]
		public static global::Com.Revenuecat.Purchases.LogLevel Error {
			// Each read fetches the static field anew through JNI and wraps it. The key joins the
			// field name to the enum's type descriptor and must match the Java declaration
			// exactly, or the lookup fails on first use.
			get {
				const string __id = "ERROR.Lcom/revenuecat/purchases/LogLevel;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.LogLevel> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='LogLevel']/field[@name='INFO']"
		[global::Android.Runtime.Register ("INFO")]
		public static global::Com.Revenuecat.Purchases.LogLevel Info {
			get {
				const string __id = "INFO.Lcom/revenuecat/purchases/LogLevel;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.LogLevel> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='LogLevel']/field[@name='VERBOSE']"
		[global::Android.Runtime.Register ("VERBOSE")]
		public static global::Com.Revenuecat.Purchases.LogLevel Verbose {
			get {
				const string __id = "VERBOSE.Lcom/revenuecat/purchases/LogLevel;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.LogLevel> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='LogLevel']/field[@name='WARN']"
		[global::Android.Runtime.Register ("WARN")]
		public static global::Com.Revenuecat.Purchases.LogLevel Warn {
			get {
				const string __id = "WARN.Lcom/revenuecat/purchases/LogLevel;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.LogLevel> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Raw jclass handle for this enum, owned by the peer table's type object, so callers must
		/// not delete it.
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

		/// <summary>
		/// Reports the Java class the binding wraps; paired with ThresholdType, it lets the runtime
		/// decide whether a Java call can go through virtual dispatch or must be made
		/// non-virtually.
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
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='LogLevel']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/revenuecat/purchases/LogLevel;", "")]
		public static unsafe global::Com.Revenuecat.Purchases.LogLevel ValueOf (string value)
		{
			// Creates a Java string local reference for the lookup; the finally block deletes it
			// even when valueOf throws.
			IntPtr native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				// Matching is by exact constant name: ValueOf("WARN") yields the same constant as
				// Warn, while "Warn" or "WARNING" makes Java throw IllegalArgumentException, which
				// reaches the caller as a managed exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/revenuecat/purchases/LogLevel;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.LogLevel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='LogLevel']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lcom/revenuecat/purchases/LogLevel;", "")]
		public static unsafe global::Com.Revenuecat.Purchases.LogLevel[] Values ()
		{
			// No arguments, so null is passed; Java returns the constants in declaration order in
			// a fresh array.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/revenuecat/purchases/LogLevel;", null);
			// GetArray turns the Java array into a managed LogLevel array, and TransferLocalRef
			// lets it release the array's local reference.
			return (global::Com.Revenuecat.Purchases.LogLevel[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Revenuecat.Purchases.LogLevel));
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='LogLevel.Companion']"
		[global::Android.Runtime.Register ("com/revenuecat/purchases/LogLevel$Companion", DoNotGenerateAcw=true)]
		public sealed class Companion : global::Java.Lang.Object {
			/// <summary>
			/// Separate table because the companion is its own Java class; the $ in the name is how
			/// the JVM names a nested class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/LogLevel$Companion", typeof (Companion));

			/// <summary>
			/// The new modifier hides the inherited class_ref so Companion answers with its own
			/// jclass.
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
			/// Wraps an existing Java companion object; the ownership flag decides whether this
			/// wrapper takes over the passed reference.
			/// </summary>
			internal Companion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='LogLevel.Companion']/constructor[@name='LogLevel.Companion' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.internal.DefaultConstructorMarker']]"
			[global::Android.Runtime.Register (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
			public unsafe Companion (global::Kotlin.Jvm.Internal.DefaultConstructorMarker? _constructor_marker) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Stops if a Java peer is already attached, since making a second Java object
				// would leave one of them unbound.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null marker goes to Java as a null reference, which is what
					// Kotlin-generated callers pass for this parameter.
					__args [0] = new JniArgumentValue (_constructor_marker == null ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
					// Allocate the Java object, bind it to this wrapper, then run the Java
					// constructor. Binding first means the managed peer exists while the
					// constructor runs.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
				} finally {
					// Holds the marker wrapper alive until the JNI calls using its raw handle are
					// done.
					GC.KeepAlive (_constructor_marker);
				}
			}

		}
	}
}
