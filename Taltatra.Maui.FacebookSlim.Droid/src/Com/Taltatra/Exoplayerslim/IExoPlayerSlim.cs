/*
 * Maps a Java player interface onto C# so managed code can drive playback. A C# interface mirrors
 * each Java method, and an internal invoker implements it by calling the Java object through JNI.
 * Each Register attribute pairs a Java name and JNI signature with a connector naming the invoker,
 * which the runtime uses when a Java object of this interface has to appear as a managed one. The
 * invoker holds a global reference to the wrapped object's Java class for its lifetime. It
 * resolves each method ID on first use, caches it in a static field, and marshals arguments into a
 * stack JValue buffer on every call.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltatra.Exoplayerslim
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.taltatra.exoplayerslim']/interface[@name='ExoPlayerSlim']"
	[Register ("com/taltatra/exoplayerslim/ExoPlayerSlim", "", "Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker")]
	public partial interface IExoPlayerSlim : IJavaObject, IDisposable, Java.Interop.IJavaPeerable
	{
		/// <summary>
		/// The getter maps to Java getCurrentPosition; J in the signature is a Java long, so the
		/// value crosses as a 64-bit integer.
		/// </summary>
		long CurrentPosition {
			[Register ("getCurrentPosition", "()J", "GetGetCurrentPositionHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
		}

		long Duration {
			[Register ("getDuration", "()J", "GetGetDurationHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
		}

		/// <summary>
		/// Z is a Java boolean; the getter and setter bind two separate Java methods.
		/// </summary>
		bool PlayWhenReady {
			[Register ("getPlayWhenReady", "()Z", "GetGetPlayWhenReadyHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
			[Register ("setPlayWhenReady", "(Z)V", "GetSetPlayWhenReady_ZHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			set;
		}

		/// <summary>
		/// Read and written as a raw int; the values accepted are defined on the Java side and are
		/// not checked here.
		/// </summary>
		int RepeatMode {
			[Register ("getRepeatMode", "()I", "GetGetRepeatModeHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
			[Register ("setRepeatMode", "(I)V", "GetSetRepeatMode_IHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			set;
		}

		/// <summary>
		/// Registers a listener with the Java player; a managed listener such as
		/// ExoPlayerDelegatingListener crosses as its Java peer.
		/// </summary>
		[Register ("addListener", "(Lcom/taltatra/exoplayerslim/ExoPlayerSlimListener;)V", "GetAddListener_Lcom_taltatra_exoplayerslim_ExoPlayerSlimListener_Handler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void AddListener (global::Com.Taltatra.Exoplayerslim.IExoPlayerSlimListener? p0);

		[Register ("removeListener", "(Lcom/taltatra/exoplayerslim/ExoPlayerSlimListener;)V", "GetRemoveListener_Lcom_taltatra_exoplayerslim_ExoPlayerSlimListener_Handler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void RemoveListener (global::Com.Taltatra.Exoplayerslim.IExoPlayerSlimListener? p0);

		/// <summary>
		/// Takes a View, a boolean and an int in that order, as the signature
		/// (Landroid/view/View;ZI)V spells out.
		/// </summary>
		[Register ("attachPlayerView", "(Landroid/view/View;ZI)V", "GetAttachPlayerView_Landroid_view_View_ZIHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void AttachPlayerView (global::Android.Views.View? p0, bool p1, int p2);

		[Register ("detachPlayerView", "(Landroid/view/View;)V", "GetDetachPlayerView_Landroid_view_View_Handler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void DetachPlayerView (global::Android.Views.View? p0);

		/// <summary>
		/// The URL text is handed over as a newly created Java string.
		/// </summary>
		[Register ("initializeFromUrl", "(Ljava/lang/String;)V", "GetInitializeFromUrl_Ljava_lang_String_Handler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void InitializeFromUrl (string? p0);

		[Register ("seekTo", "(J)V", "GetSeekTo_JHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void SeekTo (long p0);

		[Register ("stop", "(Z)V", "GetStop_ZHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void Stop (bool p0);
	}

	[global::Android.Runtime.Register ("com/taltatra/exoplayerslim/ExoPlayerSlim", DoNotGenerateAcw=true)]
	internal partial class IExoPlayerSlimInvoker : global::Java.Lang.Object, IExoPlayerSlim {
		/// <summary>
		/// JNI metadata for the Java interface type itself; Validate checks incoming handles
		/// against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/exoplayerslim/ExoPlayerSlim", typeof (IExoPlayerSlimInvoker));

		static IntPtr java_class_ref {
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
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the runtime Java class of the wrapped object. It is set in the
		/// constructor and freed in Dispose, method IDs are looked up against it, and
		/// ThresholdClass returns it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer for a Java handle; transfer tells the runtime whether to take
		/// over that reference.
		/// </summary>
		public static IExoPlayerSlim? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IExoPlayerSlim> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor because it is the argument to base(...), so a handle of
		/// another Java type throws InvalidCastException before any peer exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltatra.exoplayerslim.ExoPlayerSlim"));
			return handle;
		}

		/// <summary>
		/// Frees the class global reference once and zeroes it, so a second Dispose does not delete
		/// it again; the base then releases the object reference.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IExoPlayerSlimInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only in the current JNI frame.
			// It is promoted to a global one so later calls still work, and the local one is
			// deleted at once so it does not occupy a slot in the local reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Resolves a method ID on first use and stores it through the ref argument; later calls
		/// return the cached value. The IDs live in static fields, so every invoker instance reuses
		/// the first lookup.
		/// </summary>
		IntPtr MethodId (ref IntPtr id, string name, string signature)
		{
			if (id == IntPtr.Zero)
				id = JNIEnv.GetMethodID (class_ref, name, signature);
			return id;
		}

		/// <summary>
		/// Each ID field starts at zero, which MethodId treats as not yet looked up.
		/// </summary>
		static IntPtr id_getCurrentPosition;
		public long CurrentPosition {
			get { return JNIEnv.CallLongMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_getCurrentPosition, "getCurrentPosition", "()J")); }
		}

		static IntPtr id_getDuration;
		public long Duration {
			get { return JNIEnv.CallLongMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_getDuration, "getDuration", "()J")); }
		}

		static IntPtr id_getPlayWhenReady;
		static IntPtr id_setPlayWhenReady_Z;
		public unsafe bool PlayWhenReady {
			get { return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_getPlayWhenReady, "getPlayWhenReady", "()Z")); }
			set {
				// One stack JValue slot carries the boolean to the Java setter.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_setPlayWhenReady_Z, "setPlayWhenReady", "(Z)V"), __args);
			}
		}

		static IntPtr id_getRepeatMode;
		static IntPtr id_setRepeatMode_I;
		public unsafe int RepeatMode {
			get { return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_getRepeatMode, "getRepeatMode", "()I")); }
			set {
				// Same pattern as PlayWhenReady, with the int passed in one JValue slot.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_setRepeatMode_I, "setRepeatMode", "(I)V"), __args);
			}
		}

		static IntPtr id_addListener_Lcom_taltatra_exoplayerslim_ExoPlayerSlimListener_;
		public unsafe void AddListener (global::Com.Taltatra.Exoplayerslim.IExoPlayerSlimListener? p0)
		{
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_addListener_Lcom_taltatra_exoplayerslim_ExoPlayerSlimListener_, "addListener", "(Lcom/taltatra/exoplayerslim/ExoPlayerSlimListener;)V"), __args);
		}

		static IntPtr id_removeListener_Lcom_taltatra_exoplayerslim_ExoPlayerSlimListener_;
		public unsafe void RemoveListener (global::Com.Taltatra.Exoplayerslim.IExoPlayerSlimListener? p0)
		{
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_removeListener_Lcom_taltatra_exoplayerslim_ExoPlayerSlimListener_, "removeListener", "(Lcom/taltatra/exoplayerslim/ExoPlayerSlimListener;)V"), __args);
		}

		static IntPtr id_attachPlayerView_Landroid_view_View_ZI;
		public unsafe void AttachPlayerView (global::Android.Views.View? p0, bool p1, int p2)
		{
			// Three slots filled in signature order; reordering them would put values into the
			// wrong Java parameters.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_attachPlayerView_Landroid_view_View_ZI, "attachPlayerView", "(Landroid/view/View;ZI)V"), __args);
		}

		static IntPtr id_detachPlayerView_Landroid_view_View_;
		public unsafe void DetachPlayerView (global::Android.Views.View? p0)
		{
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_detachPlayerView_Landroid_view_View_, "detachPlayerView", "(Landroid/view/View;)V"), __args);
		}

		static IntPtr id_initializeFromUrl_Ljava_lang_String_;
		public unsafe void InitializeFromUrl (string? p0)
		{
			// NewString creates a Java string as a local reference. The finally block deletes it
			// even when the Java call throws, so repeated calls do not pile up local references.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_initializeFromUrl_Ljava_lang_String_, "initializeFromUrl", "(Ljava/lang/String;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_seekTo_J;
		public unsafe void SeekTo (long p0)
		{
			JValue* __args = stackalloc JValue [1];
			// The long crosses to Java seekTo unchanged.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_seekTo_J, "seekTo", "(J)V"), __args);
		}

		static IntPtr id_stop_Z;
		public unsafe void Stop (bool p0)
		{
			// Forwards the boolean to Java stop; what the flag selects is decided on the Java
			// side.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_stop_Z, "stop", "(Z)V"), __args);
		}
	}
}
