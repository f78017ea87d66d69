/*
 * Wraps the Java class com.amplitude.api.Amplitude and exposes just its static getInstance, as the
 * Instance property returning the AmplitudeClient wrapper.
 */
using Android.Runtime;
using Java.Interop;
using Org.Json;
using System;

namespace Welrito.Mobile.AmplitudeBindings.Droid {

	/// <java-name>
	/// com/amplitude/api/Amplitude
	/// </java-name>
	[Register("com/amplitude/api/Amplitude", DoNotGenerateAcw = true)]
	public class Amplitude : Java.Lang.Object
	{
		/// <summary>
		/// _members resolves Java methods of this class by the name.signature ids used below.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amplitude/api/Amplitude", typeof (Amplitude));

		internal static IntPtr class_ref {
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
		/// Lets the runtime wrap an existing Java Amplitude handle; transfer decides whether that
		/// reference is taken over.
		/// </summary>
		protected Amplitude (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='Amplitude']/method[@name='getInstance' and count(parameter)=0]"
		public static unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient Instance {
			[Register ("getInstance", "()Lcom/amplitude/api/AmplitudeClient;", "")]
			get {
				// The id is the method name and its JNI signature joined by a dot, and it must
				// match the Java method exactly or the lookup fails.
				const string __id = "getInstance.()Lcom/amplitude/api/AmplitudeClient;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// The ! only quiets nullable analysis and adds no runtime check.
					return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

	}
}
