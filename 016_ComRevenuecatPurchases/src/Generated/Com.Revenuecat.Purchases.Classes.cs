/*
 * Wraps Java error, entitlement and offering objects as managed peers. Each class keeps one static
 * JniPeerMembers table keyed by its JNI class name. Every getter looks up a Java method through
 * that table by a key made of the method name, a dot and the JNI signature, and calls it without
 * virtual dispatch on this instance's handle. It then converts the returned local reference into a
 * string, peer, list or dictionary that takes ownership of the reference. The public constructors
 * go the other way: they turn managed arguments into JNI references, create the Java object in two
 * steps around SetHandle, and delete the references they made.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='PurchasesError']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/PurchasesError", DoNotGenerateAcw=true)]
	public sealed partial class PurchasesError : global::Java.Lang.Object {

		/// <summary>
		/// Shared by every member of PurchasesError: it holds the Java class and resolves the
		/// method keys used by the getters and the constructor below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/PurchasesError", typeof (PurchasesError));

		/// <summary>
		/// Hides the base member of the same name, so class_ref on this type yields the JNI handle
		/// of the PurchasesError Java class rather than that of java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the base Java.Lang.Object machinery this class's member table, so inherited calls
		/// resolve against the PurchasesError Java class; the attributes keep it out of debugger
		/// views and code completion.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this binding's Java class handle to the base object machinery, paired with
		/// ThresholdType below for the managed side.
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

		/// <summary>
		/// Activation constructor: wraps a Java PurchasesError that already exists, with transfer
		/// telling the base how to treat javaReference.
		/// </summary>
		internal PurchasesError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Binds to the Java constructor whose signature takes a PurchasesErrorCode and a String
		/// and returns void, shown by the trailing V.
		/// </summary>
		[Register (".ctor", "(Lcom/revenuecat/purchases/PurchasesErrorCode;Ljava/lang/String;)V", "")]
		public unsafe PurchasesError (global::Com.Revenuecat.Purchases.PurchasesErrorCode code, string? underlyingErrorMessage) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when this peer is already bound to a Java instance, so a second Java
			// object is never created for it.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The Java string is a local reference owned by this constructor, so the finally block
			// deletes it whether or not creation succeeds.
			IntPtr native_underlyingErrorMessage = JNIEnv.NewString (underlyingErrorMessage);
			try {
				// One slot per parameter in the signature, two here; the buffer lives on the stack
				// only for the length of this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null code is passed as a Java null; otherwise the enum peer's own handle goes
				// in, and it is not deleted below because the code object still owns it.
				__args [0] = new JniArgumentValue ((code == null) ? IntPtr.Zero : ((global::Java.Lang.Object) code).Handle);
				__args [1] = new JniArgumentValue (native_underlyingErrorMessage);
				// Creation runs in three steps that must keep this order: StartCreateInstance
				// yields the new Java object, SetHandle binds this peer to it and takes its local
				// reference, and FinishCreateInstance completes construction with the same
				// arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/revenuecat/purchases/PurchasesErrorCode;Ljava/lang/String;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/revenuecat/purchases/PurchasesErrorCode;Ljava/lang/String;)V", this, __args);
			} finally {
				// Only the string made at the top is released; the handle taken from code stays
				// with its peer.
				JNIEnv.DeleteLocalRef (native_underlyingErrorMessage);
			}
		}

		/// <summary>
		/// Calls getCode and wraps the result as a PurchasesErrorCode peer that owns the returned
		/// local reference; the trailing ! only silences nullability analysis and tests nothing.
		/// </summary>
		public unsafe global::Com.Revenuecat.Purchases.PurchasesErrorCode Code {
			[Register ("getCode", "()Lcom/revenuecat/purchases/PurchasesErrorCode;", "")]
			get {
				const string __id = "getCode.()Lcom/revenuecat/purchases/PurchasesErrorCode;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		/// <summary>
		/// Each read makes a new JNI call to getMessage, and TransferLocalRef lets GetString
		/// release the Java string once it has been copied into a managed one.
		/// </summary>
		public unsafe string Message {
			[Register ("getMessage", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getMessage.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Same path as Message but typed nullable, in line with the nullable
		/// underlyingErrorMessage the constructor accepts.
		/// </summary>
		public unsafe string? UnderlyingErrorMessage {
			[Register ("getUnderlyingErrorMessage", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getUnderlyingErrorMessage.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='EntitlementInfos']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/EntitlementInfos", DoNotGenerateAcw=true)]
	public sealed partial class EntitlementInfos : global::Java.Lang.Object {

		/// <summary>
		/// Member table for the EntitlementInfos Java class, used by both map getters below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/EntitlementInfos", typeof (EntitlementInfos));

		internal static new IntPtr class_ref {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java EntitlementInfos object; transfer decides who owns javaReference.
		/// </summary>
		internal EntitlementInfos (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Each read calls getAll over JNI and hands the returned java.util.Map reference to a
		/// string-keyed dictionary of EntitlementInfo peers, which takes over that local reference.
		/// </summary>
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Com.Revenuecat.Purchases.EntitlementInfo> All {
			[Register ("getAll", "()Ljava/util/Map;", "")]
			get {
				const string __id = "getAll.()Ljava/util/Map;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Android.Runtime.JavaDictionary<string, global::Com.Revenuecat.Purchases.EntitlementInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		/// <summary>
		/// Same conversion as All but through getActive; each read is its own JNI call, so a caller
		/// using it in a loop can keep the result in a local.
		/// </summary>
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Com.Revenuecat.Purchases.EntitlementInfo> Active {
			[Register ("getActive", "()Ljava/util/Map;", "")]
			get {
				const string __id = "getActive.()Ljava/util/Map;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Android.Runtime.JavaDictionary<string, global::Com.Revenuecat.Purchases.EntitlementInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='Offering']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/Offering", DoNotGenerateAcw=true)]
	public sealed partial class Offering : global::Java.Lang.Object {

		/// <summary>
		/// Member table for the Offering Java class; the constructor and all three getters resolve
		/// through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/Offering", typeof (Offering));

		internal static new IntPtr class_ref {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal Offering (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Binds to the Java constructor taking two Strings and a java.util.List of packages.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/util/List;)V", "")]
		public unsafe Offering (string identifier, string serverDescription, global::System.Collections.Generic.IList<global::Com.Revenuecat.Purchases.Package> availablePackages) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// All three arguments become local references before the try, and the finally block
			// deletes each of them once the Java constructor has used them.
			IntPtr native_identifier = JNIEnv.NewString (identifier);
			IntPtr native_serverDescription = JNIEnv.NewString (serverDescription);
			// The managed package list is turned into a Java List local reference so that it can
			// be passed as the third JNI argument.
			IntPtr native_availablePackages = global::Android.Runtime.JavaList<global::Com.Revenuecat.Purchases.Package>.ToLocalJniHandle (availablePackages);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_identifier);
				__args [1] = new JniArgumentValue (native_serverDescription);
				__args [2] = new JniArgumentValue (native_availablePackages);
				// Same two-step creation as in PurchasesError, keyed by this constructor's
				// three-argument signature.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/util/List;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/util/List;)V", this, __args);
			} finally {
				// Deleting these only drops this call's local handles; the Java Offering built
				// from them is not affected.
				JNIEnv.DeleteLocalRef (native_identifier);
				JNIEnv.DeleteLocalRef (native_serverDescription);
				JNIEnv.DeleteLocalRef (native_availablePackages);
			}
		}

		public unsafe string Identifier {
			[Register ("getIdentifier", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getIdentifier.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe string ServerDescription {
			[Register ("getServerDescription", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getServerDescription.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Returns a managed list of Package peers over the Java List from getAvailablePackages,
		/// taking over its local reference.
		/// </summary>
		public unsafe global::System.Collections.Generic.IList<global::Com.Revenuecat.Purchases.Package> AvailablePackages {
			[Register ("getAvailablePackages", "()Ljava/util/List;", "")]
			get {
				const string __id = "getAvailablePackages.()Ljava/util/List;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Android.Runtime.JavaList<global::Com.Revenuecat.Purchases.Package>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='Offerings']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/Offerings", DoNotGenerateAcw=true)]
	public sealed partial class Offerings : global::Java.Lang.Object {

		/// <summary>
		/// Member table for the Offerings Java class, shared by its constructor and both getters.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/Offerings", typeof (Offerings));

		internal static new IntPtr class_ref {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal Offerings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Binds to the Java constructor taking an Offering and a java.util.Map; current may be
		/// null.
		/// </summary>
		[Register (".ctor", "(Lcom/revenuecat/purchases/Offering;Ljava/util/Map;)V", "")]
		public unsafe Offerings (global::Com.Revenuecat.Purchases.Offering? current, global::System.Collections.Generic.IDictionary<string, global::Com.Revenuecat.Purchases.Offering> all) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The dictionary is turned into a Java Map local reference before the try so the
			// finally block can delete it.
			IntPtr native_all = global::Android.Runtime.JavaDictionary<string, global::Com.Revenuecat.Purchases.Offering>.ToLocalJniHandle (all);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null current is sent as a Java null, and a non-null one passes its peer's
				// handle, which this constructor does not delete.
				__args [0] = new JniArgumentValue ((current == null) ? IntPtr.Zero : ((global::Java.Lang.Object) current).Handle);
				__args [1] = new JniArgumentValue (native_all);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/revenuecat/purchases/Offering;Ljava/util/Map;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/revenuecat/purchases/Offering;Ljava/util/Map;)V", this, __args);
			} finally {
				// Only the map reference made here is released; the current handle stays owned by
				// its Offering peer.
				JNIEnv.DeleteLocalRef (native_all);
			}
		}

		/// <summary>
		/// Declared nullable and returned without !, in line with the nullable current argument of
		/// the constructor.
		/// </summary>
		public unsafe global::Com.Revenuecat.Purchases.Offering? Current {
			[Register ("getCurrent", "()Lcom/revenuecat/purchases/Offering;", "")]
			get {
				const string __id = "getCurrent.()Lcom/revenuecat/purchases/Offering;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Offering> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Converts the Map from getAll into a string-keyed dictionary of Offering peers, each read
		/// being a new JNI call.
		/// </summary>
		public unsafe global::System.Collections.Generic.IDictionary<string, global::Com.Revenuecat.Purchases.Offering> All {
			[Register ("getAll", "()Ljava/util/Map;", "")]
			get {
				const string __id = "getAll.()Ljava/util/Map;";
				try {
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Android.Runtime.JavaDictionary<string, global::Com.Revenuecat.Purchases.Offering>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}
	}
}
