/*
 * Wraps the Java Price object so managed code can create, read, copy and parcel it through JNI. A
 * Price holds a formatted string, a long amountMicros and a currency code. Every member goes
 * through the shared _members table, which binds the JNI class name and looks up members by
 * "name.signature" keys. Strings are passed as JNI local references that are created before a call
 * and deleted in a finally block. Returned references are handed, with ownership, to the managed
 * value built from them. The nested Creator wraps Price$Creator, which rebuilds Price objects from
 * a Parcel and allocates typed arrays of them.
 */
using Android.OS;
using Android.Runtime;
using Com.Revenuecat.Purchases.Models;
using Java.Interop;
using Java.Lang;
using System;

namespace Com.Revenuecat.Purchases.Models {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']"
	[global::Android.Runtime.Register("com/revenuecat/purchases/models/Price", DoNotGenerateAcw=true)]
	public sealed unsafe class Price : global::Java.Lang.Object, global::Android.OS.IParcelable {

		/// <summary>
		/// Peer-member table shared by every member of this class; it ties the JNI class name to
		/// the managed type and resolves the field and method IDs named by the __id strings below.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/revenuecat/purchases/models/Price", typeof (Price));

		/// <summary>
		/// Raw JNI handle of the Java class, read from _members; new hides the base member of the
		/// same name.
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
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// managed type this binding stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/constructor[@name='Price' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;JLjava/lang/String;)V", "")]
		public unsafe Price (string? formatted, long amountMicros, string? currencyCode)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the base constructor already attached a Java peer, so
			// creating a second Java object here is skipped.
			if (Handle != IntPtr.Zero)
				return;

