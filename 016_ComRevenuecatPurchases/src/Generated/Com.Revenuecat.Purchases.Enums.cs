/*
 * Exposes Java enum constants from the purchases library as static properties of managed
 * Java.Lang.Enum peers. Each property reads one static field of its Java class through that
 * class's JniPeerMembers table. The key is the field name, a dot and the field's JNI type. The
 * returned local reference is wrapped in a peer that takes ownership of it. Nothing is stored in
 * managed fields, so every property read is a new JNI field access. The PurchasesErrorCode values
 * are the ones PurchasesError accepts in its constructor and returns from Code.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='Store']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/Store", DoNotGenerateAcw=true)]
	public sealed class Store : global::Java.Lang.Enum {

		/// <summary>
		/// Register ties this property to the Java static field PLAY_STORE; that string and the
		/// name part of __id must both match the Java field exactly, or the lookup fails when the
		/// property is read.
		/// </summary>
		[Register ("PLAY_STORE")]
		public static global::Com.Revenuecat.Purchases.Store PlayStore {
			get {
				// The key is field name, dot, JNI type: here PLAY_STORE and
				// Lcom/revenuecat/purchases/Store;, where L and ; bracket a class name written
				// with slashes.
				const string __id = "PLAY_STORE.Lcom/revenuecat/purchases/Store;";

				// Reads the static field through this class's member table; the result is a local
				// JNI reference that must be handed on or deleted.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef gives that local reference to the returned peer, so nothing
				// here deletes it; the ! only silences nullability analysis.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Store> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Same pattern as PlayStore; only the field name in Register and __id changes, while the
		/// type descriptor stays that of Store.
		/// </summary>
		[Register ("APP_STORE")]
		public static global::Com.Revenuecat.Purchases.Store AppStore {
			get {
				const string __id = "APP_STORE.Lcom/revenuecat/purchases/Store;";

				// Each read repeats the JNI field access because no value is kept in a managed
				// field; a caller comparing against a constant in a loop can hold it in a local.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Store> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// A new constant is added by copying one of these properties and changing the field name
		/// in both Register and __id, keeping the class descriptor.
		/// </summary>
		[Register ("AMAZON")]
		public static global::Com.Revenuecat.Purchases.Store Amazon {
			get {
				const string __id = "AMAZON.Lcom/revenuecat/purchases/Store;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Store> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads the Java field PROMOTIONAL, the last of the four Store constants bound in this
		/// class.
		/// </summary>
		[Register ("PROMOTIONAL")]
		public static global::Com.Revenuecat.Purchases.Store Promotional {
			get {
				const string __id = "PROMOTIONAL.Lcom/revenuecat/purchases/Store;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Store> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Declared after the properties that use it, yet set before any of them runs, because
		/// reading a static field of the type starts its static initialization first.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/Store", typeof (Store));

		/// <summary>
		/// Hides the base member of the same name and returns the JNI handle of the Store Java
		/// class held by _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Lets the base Java.Lang.Object machinery route its calls through this type's member
		/// table instead of the base class's one.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Store Java class to the base object machinery; this override and the two
		/// beside it are hidden from debugger views and code completion.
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
		/// The only constructor, and internal: Store peers are made only around Java values, such
		/// as the references the static properties read.
		/// </summary>
		internal Store (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='ProductType']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/ProductType", DoNotGenerateAcw=true)]
	public sealed class ProductType : global::Java.Lang.Enum {

		/// <summary>
		/// Field INAPP of ProductType; the __id type descriptor now becomes
		/// Lcom/revenuecat/purchases/ProductType;, matching the class that declares this property.
		/// </summary>
		[Register ("INAPP")]
		public static global::Com.Revenuecat.Purchases.ProductType Inapp {
			get {
				const string __id = "INAPP.Lcom/revenuecat/purchases/ProductType;";

				// Uses ProductType's own _members, not Store's, so the field lookup targets the
				// ProductType Java class.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// The generic argument has to match the declaring class so that the peer fits the
				// property's return type.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.ProductType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[Register ("SUBS")]
		public static global::Com.Revenuecat.Purchases.ProductType Subs {
			get {
				const string __id = "SUBS.Lcom/revenuecat/purchases/ProductType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.ProductType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// ProductType, OwnershipType and PackageType each declare an UNKNOWN field; the keys
		/// differ in their type descriptor and each class has its own member table, so the three
		/// never resolve to one another.
		/// </summary>
		[Register ("UNKNOWN")]
		public static global::Com.Revenuecat.Purchases.ProductType Unknown {
			get {
				const string __id = "UNKNOWN.Lcom/revenuecat/purchases/ProductType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.ProductType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Names com/revenuecat/purchases/ProductType, the same class that appears in every __id of
		/// this type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/ProductType", typeof (ProductType));

		/// <summary>
		/// Returns the JNI handle of the ProductType Java class, hiding the base class_ref.
		/// </summary>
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
		/// Internal and the sole constructor: callers cannot create new ProductType values, only
		/// receive those read from Java.
		/// </summary>
		internal ProductType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='PeriodType']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/PeriodType", DoNotGenerateAcw=true)]
	public sealed class PeriodType : global::Java.Lang.Enum {

		/// <summary>
		/// NORMAL, INTRO and TRIAL are the three constants bound for PeriodType, each read on
		/// demand from the Java class.
		/// </summary>
		[Register ("NORMAL")]
		public static global::Com.Revenuecat.Purchases.PeriodType Normal {
			get {
				const string __id = "NORMAL.Lcom/revenuecat/purchases/PeriodType;";

				// Same field read as in the other enums, here against the PeriodType member table
				// declared further down.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PeriodType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[Register ("INTRO")]
		public static global::Com.Revenuecat.Purchases.PeriodType Intro {
			get {
				const string __id = "INTRO.Lcom/revenuecat/purchases/PeriodType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PeriodType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// TRIAL is read under the key TRIAL.Lcom/revenuecat/purchases/PeriodType;, built the same
		/// way as the two keys above.
		/// </summary>
		[Register ("TRIAL")]
		public static global::Com.Revenuecat.Purchases.PeriodType Trial {
			get {
				const string __id = "TRIAL.Lcom/revenuecat/purchases/PeriodType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PeriodType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Member table for the PeriodType Java class; it is set up before any of the three
		/// properties above can read through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/PeriodType", typeof (PeriodType));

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
		/// Wraps an existing Java PeriodType value; transfer decides whether the peer takes over
		/// javaReference.
		/// </summary>
		internal PeriodType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='OwnershipType']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/OwnershipType", DoNotGenerateAcw=true)]
	public sealed class OwnershipType : global::Java.Lang.Enum {

		/// <summary>
		/// The first of three OwnershipType constants; its key pairs PURCHASED with the descriptor
		/// of this class.
		/// </summary>
		[Register ("PURCHASED")]
		public static global::Com.Revenuecat.Purchases.OwnershipType Purchased {
			get {
				const string __id = "PURCHASED.Lcom/revenuecat/purchases/OwnershipType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.OwnershipType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// The Java field keeps its underscore while the managed name is FamilyShared; only the
		/// Register string and __id must follow the Java spelling.
		/// </summary>
		[Register ("FAMILY_SHARED")]
		public static global::Com.Revenuecat.Purchases.OwnershipType FamilyShared {
			get {
				const string __id = "FAMILY_SHARED.Lcom/revenuecat/purchases/OwnershipType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.OwnershipType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Shares the field name UNKNOWN with two other enums, but this key carries the
		/// OwnershipType descriptor.
		/// </summary>
		[Register ("UNKNOWN")]
		public static global::Com.Revenuecat.Purchases.OwnershipType Unknown {
			get {
				const string __id = "UNKNOWN.Lcom/revenuecat/purchases/OwnershipType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.OwnershipType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Member table for the OwnershipType Java class, read by all three properties above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/OwnershipType", typeof (OwnershipType));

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
		/// Internal constructor used to wrap OwnershipType values that come from Java.
		/// </summary>
		internal OwnershipType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='VerificationResult']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/VerificationResult", DoNotGenerateAcw=true)]
	public sealed class VerificationResult : global::Java.Lang.Enum {

		/// <summary>
		/// Reads NOT_REQUESTED, one of three VerificationResult constants; the managed name
		/// NotRequested maps back to it through Register.
		/// </summary>
		[Register ("NOT_REQUESTED")]
		public static global::Com.Revenuecat.Purchases.VerificationResult NotRequested {
			get {
				const string __id = "NOT_REQUESTED.Lcom/revenuecat/purchases/VerificationResult;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				// The returned peer owns the local reference from the field read, as in every
				// property of this file.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.VerificationResult> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads VERIFIED under its own key; renaming the property leaves the lookup unchanged as
		/// long as Register and __id stay as they are.
		/// </summary>
		[Register ("VERIFIED")]
		public static global::Com.Revenuecat.Purchases.VerificationResult Verified {
			get {
				const string __id = "VERIFIED.Lcom/revenuecat/purchases/VerificationResult;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.VerificationResult> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads FAILED, the last VerificationResult constant bound here.
		/// </summary>
		[Register ("FAILED")]
		public static global::Com.Revenuecat.Purchases.VerificationResult Failed {
			get {
				const string __id = "FAILED.Lcom/revenuecat/purchases/VerificationResult;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.VerificationResult> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Member table for the VerificationResult Java class; every key in this class carries its
		/// descriptor.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/VerificationResult", typeof (VerificationResult));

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
		/// Internal constructor: VerificationResult values only come from the Java side.
		/// </summary>
		internal VerificationResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='PackageType']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/PackageType", DoNotGenerateAcw=true)]
	public sealed class PackageType : global::Java.Lang.Enum {

		/// <summary>
		/// The first of six PackageType constants: ANNUAL, MONTHLY, WEEKLY, LIFETIME, CUSTOM and
		/// UNKNOWN, each read from its own static field.
		/// </summary>
		[Register ("ANNUAL")]
		public static global::Com.Revenuecat.Purchases.PackageType Annual {
			get {
				const string __id = "ANNUAL.Lcom/revenuecat/purchases/PackageType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PackageType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Same read as Annual but for the field MONTHLY; the descriptor part of the key does not
		/// change within a class.
		/// </summary>
		[Register ("MONTHLY")]
		public static global::Com.Revenuecat.Purchases.PackageType Monthly {
			get {
				const string __id = "MONTHLY.Lcom/revenuecat/purchases/PackageType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PackageType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads WEEKLY through the PackageType member table under the key
		/// WEEKLY.Lcom/revenuecat/purchases/PackageType;.
		/// </summary>
		[Register ("WEEKLY")]
		public static global::Com.Revenuecat.Purchases.PackageType Weekly {
			get {
				const string __id = "WEEKLY.Lcom/revenuecat/purchases/PackageType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PackageType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads LIFETIME; like the others, it makes a JNI field access on every read.
		/// </summary>
		[Register ("LIFETIME")]
		public static global::Com.Revenuecat.Purchases.PackageType Lifetime {
			get {
				const string __id = "LIFETIME.Lcom/revenuecat/purchases/PackageType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PackageType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads CUSTOM under its own key through the same member table.
		/// </summary>
		[Register ("CUSTOM")]
		public static global::Com.Revenuecat.Purchases.PackageType Custom {
			get {
				const string __id = "CUSTOM.Lcom/revenuecat/purchases/PackageType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PackageType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads the UNKNOWN field of PackageType, a separate Java field from the UNKNOWN constants
		/// of ProductType and OwnershipType.
		/// </summary>
		[Register ("UNKNOWN")]
		public static global::Com.Revenuecat.Purchases.PackageType Unknown {
			get {
				const string __id = "UNKNOWN.Lcom/revenuecat/purchases/PackageType;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PackageType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Member table for the PackageType Java class, shared by its six properties.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/PackageType", typeof (PackageType));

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
		/// Internal constructor used to wrap PackageType values read from Java.
		/// </summary>
		internal PackageType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases']/class[@name='PurchasesErrorCode']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/PurchasesErrorCode", DoNotGenerateAcw=true)]
	public sealed class PurchasesErrorCode : global::Java.Lang.Enum {

		/// <summary>
		/// Each property here reads one static field of the PurchasesErrorCode Java class, and the
		/// peers it returns are the values PurchasesError's constructor takes and its Code getter
		/// yields.
		/// </summary>
		[Register ("UNKNOWN_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode UnknownError {
			get {
				const string __id = "UNKNOWN_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Key PURCHASE_CANCELLED_ERROR with the PurchasesErrorCode descriptor, resolved through
		/// this class's member table.
		/// </summary>
		[Register ("PURCHASE_CANCELLED_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode PurchaseCancelledError {
			get {
				const string __id = "PURCHASE_CANCELLED_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads STORE_PROBLEM_ERROR; the managed name drops the underscores, the key does not.
		/// </summary>
		[Register ("STORE_PROBLEM_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode StoreProblemError {
			get {
				const string __id = "STORE_PROBLEM_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads the field PURCHASE_NOT_ALLOWED_ERROR; as with every property here, a mismatch
		/// between the key and the Java field name only shows up when the property is read.
		/// </summary>
		[Register ("PURCHASE_NOT_ALLOWED_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode PurchaseNotAllowedError {
			get {
				const string __id = "PURCHASE_NOT_ALLOWED_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads PURCHASE_INVALID_ERROR under its own key.
		/// </summary>
		[Register ("PURCHASE_INVALID_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode PurchaseInvalidError {
			get {
				const string __id = "PURCHASE_INVALID_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// For this long name the key is PRODUCT_NOT_AVAILABLE_FOR_PURCHASE_ERROR, a dot and
		/// Lcom/revenuecat/purchases/PurchasesErrorCode;, the descriptor every property of this
		/// class uses.
		/// </summary>
		[Register ("PRODUCT_NOT_AVAILABLE_FOR_PURCHASE_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode ProductNotAvailableForPurchaseError {
			get {
				const string __id = "PRODUCT_NOT_AVAILABLE_FOR_PURCHASE_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads PRODUCT_ALREADY_PURCHASED_ERROR; the peer takes over the local reference from the
		/// field read.
		/// </summary>
		[Register ("PRODUCT_ALREADY_PURCHASED_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode ProductAlreadyPurchasedError {
			get {
				const string __id = "PRODUCT_ALREADY_PURCHASED_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// RECEIPT_ALREADY_IN_USE_ERROR and RECEIPT_IN_USE_BY_OTHER_SUBSCRIBER_ERROR further down
		/// are separate Java fields read under separate keys.
		/// </summary>
		[Register ("RECEIPT_ALREADY_IN_USE_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode ReceiptAlreadyInUseError {
			get {
				const string __id = "RECEIPT_ALREADY_IN_USE_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads INVALID_RECEIPT_ERROR; the ! after GetObject does not check for null.
		/// </summary>
		[Register ("INVALID_RECEIPT_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode InvalidReceiptError {
			get {
				const string __id = "INVALID_RECEIPT_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads MISSING_RECEIPT_FILE_ERROR, again a new JNI field access on each read.
		/// </summary>
		[Register ("MISSING_RECEIPT_FILE_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode MissingReceiptFileError {
			get {
				const string __id = "MISSING_RECEIPT_FILE_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads NETWORK_ERROR from the PurchasesErrorCode Java class.
		/// </summary>
		[Register ("NETWORK_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode NetworkError {
			get {
				const string __id = "NETWORK_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads INVALID_CREDENTIALS_ERROR under its own key.
		/// </summary>
		[Register ("INVALID_CREDENTIALS_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode InvalidCredentialsError {
			get {
				const string __id = "INVALID_CREDENTIALS_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads UNEXPECTED_BACKEND_RESPONSE_ERROR; the managed name mirrors the Java field in
		/// Pascal case.
		/// </summary>
		[Register ("UNEXPECTED_BACKEND_RESPONSE_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode UnexpectedBackendResponseError {
			get {
				const string __id = "UNEXPECTED_BACKEND_RESPONSE_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// A separate field from RECEIPT_ALREADY_IN_USE_ERROR above, with its own key.
		/// </summary>
		[Register ("RECEIPT_IN_USE_BY_OTHER_SUBSCRIBER_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode ReceiptInUseByOtherSubscriberError {
			get {
				const string __id = "RECEIPT_IN_USE_BY_OTHER_SUBSCRIBER_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads INVALID_APP_USER_ID_ERROR; the key keeps the Java spelling, so the managed name
		/// InvalidAppUserIdError has no effect on the lookup.
		/// </summary>
		[Register ("INVALID_APP_USER_ID_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode InvalidAppUserIdError {
			get {
				const string __id = "INVALID_APP_USER_ID_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads OPERATION_ALREADY_IN_PROGRESS_ERROR under its own key.
		/// </summary>
		[Register ("OPERATION_ALREADY_IN_PROGRESS_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode OperationAlreadyInProgressError {
			get {
				const string __id = "OPERATION_ALREADY_IN_PROGRESS_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// UNKNOWN_BACKEND_ERROR is a separate field from UNKNOWN_ERROR at the top of this class;
		/// each has its own key.
		/// </summary>
		[Register ("UNKNOWN_BACKEND_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode UnknownBackendError {
			get {
				const string __id = "UNKNOWN_BACKEND_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads INVALID_APPLE_SUBSCRIPTION_KEY_ERROR through the same member table as the other
		/// error codes.
		/// </summary>
		[Register ("INVALID_APPLE_SUBSCRIPTION_KEY_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode InvalidAppleSubscriptionKeyError {
			get {
				const string __id = "INVALID_APPLE_SUBSCRIPTION_KEY_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads INELIGIBLE_ERROR; each read returns a peer that owns a newly fetched local
		/// reference.
		/// </summary>
		[Register ("INELIGIBLE_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode IneligibleError {
			get {
				const string __id = "INELIGIBLE_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads INSUFFICIENT_PERMISSIONS_ERROR under its own key.
		/// </summary>
		[Register ("INSUFFICIENT_PERMISSIONS_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode InsufficientPermissionsError {
			get {
				const string __id = "INSUFFICIENT_PERMISSIONS_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads PAYMENT_PENDING_ERROR from the PurchasesErrorCode Java class.
		/// </summary>
		[Register ("PAYMENT_PENDING_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode PaymentPendingError {
			get {
				const string __id = "PAYMENT_PENDING_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Reads INVALID_SUBSCRIBER_ATTRIBUTES_ERROR, the last error code bound in this class.
		/// </summary>
		[Register ("INVALID_SUBSCRIBER_ATTRIBUTES_ERROR")]
		public static global::Com.Revenuecat.Purchases.PurchasesErrorCode InvalidSubscriberAttributesError {
			get {
				const string __id = "INVALID_SUBSCRIBER_ATTRIBUTES_ERROR.Lcom/revenuecat/purchases/PurchasesErrorCode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.PurchasesErrorCode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Member table for the PurchasesErrorCode Java class; all of the error-code properties
		/// above read through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/PurchasesErrorCode", typeof (PurchasesErrorCode));

		/// <summary>
		/// Returns the JNI handle of the PurchasesErrorCode Java class, hiding the base class_ref.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the base object machinery this class's member table in place of the one inherited
		/// from Java.Lang.Enum.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the PurchasesErrorCode Java class to the base object machinery, paired with
		/// ThresholdType below.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports the managed peer type held by _members, so the base machinery sees
		/// PurchasesErrorCode and not a base type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal and sole constructor: error codes are only wrapped from Java, for example the
		/// values that PurchasesError.Code returns.
		/// </summary>
		internal PurchasesErrorCode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
