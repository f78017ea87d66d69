/*
 * Exposes the Java RecurrenceMode enum as a sealed managed class rather than a .NET enum. Its
 * three static properties each read one Java static field and wrap the constant found there. Every
 * read goes through the shared member table below, so values are Java objects reached through JNI,
 * not managed constants.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases.Models {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.revenuecat.purchases.models']/class[@name='RecurrenceMode']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/models/RecurrenceMode", DoNotGenerateAcw=true)]
	public sealed class RecurrenceMode : global::Java.Lang.Enum {

		[Register ("INFINITE_RECURRING")]
		public static global::Com.Revenuecat.Purchases.Models.RecurrenceMode InfiniteRecurring {
			get {
				// The static field key is the field name followed by its JNI type descriptor. The
				// field is read again on every property access, since nothing here keeps the
				// result.
				const string __id = "INFINITE_RECURRING.Lcom/revenuecat/purchases/models/RecurrenceMode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				// Maps the field's object handle to a RecurrenceMode wrapper and takes over the
				// local reference; the ! only silences the null warning.
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.RecurrenceMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[Register ("FINITE_RECURRING")]
		public static global::Com.Revenuecat.Purchases.Models.RecurrenceMode FiniteRecurring {
			get {
				const string __id = "FINITE_RECURRING.Lcom/revenuecat/purchases/models/RecurrenceMode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.RecurrenceMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		[Register ("NON_RECURRING")]
		public static global::Com.Revenuecat.Purchases.Models.RecurrenceMode NonRecurring {
			get {
				const string __id = "NON_RECURRING.Lcom/revenuecat/purchases/models/RecurrenceMode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Revenuecat.Purchases.Models.RecurrenceMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// This table is declared after the properties that use it, yet it is set before they read
		/// it, because a static field initializer runs before the type's static fields are first
		/// accessed.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/revenuecat/purchases/models/RecurrenceMode", typeof (RecurrenceMode));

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
		/// Used when the runtime wraps a Java RecurrenceMode constant it receives, such as the
		/// values the properties above return.
		/// </summary>
		internal RecurrenceMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