			// Both strings become JNI local references that must stay valid until the Java
			// constructor has run, which is why they are freed only in the finally block.
			var native_formatted = JNIEnv.NewString (formatted);
			var native_currencyCode = JNIEnv.NewString (currencyCode);
			try {
				// The signature (Ljava/lang/String;JLjava/lang/String;)V reads as String, long
				// (J), String, returning void, so the three slots are filled in exactly that
				// order.
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_formatted);
				__args [1] = new JniArgumentValue (amountMicros);
				__args [2] = new JniArgumentValue (native_currencyCode);
				// StartCreateInstance yields a reference to the new Java object. SetHandle must
				// adopt it before FinishCreateInstance completes creation on that same peer.
				// TransferLocalRef lets this wrapper take over the local reference.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;JLjava/lang/String;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;JLjava/lang/String;)V", this, __args);
			} finally {
				// Runs even when the JNI call throws, so neither string local reference outlives
				// this constructor.
				JNIEnv.DeleteLocalRef (native_formatted);
				JNIEnv.DeleteLocalRef (native_currencyCode);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/method[@name='getAmountMicros' and count(parameter)=0]"
		public long AmountMicros {
			// Calls getAmountMicros non-virtually; the ()J signature means no arguments and a long
			// result, returned without any conversion.
			[Register ("getAmountMicros", "()J", "")]
			get {
				const string __id = "getAmountMicros.()J";
				return _members.InstanceMethods.InvokeNonvirtualInt64Method (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/method[@name='getCurrencyCode' and count(parameter)=0]"
		public string? CurrencyCode {
			[Register ("getCurrencyCode", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getCurrencyCode.()Ljava/lang/String;";
				// The java.lang.String result arrives as a local reference; GetString with
				// TransferLocalRef turns it into a managed string and takes over that reference.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/method[@name='getFormatted' and count(parameter)=0]"
		public string? Formatted {
			[Register ("getFormatted", "()Ljava/lang/String;", "")]
			get {
				// Same path as CurrencyCode, reading getFormatted instead.
				const string __id = "getFormatted.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Ljava/lang/String;", "")]
		public string? Component1 ()
		{
			// Calls component1, which takes no arguments, and converts its String result the same
			// way as the string getters.
			const string __id = "component1.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()J", "")]
		public long Component2 ()
		{
			// component2 has signature ()J and yields a raw long, so no handle or conversion is
			// involved.
			const string __id = "component2.()J";
			return _members.InstanceMethods.InvokeNonvirtualInt64Method (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/method[@name='component3' and count(parameter)=0]"
		[Register ("component3", "()Ljava/lang/String;", "")]
		public string? Component3 ()
		{
			// Calls component3 and converts its String result like Component1 does.
			const string __id = "component3.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/method[@name='copy' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long'] and parameter[3][@type='java.lang.String']]"
		[Register ("copy", "(Ljava/lang/String;JLjava/lang/String;)Lcom/revenuecat/purchases/models/Price;", "")]
		public unsafe global::Com.Revenuecat.Purchases.Models.Price? Copy (string? formatted, long amountMicros, string? currencyCode)
		{
			// copy takes the same three values in the same order as the constructor, but returns a
			// separate Java Price rather than initialising this wrapper.
			const string __id = "copy.(Ljava/lang/String;JLjava/lang/String;)Lcom/revenuecat/purchases/models/Price;";
			var native_formatted = JNIEnv.NewString (formatted);
			var native_currencyCode = JNIEnv.NewString (currencyCode);
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_formatted);
				__args [1] = new JniArgumentValue (amountMicros);
				__args [2] = new JniArgumentValue (native_currencyCode);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// GetObject wraps the returned reference as a managed Price and takes ownership of
				// the local reference; the long argument needed no freeing, only the two strings
				// do.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Price> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_formatted);
				JNIEnv.DeleteLocalRef (native_currencyCode);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "")]
		public unsafe int DescribeContents ()
		{
			const string __id = "describeContents.()I";
			// Unlike the getters, this uses InvokeAbstractInt32Method, so the Parcelable method is
			// dispatched virtually on the Java object.
			return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int' and @managed-return='value.value']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "")]
		public unsafe void WriteToParcel (global::Android.OS.Parcel? @out, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			try {
				var __args = stackalloc JniArgumentValue [2];
				// A null Parcel is sent as a zero handle, which reaches Java as null.
				__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) @out) is null ? IntPtr.Zero : ((global::Java.Lang.Object) @out).Handle);
				__args [1] = new JniArgumentValue ((int) flags);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the managed Parcel wrapper reachable until the call returns, so its handle
				// cannot be finalized while Java is still writing to it.
				GC.KeepAlive (@out);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/class[@name='Price.Creator']"
		[global::Android.Runtime.Register ("com/revenuecat/purchases/models/Price$Creator", DoNotGenerateAcw=true)]
		public sealed class Creator : global::Java.Lang.Object {

			/// <summary>
			/// Separate peer-member table for the nested Java class Price$Creator, where $ marks
			/// nesting in JNI class names.
			/// </summary>
			static readonly JniPeerMembers _members =  new XAPeerMembers ("com/revenuecat/purchases/models/Price$Creator", typeof (global::Com.Revenuecat.Purchases.Models.Price.Creator));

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
			/// Wraps an already existing Java Creator reference; transfer states who owns that
			/// reference.
			/// </summary>
			internal Creator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/class[@name='Price.Creator']/constructor[@name='Price.Creator' and count(parameter)=0]"
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Creator ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same guard as the Price constructor: an attached peer means no new Java object
				// is created.
				if (Handle != IntPtr.Zero)
					return;

				// The ()V signature takes no arguments, so null is passed as the argument pointer
				// in both creation steps.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/class[@name='Price.Creator']/method[@name='createFromParcel' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
			[Register ("createFromParcel", "(Landroid/os/Parcel;)Lcom/revenuecat/purchases/models/Price;", "")]
			public unsafe global::Com.Revenuecat.Purchases.Models.Price? CreateFromParcel (global::Android.OS.Parcel? parcel)
			{
				const string __id = "createFromParcel.(Landroid/os/Parcel;)Lcom/revenuecat/purchases/models/Price;";
				try {
					var __args = stackalloc JniArgumentValue [1];
					// The Parcel handle is the only argument; null becomes a zero handle, and the
					// wrapper is kept alive in the finally block for the duration of the call.
					__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) parcel) is null ? IntPtr.Zero : ((global::Java.Lang.Object) parcel).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// Wraps the Java Price returned by createFromParcel, taking over its local
					// reference.
					return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.Price> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (parcel);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='Price']/class[@name='Price.Creator']/method[@name='newArray' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("newArray", "(I)[Lcom/revenuecat/purchases/models/Price;", "")]
			public unsafe global::Com.Revenuecat.Purchases.Models.Price?[] NewArray (int size)
			{
				const string __id = "newArray.(I)[Lcom/revenuecat/purchases/models/Price;";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (size);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return (global::Com.Revenuecat.Purchases.Models.Price?[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Revenuecat.Purchases.Models.Price));
			}
		}
	}
}
