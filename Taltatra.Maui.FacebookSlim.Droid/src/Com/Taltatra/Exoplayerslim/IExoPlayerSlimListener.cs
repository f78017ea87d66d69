/*
 * Binds a Java listener interface with three player callbacks: playing state as a boolean,
 * playback state as an int and errors as a Java exception. Managed classes can implement
 * IExoPlayerSlimListener so that Java calls reach C#. The internal invoker works the other way,
 * wrapping a Java listener object so C# can call it. For each callback, the invoker resolves the
 * method ID against the wrapped object's class on first call, caches it in a static field, and
 * then marshals the single argument.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltatra.Exoplayerslim
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.taltatra.exoplayerslim']/interface[@name='ExoPlayerSlimListener']"
	[Register ("com/taltatra/exoplayerslim/ExoPlayerSlimListener", "", "Com.Taltatra.Exoplayerslim.IExoPlayerSlimListenerInvoker")]
	public partial interface IExoPlayerSlimListener : IJavaObject, IDisposable, Java.Interop.IJavaPeerable
	{
		/// <summary>
		/// Each Register pairs the Java callback name and JNI signature with the invoker connector
		/// the runtime uses to route calls.
		/// </summary>
		[Register ("onIsPlayingChanged", "(Z)V", "GetOnIsPlayingChanged_ZHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimListenerInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void OnIsPlayingChanged (bool p0);

		[Register ("onPlaybackStateChanged", "(I)V", "GetOnPlaybackStateChanged_IHandler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimListenerInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void OnPlaybackStateChanged (int p0);

		[Register ("onPlayerError", "(Ljava/lang/Exception;)V", "GetOnPlayerError_Ljava_lang_Exception_Handler:Com.Taltatra.Exoplayerslim.IExoPlayerSlimListenerInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void OnPlayerError (global::Java.Lang.Exception? p0);
	}

	[global::Android.Runtime.Register ("com/taltatra/exoplayerslim/ExoPlayerSlimListener", DoNotGenerateAcw=true)]
	internal partial class IExoPlayerSlimListenerInvoker : global::Java.Lang.Object, IExoPlayerSlimListener {
		/// <summary>
		/// Metadata for the Java interface type; Validate rejects handles that are not instances of
		/// it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/exoplayerslim/ExoPlayerSlimListener", typeof (IExoPlayerSlimListenerInvoker));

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
			// Returns the wrapped object's own Java class rather than the interface class.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's Java class, taken in the constructor;
		/// ThresholdClass and the method lookups use it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Called inside the base(...) argument list, so the type check runs before the peer is
		/// built.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.taltatra.exoplayerslim.ExoPlayerSlimListener"));
			return handle;
		}

		public IExoPlayerSlimListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class arrives as a local reference and is promoted to a global one, so later
			// callbacks can still use it; the local one is deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static IntPtr id_onIsPlayingChanged_Z;
		public unsafe void OnIsPlayingChanged (bool p0)
		{
			// Inline lazy lookup: the static ID is fetched once, against the class of whichever
			// instance calls first, and reused by later calls.
			if (id_onIsPlayingChanged_Z == IntPtr.Zero)
				id_onIsPlayingChanged_Z = JNIEnv.GetMethodID (class_ref, "onIsPlayingChanged", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onIsPlayingChanged_Z, __args);
		}

		static IntPtr id_onPlaybackStateChanged_I;
		public unsafe void OnPlaybackStateChanged (int p0)
		{
			if (id_onPlaybackStateChanged_I == IntPtr.Zero)
				id_onPlaybackStateChanged_I = JNIEnv.GetMethodID (class_ref, "onPlaybackStateChanged", "(I)V");
			JValue* __args = stackalloc JValue [1];
			// The int crosses to Java as is; its meaning is fixed by the Java player.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onPlaybackStateChanged_I, __args);
		}

		static IntPtr id_onPlayerError_Ljava_lang_Exception_;
		public unsafe void OnPlayerError (global::Java.Lang.Exception? p0)
		{
			if (id_onPlayerError_Ljava_lang_Exception_ == IntPtr.Zero)
				id_onPlayerError_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onPlayerError", "(Ljava/lang/Exception;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The exception crosses as its Java peer handle.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onPlayerError_Ljava_lang_Exception_, __args);
		}
	}
}
