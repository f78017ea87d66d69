/*
 * Exposes two static Java factories to C#, each taking an Android Context and returning a Java
 * object wrapped as a managed peer. One returns a player interface and the other an Android View.
 * Each class resolves its Java class through its own static JniPeerMembers. Each Create call puts
 * the context handle into a one-slot argument buffer, invokes the static Java method by name and
 * JNI signature, and wraps the returned local reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Taltatra.Exoplayerslim
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.taltatra.exoplayerslim']/class[@name='ExoPlayerSlimFactory']"
	[global::Android.Runtime.Register ("com/taltatra/exoplayerslim/ExoPlayerSlimFactory", DoNotGenerateAcw=true)]
	public partial class ExoPlayerSlimFactory : global::Java.Lang.Object {
		/// <summary>
		/// Per-class JNI metadata: it looks up the Java class by its slash-separated name and
		/// caches the static method IDs used by the calls below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/exoplayerslim/ExoPlayerSlimFactory", typeof (ExoPlayerSlimFactory));

		/// <summary>
		/// Raw handle of the cached Java class; 'new' hides the base class member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base Object this class's metadata, so instance-level lookups resolve
			// against the right Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType tell the base Java.Lang.Object which Java class and
			// which managed type this binding stands for.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Activation constructor: the runtime uses it to wrap an existing Java instance, and
		/// transfer says whether this peer takes over the passed reference.
		/// </summary>
		protected ExoPlayerSlimFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.exoplayerslim']/class[@name='ExoPlayerSlimFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("create", "(Landroid/content/Context;)Lcom/taltatra/exoplayerslim/ExoPlayerSlim;", "")]
		public static unsafe global::Com.Taltatra.Exoplayerslim.IExoPlayerSlim Create (global::Android.Content.Context? context)
		{
			// Key of the static method: the Java name and the JNI signature joined by a dot; the
			// signature must match the Java declaration exactly or the lookup fails.
			const string __id = "create.(Landroid/content/Context;)Lcom/taltatra/exoplayerslim/ExoPlayerSlim;";
			try {
				// One argument slot on the stack, so the call allocates nothing on the heap.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed to Java as a null reference instead of throwing here.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef lets the wrapper take over and release the returned local
				// reference; the ! only silences the nullable warning and checks nothing.
				return global::Java.Lang.Object.GetObject<global::Com.Taltatra.Exoplayerslim.IExoPlayerSlim> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps the managed context alive until the Java call returns, so its finalizer
				// cannot release the handle passed above while the call is running.
				global::System.GC.KeepAlive (context);
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.taltatra.exoplayerslim']/class[@name='ExoPlayerSlimViewFactory']"
	[global::Android.Runtime.Register ("com/taltatra/exoplayerslim/ExoPlayerSlimViewFactory", DoNotGenerateAcw=true)]
	public partial class ExoPlayerSlimViewFactory : global::Java.Lang.Object {
		/// <summary>
		/// Same layout as ExoPlayerSlimFactory, bound to a different Java class with its own cached
		/// metadata.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/taltatra/exoplayerslim/ExoPlayerSlimViewFactory", typeof (ExoPlayerSlimViewFactory));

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

		protected ExoPlayerSlimViewFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.exoplayerslim']/class[@name='ExoPlayerSlimViewFactory']/method[@name='create' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("create", "(Landroid/content/Context;)Landroid/view/View;", "")]
		public static unsafe global::Android.Views.View Create (global::Android.Content.Context? context)
		{
			// The signature returns android.view.View, so the result is wrapped as an Android View
			// instead of a player.
			const string __id = "create.(Landroid/content/Context;)Landroid/view/View;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// As above, the returned local reference is taken over by the wrapper.
				return global::Java.Lang.Object.GetObject<global::Android.Views.View> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Holds the context until the Java call has finished with its handle.
				global::System.GC.KeepAlive (context);
			}
		}
	}
}
