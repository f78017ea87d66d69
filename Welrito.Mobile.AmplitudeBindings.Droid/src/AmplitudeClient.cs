/*
 * Wraps the Java class com/amplitude/api/AmplitudeClient for C# callers over JNI. Each public
 * method or property fills a stack-allocated argument array in the order its JNI signature lists,
 * calls the Java method through the shared _members cache under a "name.signature" key, and
 * converts the result to a managed value or wrapper. Any temporary Java strings it made are
 * deleted in a finally block. Next to each virtual member sit a lazily built static delegate, a
 * Get…Handler factory named in its Register attribute and a static n_ callback, which together
 * route calls made from Java on a managed subclass into the C# override. A constructor must attach
 * a Java instance before any call, because every call goes through the object's handle, and the
 * string constants are C# const copies of Java static field values, so their values are compiled
 * into each caller.
 */
using Android.Content;
using Android.Runtime;
using Java.Interop;
using Org.Json;
using System;

namespace Welrito.Mobile.AmplitudeBindings.Droid {

	/// <java-name>
	/// com/amplitude/api/AmplitudeClient
	/// </java-name>
	[Register("com/amplitude/api/AmplitudeClient", DoNotGenerateAcw = true)]
	public class AmplitudeClient : Java.Lang.Object
	{
		/// <java-name>
		/// DEVICE_ID_KEY
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.DEVICE_ID_KEY`.
		/// </field-getter>
		[Register("DEVICE_ID_KEY")]
		public const string DeviceIdKey = (string)"device_id";

		/// <java-name>
		/// END_SESSION_EVENT
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.END_SESSION_EVENT`.
		/// </field-getter>
		[Register("END_SESSION_EVENT")]
		public const string EndSessionEvent = (string)"session_end";

		/// <java-name>
		/// LAST_EVENT_ID_KEY
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.LAST_EVENT_ID_KEY`.
		/// </field-getter>
		[Register("LAST_EVENT_ID_KEY")]
		public const string LastEventIdKey = (string)"last_event_id";

		/// <java-name>
		/// LAST_EVENT_TIME_KEY
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.LAST_EVENT_TIME_KEY`.
		/// </field-getter>
		[Register("LAST_EVENT_TIME_KEY")]
		public const string LastEventTimeKey = (string)"last_event_time";

		/// <java-name>
		/// LAST_IDENTIFY_ID_KEY
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.LAST_IDENTIFY_ID_KEY`.
		/// </field-getter>
		[Register("LAST_IDENTIFY_ID_KEY")]
		public const string LastIdentifyIdKey = (string)"last_identify_id";

		/// <java-name>
		/// OPT_OUT_KEY
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.OPT_OUT_KEY`.
		/// </field-getter>
		[Register("OPT_OUT_KEY")]
		public const string OptOutKey = (string)"opt_out";

		/// <java-name>
		/// PREVIOUS_SESSION_ID_KEY
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.PREVIOUS_SESSION_ID_KEY`.
		/// </field-getter>
		[Register("PREVIOUS_SESSION_ID_KEY")]
		public const string PreviousSessionIdKey = (string)"previous_session_id";

		/// <java-name>
		/// SEQUENCE_NUMBER_KEY
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.SEQUENCE_NUMBER_KEY`.
		/// </field-getter>
		[Register("SEQUENCE_NUMBER_KEY")]
		public const string SequenceNumberKey = (string)"sequence_number";

		/// <java-name>
		/// START_SESSION_EVENT
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.START_SESSION_EVENT`.
		/// </field-getter>
		[Register("START_SESSION_EVENT")]
		public const string StartSessionEvent = (string)"session_start";

		/// <java-name>
		/// TAG
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.TAG`.
		/// </field-getter>
		[Register("TAG")]
		public const string Tag = (string)"com.amplitude.api.AmplitudeClient";

		/// <java-name>
		/// USER_ID_KEY
		/// </java-name>
		/// <field-getter>
		/// Gets the value of the Java static field `com.amplitude.api.AmplitudeClient.USER_ID_KEY`.
		/// </field-getter>
		[Register("USER_ID_KEY")]
		public const string UserIdKey = (string)"user_id";

		/// <summary>
		/// Holds the JNI class name and the managed type that every call in this class resolves
		/// against. The invoke helpers look up and cache Java method IDs by the "name.signature"
		/// strings passed to them, so a key that disagrees with the real Java method fails only at
		/// run time, on first use, not at build time.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/amplitude/api/AmplitudeClient", typeof (AmplitudeClient));

		/// <summary>
		/// Raw JNI handle of the Java class, read through the same _members cache, for code that
		/// needs the class reference itself rather than an instance of it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the one shared _members object lets the base Java.Lang.Object code and the
		/// invoke helpers find this class's peer information for any instance of this type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Class handle the runtime uses when deciding how to dispatch. It and ThresholdType both
		/// come from _members, so they always describe the same Java class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The invoke helpers compare the instance's runtime type with this type. For a plain
		/// AmplitudeClient the Java method is called virtually. For a managed subclass the base
		/// member is called non-virtually, so a C# override that calls base reaches the Java
		/// implementation instead of looping back into itself through Java.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists, for example one returned
		/// by GetObject. The transfer value says whether this wrapper takes over the given
		/// reference or leaves it with its current owner.
		/// </summary>
		protected AmplitudeClient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[Register (".ctor", "()V", "")]
		public unsafe AmplitudeClient () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already attached, as when the Java side is
			// creating this peer, and returning here avoids creating a second Java instance. The
			// base call above passes IntPtr.Zero, so an ordinary C# new reaches the creation steps
			// below.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passes GetType() so that for a managed subclass the Java type registered for
				// that subclass is allocated instead of the base Java class. The "()V" key selects
				// the Java constructor that takes no arguments.
				var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// Binds the new Java object to this wrapper before the Java constructor runs, and
				// TransferLocalRef hands the local reference to the wrapper to manage. This
				// binding has to come first, because FinishCreateInstance calls the constructor on
				// this object's handle.
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the matching Java constructor on the object bound above. Construction
				// always goes in the order allocate, bind, construct.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe AmplitudeClient (string? instance) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as the parameterless constructor: an already attached Java peer is
			// kept, and no Java string is created for it.
			if (Handle != IntPtr.Zero)
				return;

			// Turns the managed name into a Java string local reference before the try block, so
			// the finally block below can delete it whether construction succeeds or throws.
			IntPtr native_instance = JNIEnv.NewString (instance);
			try {
				// One slot matches the single parameter of "(Ljava/lang/String;)V". Stack memory
				// avoids a heap allocation and stays valid only until this constructor returns,
				// which is long enough because both creation calls below finish before then.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_instance);
				// The signature key selects the Java constructor that takes a String. The same
				// __args are passed again to FinishCreateInstance, so that constructor receives
				// the instance name.
				var __id = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				// Java keeps its own reference to anything it stores, so the temporary string can
				// be freed once construction ends. Local references that are never freed pile up
				// in the current JNI frame.
				JNIEnv.DeleteLocalRef (native_instance);
			}
		}

		/// <summary>
		/// Cached callback for getDeviceId, built on the first request by the handler below and
		/// reused for every later native-method registration.
		/// </summary>
		static Delegate? cb_getDeviceId;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute on DeviceId. The runtime calls it
		/// when the Java type of a managed subclass registers its native methods, so that Java
		/// calls to getDeviceId land in n_GetDeviceId.
		/// </summary>
		static Delegate GetGetDeviceIdHandler ()
		{
			// The null check takes no lock, so two simultaneous first requests may each build a
			// delegate, and the last one stored is kept. JNINativeWrapper wraps n_GetDeviceId so
			// the runtime handles a managed exception before control returns to Java.
			if (cb_getDeviceId == null)
				cb_getDeviceId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDeviceId);
			return cb_getDeviceId;
		}

		/// <summary>
		/// Entry point Java uses for getDeviceId on a managed subclass. jnienv is the calling
		/// thread's JNI environment and native__this is the Java object whose managed peer is
		/// looked up.
		/// </summary>
		static IntPtr n_GetDeviceId (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the incoming reference owned by Java. GetObject finds or
			// creates the managed peer, and the trailing ! only silences the nullability check.
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reading the virtual DeviceId runs any C# override. Its string goes back as a new
			// Java string local reference, which Java releases when this native call returns.
			return JNIEnv.NewString (__this.DeviceId);
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter for Java's getDeviceId(). Because it is virtual, a subclass can override it, and
		/// the callback above makes Java see that override as well.
		/// </summary>
		public virtual unsafe string? DeviceId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='getDeviceId' and count(parameter)=0]"
			[Register ("getDeviceId", "()Ljava/lang/String;", "GetGetDeviceIdHandler")]
			get {
				// Key format is the method name, a dot, then the JNI signature.
				// "()Ljava/lang/String;" reads as no parameters and a java.lang.String result.
				const string __id = "getDeviceId.()Ljava/lang/String;";
				try {

					// A null argument pointer matches the empty parameter list, and the result
					// comes back as a JNI object reference wrapped in __rm.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Copies the Java characters into a managed string and, through
					// TransferLocalRef, deletes the returned local reference. A Java null comes
					// back as a null string, hence string?.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for isOptedOut, built once by GetIsOptedOutHandler and then
		/// reused.
		/// </summary>
		static Delegate? cb_isOptedOut;
#pragma warning disable 0169
		static Delegate GetIsOptedOutHandler ()
		{
			if (cb_isOptedOut == null)
				cb_isOptedOut = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsOptedOut);
			return cb_isOptedOut;
		}

		/// <summary>
		/// A Java boolean crosses JNI as a plain value, so the property's result is returned
		/// directly, with no reference to create or free.
		/// </summary>
		static bool n_IsOptedOut (IntPtr jnienv, IntPtr native__this)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsOptedOut;
		}
#pragma warning restore 0169

		/// <summary>
		/// Mirrors Java's isOptedOut(). The Z in its signature is JNI's code for boolean.
		/// </summary>
		public virtual unsafe bool IsOptedOut {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='isOptedOut' and count(parameter)=0]"
			[Register ("isOptedOut", "()Z", "GetIsOptedOutHandler")]
			get {
				const string __id = "isOptedOut.()Z";
				try {
					// The Boolean helper matches the Z return code. A helper for a different
					// return type would read the result with the wrong JNI call.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for getSessionId callbacks, built on first request.
		/// </summary>
		static Delegate? cb_getSessionId;
#pragma warning disable 0169
		static Delegate GetGetSessionIdHandler ()
		{
			if (cb_getSessionId == null)
				cb_getSessionId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetSessionId);
			return cb_getSessionId;
		}

		/// <summary>
		/// Returns the long unchanged, because primitive results need no reference handling.
		/// </summary>
		static long n_GetSessionId (IntPtr jnienv, IntPtr native__this)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SessionId;
		}
#pragma warning restore 0169

		/// <summary>
		/// Exposes Java's getSessionId(). J is JNI's code for a 64-bit long, which matches the C#
		/// long exactly.
		/// </summary>
		public virtual unsafe long SessionId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='getSessionId' and count(parameter)=0]"
			[Register ("getSessionId", "()J", "GetGetSessionIdHandler")]
			get {
				const string __id = "getSessionId.()J";
				try {
					// The Int64 helper pairs with the J return code in the key above, so all 64
					// bits come back unchanged.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for getUserId callbacks.
		/// </summary>
		static Delegate? cb_getUserId;
#pragma warning disable 0169
		static Delegate GetGetUserIdHandler ()
		{
			if (cb_getUserId == null)
				cb_getUserId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUserId);
			return cb_getUserId;
		}

		/// <summary>
		/// Same shape as n_GetDeviceId: look up the managed peer, read the possibly overridden
		/// UserId, and give Java a new local string reference.
		/// </summary>
		static IntPtr n_GetUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.UserId);
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter for Java's getUserId(). It returns string? because a Java null converts to a C#
		/// null.
		/// </summary>
		public virtual unsafe string? UserId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='getUserId' and count(parameter)=0]"
			[Register ("getUserId", "()Ljava/lang/String;", "GetGetUserIdHandler")]
			get {
				const string __id = "getUserId.()Ljava/lang/String;";
				try {

					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef frees the returned Java string reference once its
					// characters have been copied into the managed string.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for clearUserProperties. It is an Action because the Java method returns
		/// void, so the callback has no result to marshal.
		/// </summary>
		static Delegate? cb_clearUserProperties;
#pragma warning disable 0169
		static Delegate GetClearUserPropertiesHandler ()
		{
			if (cb_clearUserProperties == null)
				cb_clearUserProperties = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearUserProperties);
			return cb_clearUserProperties;
		}

		/// <summary>
		/// Void callback: nothing is sent back, so it only forwards to the virtual
		/// ClearUserProperties, where an override can run.
		/// </summary>
		static void n_ClearUserProperties (IntPtr jnienv, IntPtr native__this)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ClearUserProperties ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='clearUserProperties' and count(parameter)=0]"
		[Register ("clearUserProperties", "()V", "GetClearUserPropertiesHandler")]
		public virtual unsafe void ClearUserProperties ()
		{
			const string __id = "clearUserProperties.()V";
			try {
				// The method has no arguments and a V (void) result, so the void helper is called
				// with a null argument pointer.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for disableLocationListening. It is a Func with an IntPtr result because
		/// the Java method returns a client object.
		/// </summary>
		static Delegate? cb_disableLocationListening;
#pragma warning disable 0169
		static Delegate GetDisableLocationListeningHandler ()
		{
			if (cb_disableLocationListening == null)
				cb_disableLocationListening = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DisableLocationListening);
			return cb_disableLocationListening;
		}

		static IntPtr n_DisableLocationListening (IntPtr jnienv, IntPtr native__this)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a new local reference to the Java object behind the
			// returned wrapper. Java owns that reference once the native call returns.
			return JNIEnv.ToLocalJniHandle (__this.DisableLocationListening ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='disableLocationListening' and count(parameter)=0]"
		[Register ("disableLocationListening", "()Lcom/amplitude/api/AmplitudeClient;", "GetDisableLocationListeningHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient DisableLocationListening ()
		{
			const string __id = "disableLocationListening.()Lcom/amplitude/api/AmplitudeClient;";
			try {
				// The client that comes back is a JNI local reference, which the next line takes
				// over.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetObject wraps the returned reference as an AmplitudeClient and frees the local
				// reference. If that Java object already has a managed wrapper, the existing
				// wrapper may be handed back. The ! performs no null check, so a Java null would
				// come back as null.
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for enableForegroundTracking, taking three IntPtr inputs (environment,
		/// this, application) and returning an IntPtr.
		/// </summary>
		static Delegate? cb_enableForegroundTracking_Landroid_app_Application_;
#pragma warning disable 0169
		static Delegate GetEnableForegroundTracking_Landroid_app_Application_Handler ()
		{
			if (cb_enableForegroundTracking_Landroid_app_Application_ == null)
				cb_enableForegroundTracking_Landroid_app_Application_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_EnableForegroundTracking_Landroid_app_Application_);
			return cb_enableForegroundTracking_Landroid_app_Application_;
		}

		/// <summary>
		/// native_app is the Java Application that the Java caller passed in.
		/// </summary>
		static IntPtr n_EnableForegroundTracking_Landroid_app_Application_ (IntPtr jnienv, IntPtr native__this, IntPtr native_app)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the Application without taking over its reference, because the Java caller
			// still owns it.
			global::Android.App.Application app = global::Java.Lang.Object.GetObject<global::Android.App.Application> (native_app, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual method so that an override runs, then turns its result into a
			// local reference for Java.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.EnableForegroundTracking (app));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='enableForegroundTracking' and count(parameter)=1 and parameter[1][@type='android.app.Application']]"
		[Register ("enableForegroundTracking", "(Landroid/app/Application;)Lcom/amplitude/api/AmplitudeClient;", "GetEnableForegroundTracking_Landroid_app_Application_Handler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient EnableForegroundTracking (global::Android.App.Application? app)
		{
			// The signature lists one android.app.Application parameter and a client result, so
			// __args needs exactly one slot.
			const string __id = "enableForegroundTracking.(Landroid/app/Application;)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null app is sent as a zero handle, which Java sees as null. Otherwise the
				// wrapper's own handle is passed, with no new reference to free afterwards.
				__args [0] = new JniArgumentValue ((app == null) ? IntPtr.Zero : ((global::Java.Lang.Object) app).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Same result handling as the other methods that return a client: wrap it, free
				// the local reference, and return it without a null check.
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		static Delegate? cb_enableLocationListening;
#pragma warning disable 0169
		static Delegate GetEnableLocationListeningHandler ()
		{
			if (cb_enableLocationListening == null)
				cb_enableLocationListening = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_EnableLocationListening);
			return cb_enableLocationListening;
		}

		static IntPtr n_EnableLocationListening (IntPtr jnienv, IntPtr native__this)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.EnableLocationListening ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='enableLocationListening' and count(parameter)=0]"
		[Register ("enableLocationListening", "()Lcom/amplitude/api/AmplitudeClient;", "GetEnableLocationListeningHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient EnableLocationListening ()
		{
			const string __id = "enableLocationListening.()Lcom/amplitude/api/AmplitudeClient;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for enableLogging. The bool parameter travels as a JNI boolean.
		/// </summary>
		static Delegate? cb_enableLogging_Z;
#pragma warning disable 0169
		static Delegate GetEnableLogging_ZHandler ()
		{
			if (cb_enableLogging_Z == null)
				cb_enableLogging_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_EnableLogging_Z);
			return cb_enableLogging_Z;
		}

		/// <summary>
		/// enableLogging arrives already converted from jboolean to bool by the delegate's
		/// signature.
		/// </summary>
		static IntPtr n_EnableLogging_Z (IntPtr jnienv, IntPtr native__this, bool enableLogging)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.EnableLogging (enableLogging));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='enableLogging' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableLogging", "(Z)Lcom/amplitude/api/AmplitudeClient;", "GetEnableLogging_ZHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient EnableLogging (bool enableLogging)
		{
			const string __id = "enableLogging.(Z)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Slot 0 carries the flag as Z, matching the "(Z)" in the key.
				__args [0] = new JniArgumentValue (enableLogging);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for enableNewDeviceIdPerInstall callbacks.
		/// </summary>
		static Delegate? cb_enableNewDeviceIdPerInstall_Z;
#pragma warning disable 0169
		static Delegate GetEnableNewDeviceIdPerInstall_ZHandler ()
		{
			if (cb_enableNewDeviceIdPerInstall_Z == null)
				cb_enableNewDeviceIdPerInstall_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_EnableNewDeviceIdPerInstall_Z);
			return cb_enableNewDeviceIdPerInstall_Z;
		}

		static IntPtr n_EnableNewDeviceIdPerInstall_Z (IntPtr jnienv, IntPtr native__this, bool newDeviceIdPerInstall)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.EnableNewDeviceIdPerInstall (newDeviceIdPerInstall));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Obsolete, so every C# call site gets a compiler warning, but the member still forwards
		/// to Java like the others.
		/// </summary>
		[global::System.Obsolete ("deprecated")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='enableNewDeviceIdPerInstall' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableNewDeviceIdPerInstall", "(Z)Lcom/amplitude/api/AmplitudeClient;", "GetEnableNewDeviceIdPerInstall_ZHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient EnableNewDeviceIdPerInstall (bool newDeviceIdPerInstall)
		{
			const string __id = "enableNewDeviceIdPerInstall.(Z)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A single boolean argument fills the one slot that the (Z) signature requires.
				__args [0] = new JniArgumentValue (newDeviceIdPerInstall);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the three-argument groupIdentify. The long field name spells out the
		/// parameter types so it stays distinct from the four-argument overload's field.
		/// </summary>
		static Delegate? cb_groupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_;
#pragma warning disable 0169
		static Delegate GetGroupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_Handler ()
		{
			if (cb_groupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_ == null)
				cb_groupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GroupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_);
			return cb_groupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_;
		}

		/// <summary>
		/// Callback for the three-parameter overload: a group type as a Java String, a group name
		/// as any Java object, and an Identify object.
		/// </summary>
		static void n_GroupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groupType, IntPtr native_groupName, IntPtr native_groupIdentify)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the group type without freeing native_groupType, which still belongs to the
			// Java caller.
			string? groupType = JNIEnv.GetString (native_groupType, JniHandleOwnership.DoNotTransfer);
			// The group name is typed only as java.lang.Object, so it is wrapped as a plain
			// Java.Lang.Object and keeps whatever Java class it has.
			global::Java.Lang.Object? groupName = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_groupName, JniHandleOwnership.DoNotTransfer);
			// A Java null Identify gives a null wrapper here, and it is passed on unchanged.
			global::Welrito.Mobile.AmplitudeBindings.Droid.Identify? groupIdentify = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (native_groupIdentify, JniHandleOwnership.DoNotTransfer);
			__this.GroupIdentify (groupType, groupName, groupIdentify);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='groupIdentify' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object'] and parameter[3][@type='com.amplitude.api.Identify']]"
		[Register ("groupIdentify", "(Ljava/lang/String;Ljava/lang/Object;Lcom/amplitude/api/Identify;)V", "GetGroupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_Handler")]
		public virtual unsafe void GroupIdentify (string? groupType, global::Java.Lang.Object? groupName, global::Welrito.Mobile.AmplitudeBindings.Droid.Identify? groupIdentify)
		{
			const string __id = "groupIdentify.(Ljava/lang/String;Ljava/lang/Object;Lcom/amplitude/api/Identify;)V";
			// Only the String parameter needs a temporary Java object, since the other two already
			// have handles. Creating it before the try block lets the finally block release it.
			IntPtr native_groupType = JNIEnv.NewString (groupType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_groupType);
				// Passes groupName's existing handle, or zero for null. No new reference is
				// created, so nothing for it is freed below.
				__args [1] = new JniArgumentValue ((groupName == null) ? IntPtr.Zero : groupName.Handle);
				// The same zero-for-null rule applies to the Identify argument.
				__args [2] = new JniArgumentValue ((groupIdentify == null) ? IntPtr.Zero : groupIdentify.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees only the string created above. The handles of groupName and groupIdentify
				// stay owned by their wrappers.
				JNIEnv.DeleteLocalRef (native_groupType);
			}
		}

		/// <summary>
		/// Cached delegate for the four-argument groupIdentify, which adds outOfSession.
		/// </summary>
		static Delegate? cb_groupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_Z;
#pragma warning disable 0169
		static Delegate GetGroupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_ZHandler ()
		{
			if (cb_groupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_Z == null)
				cb_groupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_GroupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_Z);
			return cb_groupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_Z;
		}

		/// <summary>
		/// Does the same conversion as the three-argument callback, plus the outOfSession flag, and
		/// forwards everything to the four-argument virtual overload.
		/// </summary>
		static void n_GroupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_groupType, IntPtr native_groupName, IntPtr native_groupIdentify, bool outOfSession)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? groupType = JNIEnv.GetString (native_groupType, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object? groupName = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_groupName, JniHandleOwnership.DoNotTransfer);
			global::Welrito.Mobile.AmplitudeBindings.Droid.Identify? groupIdentify = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (native_groupIdentify, JniHandleOwnership.DoNotTransfer);
			__this.GroupIdentify (groupType, groupName, groupIdentify, outOfSession);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='groupIdentify' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object'] and parameter[3][@type='com.amplitude.api.Identify'] and parameter[4][@type='boolean']]"
		[Register ("groupIdentify", "(Ljava/lang/String;Ljava/lang/Object;Lcom/amplitude/api/Identify;Z)V", "GetGroupIdentify_Ljava_lang_String_Ljava_lang_Object_Lcom_amplitude_api_Identify_ZHandler")]
		public virtual unsafe void GroupIdentify (string? groupType, global::Java.Lang.Object? groupName, global::Welrito.Mobile.AmplitudeBindings.Droid.Identify? groupIdentify, bool outOfSession)
		{
			// The trailing Z adds a boolean after the Identify, so __args needs four slots in the
			// order String, Object, Identify, boolean.
			const string __id = "groupIdentify.(Ljava/lang/String;Ljava/lang/Object;Lcom/amplitude/api/Identify;Z)V";
			IntPtr native_groupType = JNIEnv.NewString (groupType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_groupType);
				__args [1] = new JniArgumentValue ((groupName == null) ? IntPtr.Zero : groupName.Handle);
				__args [2] = new JniArgumentValue ((groupIdentify == null) ? IntPtr.Zero : groupIdentify.Handle);
				// Slot 3 holds outOfSession. JNI reads arguments by position, so moving a value to
				// another slot would deliver it to the wrong Java parameter.
				__args [3] = new JniArgumentValue (outOfSession);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_groupType);
			}
		}

		/// <summary>
		/// Cached delegate for identify with a single Identify parameter.
		/// </summary>
		static Delegate? cb_identify_Lcom_amplitude_api_Identify_;
#pragma warning disable 0169
		static Delegate GetIdentify_Lcom_amplitude_api_Identify_Handler ()
		{
			if (cb_identify_Lcom_amplitude_api_Identify_ == null)
				cb_identify_Lcom_amplitude_api_Identify_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Identify_Lcom_amplitude_api_Identify_);
			return cb_identify_Lcom_amplitude_api_Identify_;
		}

		/// <summary>
		/// Callback for identify(Identify). It has no return value to marshal.
		/// </summary>
		static void n_Identify_Lcom_amplitude_api_Identify_ (IntPtr jnienv, IntPtr native__this, IntPtr native_identify)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A zero native_identify yields a null wrapper, which is forwarded as is.
			global::Welrito.Mobile.AmplitudeBindings.Droid.Identify? identify = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (native_identify, JniHandleOwnership.DoNotTransfer);
			__this.Identify (identify);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='identify' and count(parameter)=1 and parameter[1][@type='com.amplitude.api.Identify']]"
		[Register ("identify", "(Lcom/amplitude/api/Identify;)V", "GetIdentify_Lcom_amplitude_api_Identify_Handler")]
		public virtual unsafe void Identify (global::Welrito.Mobile.AmplitudeBindings.Droid.Identify? identify)
		{
			const string __id = "identify.(Lcom/amplitude/api/Identify;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Sends a zero handle for a null Identify, and the wrapper's handle otherwise.
				__args [0] = new JniArgumentValue ((identify == null) ? IntPtr.Zero : identify.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for identify(Identify, boolean).
		/// </summary>
		static Delegate? cb_identify_Lcom_amplitude_api_Identify_Z;
#pragma warning disable 0169
		static Delegate GetIdentify_Lcom_amplitude_api_Identify_ZHandler ()
		{
			if (cb_identify_Lcom_amplitude_api_Identify_Z == null)
				cb_identify_Lcom_amplitude_api_Identify_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_Identify_Lcom_amplitude_api_Identify_Z);
			return cb_identify_Lcom_amplitude_api_Identify_Z;
		}

		/// <summary>
		/// Forwards the Identify and the outOfSession flag to the two-argument virtual overload.
		/// </summary>
		static void n_Identify_Lcom_amplitude_api_Identify_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_identify, bool outOfSession)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Welrito.Mobile.AmplitudeBindings.Droid.Identify? identify = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Identify> (native_identify, JniHandleOwnership.DoNotTransfer);
			__this.Identify (identify, outOfSession);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='identify' and count(parameter)=2 and parameter[1][@type='com.amplitude.api.Identify'] and parameter[2][@type='boolean']]"
		[Register ("identify", "(Lcom/amplitude/api/Identify;Z)V", "GetIdentify_Lcom_amplitude_api_Identify_ZHandler")]
		public virtual unsafe void Identify (global::Welrito.Mobile.AmplitudeBindings.Droid.Identify? identify, bool outOfSession)
		{
			const string __id = "identify.(Lcom/amplitude/api/Identify;Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((identify == null) ? IntPtr.Zero : identify.Handle);
				// Slot 1 matches the trailing Z of "(Lcom/amplitude/api/Identify;Z)V".
				__args [1] = new JniArgumentValue (outOfSession);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the two-argument initialize.
		/// </summary>
		static Delegate? cb_initialize_Landroid_content_Context_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetInitialize_Landroid_content_Context_Ljava_lang_String_Handler ()
		{
			if (cb_initialize_Landroid_content_Context_Ljava_lang_String_ == null)
				cb_initialize_Landroid_content_Context_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Initialize_Landroid_content_Context_Ljava_lang_String_);
			return cb_initialize_Landroid_content_Context_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for initialize(Context, String), which returns the client to Java as a local
		/// reference.
		/// </summary>
		static IntPtr n_Initialize_Landroid_content_Context_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_apiKey)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			// Copies the key string. native_apiKey is not freed here, because Java owns it.
			string? apiKey = JNIEnv.GetString (native_apiKey, JniHandleOwnership.DoNotTransfer);
			// The ! operators only quiet nullability warnings. A Java null context or key still
			// reaches Initialize as null.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Initialize (context!, apiKey!));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='initialize' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register ("initialize", "(Landroid/content/Context;Ljava/lang/String;)Lcom/amplitude/api/AmplitudeClient;", "GetInitialize_Landroid_content_Context_Ljava_lang_String_Handler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient Initialize (global::Android.Content.Context? context, string? apiKey)
		{
			// Signature: a Context and a String, returning a client, so two argument slots.
			const string __id = "initialize.(Landroid/content/Context;Ljava/lang/String;)Lcom/amplitude/api/AmplitudeClient;";
			// The key is the only argument that needs a temporary Java string.
			IntPtr native_apiKey = JNIEnv.NewString (apiKey);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The cast to Java.Lang.Object reads the Context's JNI handle, and a null context
				// becomes zero.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_apiKey);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Releases the temporary key string after the call, whether the call returned or
				// threw.
				JNIEnv.DeleteLocalRef (native_apiKey);
			}
		}

		/// <summary>
		/// Cached delegate for initialize with an added user id.
		/// </summary>
		static Delegate? cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetInitialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_);
			return cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// The context and three strings arrive as raw handles. Only this and the context become
		/// object wrappers, and the strings become managed strings.
		/// </summary>
		static IntPtr n_Initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_apiKey, IntPtr native_userId)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			string? apiKey = JNIEnv.GetString (native_apiKey, JniHandleOwnership.DoNotTransfer);
			// userId is passed on without !, matching the nullable parameter of the three-argument
			// Initialize.
			string? userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Initialize (context!, apiKey!, userId));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='initialize' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("initialize", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)Lcom/amplitude/api/AmplitudeClient;", "GetInitialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient Initialize (global::Android.Content.Context? context, string? apiKey, string? userId)
		{
			// Signature: Context, String, String returning a client, so three slots.
			const string __id = "initialize.(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)Lcom/amplitude/api/AmplitudeClient;";
			IntPtr native_apiKey = JNIEnv.NewString (apiKey);
			// Both strings are created before the try block, and the finally block deletes each of
			// them.
			IntPtr native_userId = JNIEnv.NewString (userId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_apiKey);
				// Slot order follows the signature: context at 0, key at 1, user id at 2.
				__args [2] = new JniArgumentValue (native_userId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Each string created above gets its own delete. A missing one would leave one
				// local reference behind per call.
				JNIEnv.DeleteLocalRef (native_apiKey);
				JNIEnv.DeleteLocalRef (native_userId);
			}
		}

		/// <summary>
		/// Cached delegate for the four-argument initialize, which adds a platform string.
		/// </summary>
		static Delegate? cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetInitialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// The callback receives context, key, user id and platform in signature order.
		/// </summary>
		static IntPtr n_Initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_apiKey, IntPtr native_userId, IntPtr native_platform)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			string? apiKey = JNIEnv.GetString (native_apiKey, JniHandleOwnership.DoNotTransfer);
			string? userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			string? platform = JNIEnv.GetString (native_platform, JniHandleOwnership.DoNotTransfer);
			// Forwards all four values to the virtual overload. Only context and key carry !.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Initialize (context!, apiKey!, userId, platform));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='initialize' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("initialize", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/amplitude/api/AmplitudeClient;", "GetInitialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient Initialize (global::Android.Content.Context? context, string? apiKey, string? userId, string? platform)
		{
			// Three Ljava/lang/String; entries after the Context mean three temporary Java strings
			// and four slots.
			const string __id = "initialize.(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/amplitude/api/AmplitudeClient;";
			IntPtr native_apiKey = JNIEnv.NewString (apiKey);
			IntPtr native_userId = JNIEnv.NewString (userId);
			// Third temporary string, matching the third delete in the finally block.
			IntPtr native_platform = JNIEnv.NewString (platform);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_apiKey);
				__args [2] = new JniArgumentValue (native_userId);
				// Platform goes in slot 3, the last of the four.
				__args [3] = new JniArgumentValue (native_platform);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Deletes the three temporary strings. They are independent local references, so
				// the order of deletion does not matter.
				JNIEnv.DeleteLocalRef (native_apiKey);
				JNIEnv.DeleteLocalRef (native_userId);
				JNIEnv.DeleteLocalRef (native_platform);
			}
		}

		/// <summary>
		/// Cached delegate for logEvent(String).
		/// </summary>
		static Delegate? cb_logEvent_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetLogEvent_Ljava_lang_String_Handler ()
		{
			if (cb_logEvent_Ljava_lang_String_ == null)
				cb_logEvent_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_LogEvent_Ljava_lang_String_);
			return cb_logEvent_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for the one-argument logEvent. It converts the event name and forwards it to
		/// the virtual overload.
		/// </summary>
		static void n_LogEvent_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			__this.LogEvent (eventType);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEvent' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("logEvent", "(Ljava/lang/String;)V", "GetLogEvent_Ljava_lang_String_Handler")]
		public virtual unsafe void LogEvent (string? eventType)
		{
			const string __id = "logEvent.(Ljava/lang/String;)V";
			// Temporary Java string for the event name, deleted in the finally block.
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_eventType);
				// The result is void, so nothing is converted back.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for logEvent(String, JSONObject).
		/// </summary>
		static Delegate? cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetLogEvent_Ljava_lang_String_Lorg_json_JSONObject_Handler ()
		{
			if (cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_ == null)
				cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_LogEvent_Ljava_lang_String_Lorg_json_JSONObject_);
			return cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Converts the event name and the properties object. Both use DoNotTransfer because Java
		/// owns the incoming references.
		/// </summary>
		static void n_LogEvent_Ljava_lang_String_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_eventProperties)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			// The properties are wrapped as Org.Json.JSONObject, and a Java null gives null.
			global::Org.Json.JSONObject? eventProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_eventProperties, JniHandleOwnership.DoNotTransfer);
			__this.LogEvent (eventType, eventProperties);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEvent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject']]"
		[Register ("logEvent", "(Ljava/lang/String;Lorg/json/JSONObject;)V", "GetLogEvent_Ljava_lang_String_Lorg_json_JSONObject_Handler")]
		public virtual unsafe void LogEvent (string? eventType, global::Org.Json.JSONObject? eventProperties)
		{
			const string __id = "logEvent.(Ljava/lang/String;Lorg/json/JSONObject;)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_eventType);
				// The properties JSONObject already lives in Java, so its handle is passed
				// directly, or zero when it is null.
				__args [1] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for logEvent with properties and an outOfSession flag.
		/// </summary>
		static Delegate? cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Z;
#pragma warning disable 0169
		static Delegate GetLogEvent_Ljava_lang_String_Lorg_json_JSONObject_ZHandler ()
		{
			if (cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Z == null)
				cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_LogEvent_Ljava_lang_String_Lorg_json_JSONObject_Z);
			return cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Z;
		}

		/// <summary>
		/// Forwards the name, properties and outOfSession to the three-argument overload that ends
		/// in a bool.
		/// </summary>
		static void n_LogEvent_Ljava_lang_String_Lorg_json_JSONObject_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_eventProperties, bool outOfSession)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? eventProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_eventProperties, JniHandleOwnership.DoNotTransfer);
			__this.LogEvent (eventType, eventProperties, outOfSession);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEvent' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='boolean']]"
		[Register ("logEvent", "(Ljava/lang/String;Lorg/json/JSONObject;Z)V", "GetLogEvent_Ljava_lang_String_Lorg_json_JSONObject_ZHandler")]
		public virtual unsafe void LogEvent (string? eventType, global::Org.Json.JSONObject? eventProperties, bool outOfSession)
		{
			// Signature (String, JSONObject, boolean) returning void, so three slots.
			const string __id = "logEvent.(Ljava/lang/String;Lorg/json/JSONObject;Z)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				// Slot 2 holds the boolean for the trailing Z.
				__args [2] = new JniArgumentValue (outOfSession);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for logEvent with properties and groups. Both are JSONObject, and the
		/// key without Z keeps this overload apart from the boolean one.
		/// </summary>
		static Delegate? cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetLogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Handler ()
		{
			if (cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_ == null)
				cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_LogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_);
			return cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// The two JSONObject parameters arrive as separate handles and are wrapped one by one.
		/// </summary>
		static void n_LogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_eventProperties, IntPtr native_groups)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? eventProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_eventProperties, JniHandleOwnership.DoNotTransfer);
			// groups is wrapped the same way as the properties object.
			global::Org.Json.JSONObject? groups = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_groups, JniHandleOwnership.DoNotTransfer);
			__this.LogEvent (eventType, eventProperties, groups);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEvent' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='org.json.JSONObject']]"
		[Register ("logEvent", "(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;)V", "GetLogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Handler")]
		public virtual unsafe void LogEvent (string? eventType, global::Org.Json.JSONObject? eventProperties, global::Org.Json.JSONObject? groups)
		{
			const string __id = "logEvent.(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				// Groups go in slot 2, after properties, in the order the signature lists them.
				__args [2] = new JniArgumentValue ((groups == null) ? IntPtr.Zero : ((global::Java.Lang.Object) groups).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for logEvent(String, JSONObject, JSONObject, boolean).
		/// </summary>
		static Delegate? cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z;
#pragma warning disable 0169
		static Delegate GetLogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_ZHandler ()
		{
			if (cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z == null)
				cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_LogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z);
			return cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z;
		}

		/// <summary>
		/// Forwards the four values in signature order to the matching virtual overload.
		/// </summary>
		static void n_LogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_eventProperties, IntPtr native_groups, bool outOfSession)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? eventProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_eventProperties, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? groups = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_groups, JniHandleOwnership.DoNotTransfer);
			__this.LogEvent (eventType, eventProperties, groups, outOfSession);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEvent' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='org.json.JSONObject'] and parameter[4][@type='boolean']]"
		[Register ("logEvent", "(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;Z)V", "GetLogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_ZHandler")]
		public virtual unsafe void LogEvent (string? eventType, global::Org.Json.JSONObject? eventProperties, global::Org.Json.JSONObject? groups, bool outOfSession)
		{
			// Four slots: name, properties, groups, flag.
			const string __id = "logEvent.(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;Z)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				__args [2] = new JniArgumentValue ((groups == null) ? IntPtr.Zero : ((global::Java.Lang.Object) groups).Handle);
				// The boolean fills the last slot for the trailing Z.
				__args [3] = new JniArgumentValue (outOfSession);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for the five-argument logEvent. JZ at the end of its name stands for the
		/// long and boolean parameters.
		/// </summary>
		static Delegate? cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ;
#pragma warning disable 0169
		static Delegate GetLogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZHandler ()
		{
			if (cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ == null)
				cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, long, bool>) n_LogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ);
			return cb_logEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ;
		}

		/// <summary>
		/// timestamp arrives as a 64-bit long matching J, so it needs no conversion.
		/// </summary>
		static void n_LogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_eventProperties, IntPtr native_groups, long timestamp, bool outOfSession)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? eventProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_eventProperties, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? groups = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_groups, JniHandleOwnership.DoNotTransfer);
			__this.LogEvent (eventType, eventProperties, groups, timestamp, outOfSession);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEvent' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='org.json.JSONObject'] and parameter[4][@type='long'] and parameter[5][@type='boolean']]"
		[Register ("logEvent", "(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;JZ)V", "GetLogEvent_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZHandler")]
		public virtual unsafe void LogEvent (string? eventType, global::Org.Json.JSONObject? eventProperties, global::Org.Json.JSONObject? groups, long timestamp, bool outOfSession)
		{
			// Reading the key: Ljava/lang/String; is the event name, the two Lorg/json/JSONObject;
			// entries are properties and groups, J is the long timestamp, Z is the flag and V is a
			// void result. That gives five slots, indices 0 to 4.
			const string __id = "logEvent.(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;JZ)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				__args [2] = new JniArgumentValue ((groups == null) ? IntPtr.Zero : ((global::Java.Lang.Object) groups).Handle);
				// The long constructor of JniArgumentValue is chosen because timestamp is a long.
				// Changing the parameter to int would pack a JNI int and no longer match J.
				__args [3] = new JniArgumentValue (timestamp);
				// The flag goes in slot 4, the last of five.
				__args [4] = new JniArgumentValue (outOfSession);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for logEventSync(String). The logEventSync overloads mirror the logEvent
		/// ones one for one but call separate Java methods.
		/// </summary>
		static Delegate? cb_logEventSync_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetLogEventSync_Ljava_lang_String_Handler ()
		{
			if (cb_logEventSync_Ljava_lang_String_ == null)
				cb_logEventSync_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_LogEventSync_Ljava_lang_String_);
			return cb_logEventSync_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards the event name to the one-argument LogEventSync.
		/// </summary>
		static void n_LogEventSync_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			__this.LogEventSync (eventType);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEventSync' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("logEventSync", "(Ljava/lang/String;)V", "GetLogEventSync_Ljava_lang_String_Handler")]
		public virtual unsafe void LogEventSync (string? eventType)
		{
			// The key names logEventSync, so this reaches a different Java method from LogEvent
			// even though the signature text is the same.
			const string __id = "logEventSync.(Ljava/lang/String;)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_eventType);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for logEventSync(String, JSONObject).
		/// </summary>
		static Delegate? cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetLogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Handler ()
		{
			if (cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_ == null)
				cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_LogEventSync_Ljava_lang_String_Lorg_json_JSONObject_);
			return cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Converts the name and properties, then forwards them to the virtual overload.
		/// </summary>
		static void n_LogEventSync_Ljava_lang_String_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_eventProperties)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? eventProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_eventProperties, JniHandleOwnership.DoNotTransfer);
			__this.LogEventSync (eventType, eventProperties);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEventSync' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject']]"
		[Register ("logEventSync", "(Ljava/lang/String;Lorg/json/JSONObject;)V", "GetLogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Handler")]
		public virtual unsafe void LogEventSync (string? eventType, global::Org.Json.JSONObject? eventProperties)
		{
			// Two slots: the name string and the properties handle.
			const string __id = "logEventSync.(Ljava/lang/String;Lorg/json/JSONObject;)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for logEventSync with properties and a flag.
		/// </summary>
		static Delegate? cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Z;
#pragma warning disable 0169
		static Delegate GetLogEventSync_Ljava_lang_String_Lorg_json_JSONObject_ZHandler ()
		{
			if (cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Z == null)
				cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_LogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Z);
			return cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Z;
		}

		/// <summary>
		/// Forwards the name, properties and outOfSession in signature order.
		/// </summary>
		static void n_LogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_eventProperties, bool outOfSession)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? eventProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_eventProperties, JniHandleOwnership.DoNotTransfer);
			__this.LogEventSync (eventType, eventProperties, outOfSession);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEventSync' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='boolean']]"
		[Register ("logEventSync", "(Ljava/lang/String;Lorg/json/JSONObject;Z)V", "GetLogEventSync_Ljava_lang_String_Lorg_json_JSONObject_ZHandler")]
		public virtual unsafe void LogEventSync (string? eventType, global::Org.Json.JSONObject? eventProperties, bool outOfSession)
		{
			// String, JSONObject, boolean: three slots with the flag last.
			const string __id = "logEventSync.(Ljava/lang/String;Lorg/json/JSONObject;Z)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				__args [2] = new JniArgumentValue (outOfSession);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for logEventSync with properties and groups.
		/// </summary>
		static Delegate? cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetLogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Handler ()
		{
			if (cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_ == null)
				cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_LogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_);
			return cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Wraps both JSONObject arguments before forwarding them.
		/// </summary>
		static void n_LogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_eventProperties, IntPtr native_groups)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? eventProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_eventProperties, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? groups = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_groups, JniHandleOwnership.DoNotTransfer);
			__this.LogEventSync (eventType, eventProperties, groups);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEventSync' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='org.json.JSONObject']]"
		[Register ("logEventSync", "(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;)V", "GetLogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Handler")]
		public virtual unsafe void LogEventSync (string? eventType, global::Org.Json.JSONObject? eventProperties, global::Org.Json.JSONObject? groups)
		{
			// Three object-typed slots, of which only the first needs a temporary string.
			const string __id = "logEventSync.(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				__args [2] = new JniArgumentValue ((groups == null) ? IntPtr.Zero : ((global::Java.Lang.Object) groups).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for logEventSync with groups and a flag.
		/// </summary>
		static Delegate? cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z;
#pragma warning disable 0169
		static Delegate GetLogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_ZHandler ()
		{
			if (cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z == null)
				cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_LogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z);
			return cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z;
		}

		/// <summary>
		/// Forwards the four values in signature order.
		/// </summary>
		static void n_LogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_eventProperties, IntPtr native_groups, bool outOfSession)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? eventProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_eventProperties, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? groups = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_groups, JniHandleOwnership.DoNotTransfer);
			__this.LogEventSync (eventType, eventProperties, groups, outOfSession);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEventSync' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='org.json.JSONObject'] and parameter[4][@type='boolean']]"
		[Register ("logEventSync", "(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;Z)V", "GetLogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_ZHandler")]
		public virtual unsafe void LogEventSync (string? eventType, global::Org.Json.JSONObject? eventProperties, global::Org.Json.JSONObject? groups, bool outOfSession)
		{
			// Four slots, ending in the boolean.
			const string __id = "logEventSync.(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;Z)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				__args [2] = new JniArgumentValue ((groups == null) ? IntPtr.Zero : ((global::Java.Lang.Object) groups).Handle);
				__args [3] = new JniArgumentValue (outOfSession);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for the five-argument logEventSync with a timestamp and a flag.
		/// </summary>
		static Delegate? cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ;
#pragma warning disable 0169
		static Delegate GetLogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZHandler ()
		{
			if (cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ == null)
				cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, long, bool>) n_LogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ);
			return cb_logEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ;
		}

		/// <summary>
		/// timestamp and outOfSession arrive as primitives, so only the three object handles are
		/// wrapped.
		/// </summary>
		static void n_LogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventType, IntPtr native_eventProperties, IntPtr native_groups, long timestamp, bool outOfSession)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventType = JNIEnv.GetString (native_eventType, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? eventProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_eventProperties, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? groups = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_groups, JniHandleOwnership.DoNotTransfer);
			__this.LogEventSync (eventType, eventProperties, groups, timestamp, outOfSession);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logEventSync' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='org.json.JSONObject'] and parameter[4][@type='long'] and parameter[5][@type='boolean']]"
		[Register ("logEventSync", "(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;JZ)V", "GetLogEventSync_Ljava_lang_String_Lorg_json_JSONObject_Lorg_json_JSONObject_JZHandler")]
		public virtual unsafe void LogEventSync (string? eventType, global::Org.Json.JSONObject? eventProperties, global::Org.Json.JSONObject? groups, long timestamp, bool outOfSession)
		{
			// Same parameter list as the five-argument LogEvent: String, JSONObject, JSONObject,
			// J, Z.
			const string __id = "logEventSync.(Ljava/lang/String;Lorg/json/JSONObject;Lorg/json/JSONObject;JZ)V";
			IntPtr native_eventType = JNIEnv.NewString (eventType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_eventType);
				__args [1] = new JniArgumentValue ((eventProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventProperties).Handle);
				__args [2] = new JniArgumentValue ((groups == null) ? IntPtr.Zero : ((global::Java.Lang.Object) groups).Handle);
				// The timestamp sits at slot 3 as a JNI long.
				__args [3] = new JniArgumentValue (timestamp);
				__args [4] = new JniArgumentValue (outOfSession);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_eventType);
			}
		}

		/// <summary>
		/// Cached delegate for logRevenue(double).
		/// </summary>
		static Delegate? cb_logRevenue_D;
#pragma warning disable 0169
		static Delegate GetLogRevenue_DHandler ()
		{
			if (cb_logRevenue_D == null)
				cb_logRevenue_D = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double>) n_LogRevenue_D);
			return cb_logRevenue_D;
		}

		/// <summary>
		/// amount arrives as a double (JNI D) and is forwarded without conversion.
		/// </summary>
		static void n_LogRevenue_D (IntPtr jnienv, IntPtr native__this, double amount)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.LogRevenue (amount);
		}
#pragma warning restore 0169

		/// <summary>
		/// Obsolete: C# callers get a warning, but the call still reaches Java.
		/// </summary>
		[global::System.Obsolete ("deprecated")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logRevenue' and count(parameter)=1 and parameter[1][@type='double']]"
		[Register ("logRevenue", "(D)V", "GetLogRevenue_DHandler")]
		public virtual unsafe void LogRevenue (double amount)
		{
			// D in "(D)V" is JNI's code for double, so there is one slot.
			const string __id = "logRevenue.(D)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Packs the amount as a JNI double to match D.
				__args [0] = new JniArgumentValue (amount);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for logRevenue(String, int, double). ID in the name stands for the int
		/// and double codes.
		/// </summary>
		static Delegate? cb_logRevenue_Ljava_lang_String_ID;
#pragma warning disable 0169
		static Delegate GetLogRevenue_Ljava_lang_String_IDHandler ()
		{
			if (cb_logRevenue_Ljava_lang_String_ID == null)
				cb_logRevenue_Ljava_lang_String_ID = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, double>) n_LogRevenue_Ljava_lang_String_ID);
			return cb_logRevenue_Ljava_lang_String_ID;
		}

		/// <summary>
		/// quantity and price cross as primitives, so only the product id string is converted.
		/// </summary>
		static void n_LogRevenue_Ljava_lang_String_ID (IntPtr jnienv, IntPtr native__this, IntPtr native_productId, int quantity, double price)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? productId = JNIEnv.GetString (native_productId, JniHandleOwnership.DoNotTransfer);
			__this.LogRevenue (productId, quantity, price);
		}
#pragma warning restore 0169

		/// <summary>
		/// Also obsolete, like the one-argument logRevenue.
		/// </summary>
		[global::System.Obsolete ("deprecated")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logRevenue' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='double']]"
		[Register ("logRevenue", "(Ljava/lang/String;ID)V", "GetLogRevenue_Ljava_lang_String_IDHandler")]
		public virtual unsafe void LogRevenue (string? productId, int quantity, double price)
		{
			const string __id = "logRevenue.(Ljava/lang/String;ID)V";
			IntPtr native_productId = JNIEnv.NewString (productId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_productId);
				// Slot 1 packs the quantity as a JNI int.
				__args [1] = new JniArgumentValue (quantity);
				// Slot 2 packs the price as a JNI double.
				__args [2] = new JniArgumentValue (price);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_productId);
			}
		}

		/// <summary>
		/// Cached delegate for the five-argument logRevenue with receipt and receipt-signature
		/// strings.
		/// </summary>
		static Delegate? cb_logRevenue_Ljava_lang_String_IDLjava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetLogRevenue_Ljava_lang_String_IDLjava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_logRevenue_Ljava_lang_String_IDLjava_lang_String_Ljava_lang_String_ == null)
				cb_logRevenue_Ljava_lang_String_IDLjava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, double, IntPtr, IntPtr>) n_LogRevenue_Ljava_lang_String_IDLjava_lang_String_Ljava_lang_String_);
			return cb_logRevenue_Ljava_lang_String_IDLjava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Three of the five parameters are strings, each copied without freeing the Java caller's
		/// reference.
		/// </summary>
		static void n_LogRevenue_Ljava_lang_String_IDLjava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_productId, int quantity, double price, IntPtr native_receipt, IntPtr native_receiptSignature)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? productId = JNIEnv.GetString (native_productId, JniHandleOwnership.DoNotTransfer);
			string? receipt = JNIEnv.GetString (native_receipt, JniHandleOwnership.DoNotTransfer);
			string? receiptSignature = JNIEnv.GetString (native_receiptSignature, JniHandleOwnership.DoNotTransfer);
			__this.LogRevenue (productId, quantity, price, receipt, receiptSignature);
		}
#pragma warning restore 0169

		/// <summary>
		/// Obsolete like the other logRevenue overloads.
		/// </summary>
		[global::System.Obsolete ("deprecated")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logRevenue' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='double'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String']]"
		[Register ("logRevenue", "(Ljava/lang/String;IDLjava/lang/String;Ljava/lang/String;)V", "GetLogRevenue_Ljava_lang_String_IDLjava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void LogRevenue (string? productId, int quantity, double price, string? receipt, string? receiptSignature)
		{
			// The signature reads String, I, D, String, String: product id at 0, quantity at 1,
			// price at 2, receipt at 3 and receipt signature at 4.
			const string __id = "logRevenue.(Ljava/lang/String;IDLjava/lang/String;Ljava/lang/String;)V";
			IntPtr native_productId = JNIEnv.NewString (productId);
			IntPtr native_receipt = JNIEnv.NewString (receipt);
			// Three temporary strings are made, one per string parameter, and each is deleted in
			// the finally block.
			IntPtr native_receiptSignature = JNIEnv.NewString (receiptSignature);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_productId);
				__args [1] = new JniArgumentValue (quantity);
				__args [2] = new JniArgumentValue (price);
				__args [3] = new JniArgumentValue (native_receipt);
				// The receipt signature goes in the last slot.
				__args [4] = new JniArgumentValue (native_receiptSignature);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the three strings created above, on both the success and the exception
				// paths.
				JNIEnv.DeleteLocalRef (native_productId);
				JNIEnv.DeleteLocalRef (native_receipt);
				JNIEnv.DeleteLocalRef (native_receiptSignature);
			}
		}

		/// <summary>
		/// Cached delegate for logRevenueV2(Revenue).
		/// </summary>
		static Delegate? cb_logRevenueV2_Lcom_amplitude_api_Revenue_;
#pragma warning disable 0169
		static Delegate GetLogRevenueV2_Lcom_amplitude_api_Revenue_Handler ()
		{
			if (cb_logRevenueV2_Lcom_amplitude_api_Revenue_ == null)
				cb_logRevenueV2_Lcom_amplitude_api_Revenue_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_LogRevenueV2_Lcom_amplitude_api_Revenue_);
			return cb_logRevenueV2_Lcom_amplitude_api_Revenue_;
		}

		/// <summary>
		/// Callback that forwards a Revenue object from Java to the virtual LogRevenueV2.
		/// </summary>
		static void n_LogRevenueV2_Lcom_amplitude_api_Revenue_ (IntPtr jnienv, IntPtr native__this, IntPtr native_revenue)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Revenue is wrapped as a managed peer, and null maps to null.
			global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue? revenue = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue> (native_revenue, JniHandleOwnership.DoNotTransfer);
			__this.LogRevenueV2 (revenue);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='logRevenueV2' and count(parameter)=1 and parameter[1][@type='com.amplitude.api.Revenue']]"
		[Register ("logRevenueV2", "(Lcom/amplitude/api/Revenue;)V", "GetLogRevenueV2_Lcom_amplitude_api_Revenue_Handler")]
		public virtual unsafe void LogRevenueV2 (global::Welrito.Mobile.AmplitudeBindings.Droid.Revenue? revenue)
		{
			const string __id = "logRevenueV2.(Lcom/amplitude/api/Revenue;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Revenue is a bound Java type, so its handle is passed directly, or zero when it
				// is null.
				__args [0] = new JniArgumentValue ((revenue == null) ? IntPtr.Zero : revenue.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for regenerateDeviceId.
		/// </summary>
		static Delegate? cb_regenerateDeviceId;
#pragma warning disable 0169
		static Delegate GetRegenerateDeviceIdHandler ()
		{
			if (cb_regenerateDeviceId == null)
				cb_regenerateDeviceId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_RegenerateDeviceId);
			return cb_regenerateDeviceId;
		}

		/// <summary>
		/// Returns the result of the virtual RegenerateDeviceId to Java as a new local reference.
		/// </summary>
		static IntPtr n_RegenerateDeviceId (IntPtr jnienv, IntPtr native__this)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.RegenerateDeviceId ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='regenerateDeviceId' and count(parameter)=0]"
		[Register ("regenerateDeviceId", "()Lcom/amplitude/api/AmplitudeClient;", "GetRegenerateDeviceIdHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient RegenerateDeviceId ()
		{
			// No parameters and a client result.
			const string __id = "regenerateDeviceId.()Lcom/amplitude/api/AmplitudeClient;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned client and frees its local reference.
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setDeviceId(String).
		/// </summary>
		static Delegate? cb_setDeviceId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetDeviceId_Ljava_lang_String_Handler ()
		{
			if (cb_setDeviceId_Ljava_lang_String_ == null)
				cb_setDeviceId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetDeviceId_Ljava_lang_String_);
			return cb_setDeviceId_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for setDeviceId. The returned client goes back to Java as a local reference.
		/// </summary>
		static IntPtr n_SetDeviceId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deviceId)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? deviceId = JNIEnv.GetString (native_deviceId, JniHandleOwnership.DoNotTransfer);
			// The ! hides nullability only. A Java null device id reaches SetDeviceId as null.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetDeviceId (deviceId!));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setDeviceId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setDeviceId", "(Ljava/lang/String;)Lcom/amplitude/api/AmplitudeClient;", "GetSetDeviceId_Ljava_lang_String_Handler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetDeviceId (string? deviceId)
		{
			// One String parameter and a client result.
			const string __id = "setDeviceId.(Ljava/lang/String;)Lcom/amplitude/api/AmplitudeClient;";
			IntPtr native_deviceId = JNIEnv.NewString (deviceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_deviceId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned client without a null check.
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Deletes the temporary device-id string.
				JNIEnv.DeleteLocalRef (native_deviceId);
			}
		}

		/// <summary>
		/// Cached delegate for setEventMaxCount(int).
		/// </summary>
		static Delegate? cb_setEventMaxCount_I;
#pragma warning disable 0169
		static Delegate GetSetEventMaxCount_IHandler ()
		{
			if (cb_setEventMaxCount_I == null)
				cb_setEventMaxCount_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetEventMaxCount_I);
			return cb_setEventMaxCount_I;
		}

		/// <summary>
		/// The count arrives unchanged as a JNI int (I).
		/// </summary>
		static IntPtr n_SetEventMaxCount_I (IntPtr jnienv, IntPtr native__this, int eventMaxCount)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetEventMaxCount (eventMaxCount));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setEventMaxCount' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setEventMaxCount", "(I)Lcom/amplitude/api/AmplitudeClient;", "GetSetEventMaxCount_IHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetEventMaxCount (int eventMaxCount)
		{
			// (I) means one int parameter, and the result is a client.
			const string __id = "setEventMaxCount.(I)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Packs the count as a JNI int. The C# int and Java int are both 32 bits, so no
				// value is narrowed.
				__args [0] = new JniArgumentValue (eventMaxCount);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setEventUploadMaxBatchSize(int).
		/// </summary>
		static Delegate? cb_setEventUploadMaxBatchSize_I;
#pragma warning disable 0169
		static Delegate GetSetEventUploadMaxBatchSize_IHandler ()
		{
			if (cb_setEventUploadMaxBatchSize_I == null)
				cb_setEventUploadMaxBatchSize_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetEventUploadMaxBatchSize_I);
			return cb_setEventUploadMaxBatchSize_I;
		}

		/// <summary>
		/// Forwards the batch size to the virtual method and returns its client to Java.
		/// </summary>
		static IntPtr n_SetEventUploadMaxBatchSize_I (IntPtr jnienv, IntPtr native__this, int eventUploadMaxBatchSize)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetEventUploadMaxBatchSize (eventUploadMaxBatchSize));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setEventUploadMaxBatchSize' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setEventUploadMaxBatchSize", "(I)Lcom/amplitude/api/AmplitudeClient;", "GetSetEventUploadMaxBatchSize_IHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetEventUploadMaxBatchSize (int eventUploadMaxBatchSize)
		{
			// One int parameter and a client result, the same shape as setEventMaxCount.
			const string __id = "setEventUploadMaxBatchSize.(I)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (eventUploadMaxBatchSize);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setEventUploadPeriodMillis(int).
		/// </summary>
		static Delegate? cb_setEventUploadPeriodMillis_I;
#pragma warning disable 0169
		static Delegate GetSetEventUploadPeriodMillis_IHandler ()
		{
			if (cb_setEventUploadPeriodMillis_I == null)
				cb_setEventUploadPeriodMillis_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetEventUploadPeriodMillis_I);
			return cb_setEventUploadPeriodMillis_I;
		}

		/// <summary>
		/// The period arrives as an int of milliseconds and is forwarded unchanged.
		/// </summary>
		static IntPtr n_SetEventUploadPeriodMillis_I (IntPtr jnienv, IntPtr native__this, int eventUploadPeriodMillis)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetEventUploadPeriodMillis (eventUploadPeriodMillis));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setEventUploadPeriodMillis' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setEventUploadPeriodMillis", "(I)Lcom/amplitude/api/AmplitudeClient;", "GetSetEventUploadPeriodMillis_IHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetEventUploadPeriodMillis (int eventUploadPeriodMillis)
		{
			// The parameter is an int, so the largest period it can express is 2147483647 ms,
			// roughly 24.8 days. Compare the J-typed session settings below.
			const string __id = "setEventUploadPeriodMillis.(I)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (eventUploadPeriodMillis);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setEventUploadThreshold(int).
		/// </summary>
		static Delegate? cb_setEventUploadThreshold_I;
#pragma warning disable 0169
		static Delegate GetSetEventUploadThreshold_IHandler ()
		{
			if (cb_setEventUploadThreshold_I == null)
				cb_setEventUploadThreshold_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetEventUploadThreshold_I);
			return cb_setEventUploadThreshold_I;
		}

		/// <summary>
		/// Forwards the threshold and returns the resulting client as a local reference.
		/// </summary>
		static IntPtr n_SetEventUploadThreshold_I (IntPtr jnienv, IntPtr native__this, int eventUploadThreshold)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetEventUploadThreshold (eventUploadThreshold));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setEventUploadThreshold' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setEventUploadThreshold", "(I)Lcom/amplitude/api/AmplitudeClient;", "GetSetEventUploadThreshold_IHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetEventUploadThreshold (int eventUploadThreshold)
		{
			// One int slot and a client result.
			const string __id = "setEventUploadThreshold.(I)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (eventUploadThreshold);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setFlushEventsOnClose(boolean).
		/// </summary>
		static Delegate? cb_setFlushEventsOnClose_Z;
#pragma warning disable 0169
		static Delegate GetSetFlushEventsOnClose_ZHandler ()
		{
			if (cb_setFlushEventsOnClose_Z == null)
				cb_setFlushEventsOnClose_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetFlushEventsOnClose_Z);
			return cb_setFlushEventsOnClose_Z;
		}

		/// <summary>
		/// Forwards the flag and hands the returned client back to Java.
		/// </summary>
		static IntPtr n_SetFlushEventsOnClose_Z (IntPtr jnienv, IntPtr native__this, bool flushEventsOnClose)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetFlushEventsOnClose (flushEventsOnClose));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setFlushEventsOnClose' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setFlushEventsOnClose", "(Z)Lcom/amplitude/api/AmplitudeClient;", "GetSetFlushEventsOnClose_ZHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetFlushEventsOnClose (bool flushEventsOnClose)
		{
			// (Z) signature, so one boolean slot.
			const string __id = "setFlushEventsOnClose.(Z)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (flushEventsOnClose);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setGroup(String, Object).
		/// </summary>
		static Delegate? cb_setGroup_Ljava_lang_String_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetSetGroup_Ljava_lang_String_Ljava_lang_Object_Handler ()
		{
			if (cb_setGroup_Ljava_lang_String_Ljava_lang_Object_ == null)
				cb_setGroup_Ljava_lang_String_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetGroup_Ljava_lang_String_Ljava_lang_Object_);
			return cb_setGroup_Ljava_lang_String_Ljava_lang_Object_;
		}

		/// <summary>
		/// Callback taking a group type string and a group name of any Java type.
		/// </summary>
		static void n_SetGroup_Ljava_lang_String_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groupType, IntPtr native_groupName)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? groupType = JNIEnv.GetString (native_groupType, JniHandleOwnership.DoNotTransfer);
			// The group name wraps as a plain Java.Lang.Object because the Java parameter is typed
			// java.lang.Object.
			global::Java.Lang.Object? groupName = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_groupName, JniHandleOwnership.DoNotTransfer);
			__this.SetGroup (groupType, groupName);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setGroup' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object']]"
		[Register ("setGroup", "(Ljava/lang/String;Ljava/lang/Object;)V", "GetSetGroup_Ljava_lang_String_Ljava_lang_Object_Handler")]
		public virtual unsafe void SetGroup (string? groupType, global::Java.Lang.Object? groupName)
		{
			// Signature (String, Object) returning void, so two slots, with only the string
			// needing a temporary.
			const string __id = "setGroup.(Ljava/lang/String;Ljava/lang/Object;)V";
			IntPtr native_groupType = JNIEnv.NewString (groupType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_groupType);
				// Passes groupName's existing handle, or zero for null. Callers pass a Java object
				// wrapper, for example a Java.Lang.String, rather than a C# string.
				__args [1] = new JniArgumentValue ((groupName == null) ? IntPtr.Zero : groupName.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_groupType);
			}
		}

		/// <summary>
		/// Cached delegate for setLogLevel(int).
		/// </summary>
		static Delegate? cb_setLogLevel_I;
#pragma warning disable 0169
		static Delegate GetSetLogLevel_IHandler ()
		{
			if (cb_setLogLevel_I == null)
				cb_setLogLevel_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetLogLevel_I);
			return cb_setLogLevel_I;
		}

		/// <summary>
		/// Forwards the level as given. This code performs no range check.
		/// </summary>
		static IntPtr n_SetLogLevel_I (IntPtr jnienv, IntPtr native__this, int logLevel)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetLogLevel (logLevel));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setLogLevel' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setLogLevel", "(I)Lcom/amplitude/api/AmplitudeClient;", "GetSetLogLevel_IHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetLogLevel (int logLevel)
		{
			// One int parameter and a client result.
			const string __id = "setLogLevel.(I)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Packs the level as a JNI int.
				__args [0] = new JniArgumentValue (logLevel);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setMinTimeBetweenSessionsMillis(long).
		/// </summary>
		static Delegate? cb_setMinTimeBetweenSessionsMillis_J;
#pragma warning disable 0169
		static Delegate GetSetMinTimeBetweenSessionsMillis_JHandler ()
		{
			if (cb_setMinTimeBetweenSessionsMillis_J == null)
				cb_setMinTimeBetweenSessionsMillis_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_SetMinTimeBetweenSessionsMillis_J);
			return cb_setMinTimeBetweenSessionsMillis_J;
		}

		/// <summary>
		/// The duration arrives as a 64-bit long (J).
		/// </summary>
		static IntPtr n_SetMinTimeBetweenSessionsMillis_J (IntPtr jnienv, IntPtr native__this, long minTimeBetweenSessionsMillis)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetMinTimeBetweenSessionsMillis (minTimeBetweenSessionsMillis));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setMinTimeBetweenSessionsMillis' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setMinTimeBetweenSessionsMillis", "(J)Lcom/amplitude/api/AmplitudeClient;", "GetSetMinTimeBetweenSessionsMillis_JHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetMinTimeBetweenSessionsMillis (long minTimeBetweenSessionsMillis)
		{
			// J in "(J)" means a long parameter, unlike the int upload period, so durations beyond
			// the int range fit here.
			const string __id = "setMinTimeBetweenSessionsMillis.(J)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The long constructor of JniArgumentValue matches J.
				__args [0] = new JniArgumentValue (minTimeBetweenSessionsMillis);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setOffline(boolean).
		/// </summary>
		static Delegate? cb_setOffline_Z;
#pragma warning disable 0169
		static Delegate GetSetOffline_ZHandler ()
		{
			if (cb_setOffline_Z == null)
				cb_setOffline_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetOffline_Z);
			return cb_setOffline_Z;
		}

		/// <summary>
		/// Forwards the flag and returns the client to Java.
		/// </summary>
		static IntPtr n_SetOffline_Z (IntPtr jnienv, IntPtr native__this, bool offline)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetOffline (offline));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setOffline' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setOffline", "(Z)Lcom/amplitude/api/AmplitudeClient;", "GetSetOffline_ZHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetOffline (bool offline)
		{
			// One boolean slot for (Z).
			const string __id = "setOffline.(Z)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (offline);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setOptOut(boolean).
		/// </summary>
		static Delegate? cb_setOptOut_Z;
#pragma warning disable 0169
		static Delegate GetSetOptOut_ZHandler ()
		{
			if (cb_setOptOut_Z == null)
				cb_setOptOut_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetOptOut_Z);
			return cb_setOptOut_Z;
		}

		/// <summary>
		/// Forwards the flag to the virtual SetOptOut, where an override can run.
		/// </summary>
		static IntPtr n_SetOptOut_Z (IntPtr jnienv, IntPtr native__this, bool optOut)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetOptOut (optOut));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setOptOut' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setOptOut", "(Z)Lcom/amplitude/api/AmplitudeClient;", "GetSetOptOut_ZHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetOptOut (bool optOut)
		{
			// One boolean slot and a client result.
			const string __id = "setOptOut.(Z)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (optOut);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setSessionTimeoutMillis(long).
		/// </summary>
		static Delegate? cb_setSessionTimeoutMillis_J;
#pragma warning disable 0169
		static Delegate GetSetSessionTimeoutMillis_JHandler ()
		{
			if (cb_setSessionTimeoutMillis_J == null)
				cb_setSessionTimeoutMillis_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_SetSessionTimeoutMillis_J);
			return cb_setSessionTimeoutMillis_J;
		}

		/// <summary>
		/// The timeout arrives as a long and is forwarded unchanged.
		/// </summary>
		static IntPtr n_SetSessionTimeoutMillis_J (IntPtr jnienv, IntPtr native__this, long sessionTimeoutMillis)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetSessionTimeoutMillis (sessionTimeoutMillis));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setSessionTimeoutMillis' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setSessionTimeoutMillis", "(J)Lcom/amplitude/api/AmplitudeClient;", "GetSetSessionTimeoutMillis_JHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetSessionTimeoutMillis (long sessionTimeoutMillis)
		{
			// (J) means one long parameter.
			const string __id = "setSessionTimeoutMillis.(J)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Packs the timeout as a JNI long.
				__args [0] = new JniArgumentValue (sessionTimeoutMillis);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setTrackingOptions(TrackingOptions).
		/// </summary>
		static Delegate? cb_setTrackingOptions_Lcom_amplitude_api_TrackingOptions_;
#pragma warning disable 0169
		static Delegate GetSetTrackingOptions_Lcom_amplitude_api_TrackingOptions_Handler ()
		{
			if (cb_setTrackingOptions_Lcom_amplitude_api_TrackingOptions_ == null)
				cb_setTrackingOptions_Lcom_amplitude_api_TrackingOptions_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetTrackingOptions_Lcom_amplitude_api_TrackingOptions_);
			return cb_setTrackingOptions_Lcom_amplitude_api_TrackingOptions_;
		}

		/// <summary>
		/// Callback that wraps the incoming TrackingOptions and forwards it to the virtual
		/// overload.
		/// </summary>
		static IntPtr n_SetTrackingOptions_Lcom_amplitude_api_TrackingOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_trackingOptions)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A Java null gives a null TrackingOptions, which is forwarded unchanged.
			global::Welrito.Mobile.AmplitudeBindings.Droid.TrackingOptions? trackingOptions = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.TrackingOptions> (native_trackingOptions, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetTrackingOptions (trackingOptions));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setTrackingOptions' and count(parameter)=1 and parameter[1][@type='com.amplitude.api.TrackingOptions']]"
		[Register ("setTrackingOptions", "(Lcom/amplitude/api/TrackingOptions;)Lcom/amplitude/api/AmplitudeClient;", "GetSetTrackingOptions_Lcom_amplitude_api_TrackingOptions_Handler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetTrackingOptions (global::Welrito.Mobile.AmplitudeBindings.Droid.TrackingOptions? trackingOptions)
		{
			// One com/amplitude/api/TrackingOptions parameter and a client result.
			const string __id = "setTrackingOptions.(Lcom/amplitude/api/TrackingOptions;)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passes the options' handle, or zero when it is null.
				__args [0] = new JniArgumentValue ((trackingOptions == null) ? IntPtr.Zero : trackingOptions.Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setUserId(String).
		/// </summary>
		static Delegate? cb_setUserId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetUserId_Ljava_lang_String_Handler ()
		{
			if (cb_setUserId_Ljava_lang_String_ == null)
				cb_setUserId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetUserId_Ljava_lang_String_);
			return cb_setUserId_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for the one-argument setUserId. The user id is forwarded without !, since the
		/// overload accepts null.
		/// </summary>
		static IntPtr n_SetUserId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userId)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetUserId (userId));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setUserId", "(Ljava/lang/String;)Lcom/amplitude/api/AmplitudeClient;", "GetSetUserId_Ljava_lang_String_Handler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetUserId (string? userId)
		{
			// One String parameter and a client result.
			const string __id = "setUserId.(Ljava/lang/String;)Lcom/amplitude/api/AmplitudeClient;";
			// Temporary Java string for the user id, created before the try block so the finally
			// block can delete it.
			IntPtr native_userId = JNIEnv.NewString (userId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_userId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Deletes the temporary user-id string.
				JNIEnv.DeleteLocalRef (native_userId);
			}
		}

		/// <summary>
		/// Cached delegate for setUserId(String, boolean).
		/// </summary>
		static Delegate? cb_setUserId_Ljava_lang_String_Z;
#pragma warning disable 0169
		static Delegate GetSetUserId_Ljava_lang_String_ZHandler ()
		{
			if (cb_setUserId_Ljava_lang_String_Z == null)
				cb_setUserId_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool, IntPtr>) n_SetUserId_Ljava_lang_String_Z);
			return cb_setUserId_Ljava_lang_String_Z;
		}

		/// <summary>
		/// Forwards the user id and the startNewSession flag to the two-argument overload.
		/// </summary>
		static IntPtr n_SetUserId_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_userId, bool startNewSession)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? userId = JNIEnv.GetString (native_userId, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetUserId (userId, startNewSession));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setUserId' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("setUserId", "(Ljava/lang/String;Z)Lcom/amplitude/api/AmplitudeClient;", "GetSetUserId_Ljava_lang_String_ZHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient SetUserId (string? userId, bool startNewSession)
		{
			// The trailing Z adds the flag after the string, so two slots.
			const string __id = "setUserId.(Ljava/lang/String;Z)Lcom/amplitude/api/AmplitudeClient;";
			IntPtr native_userId = JNIEnv.NewString (userId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_userId);
				// Slot 1 carries startNewSession as a JNI boolean.
				__args [1] = new JniArgumentValue (startNewSession);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_userId);
			}
		}

		/// <summary>
		/// Cached delegate for setUserProperties(JSONObject).
		/// </summary>
		static Delegate? cb_setUserProperties_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetSetUserProperties_Lorg_json_JSONObject_Handler ()
		{
			if (cb_setUserProperties_Lorg_json_JSONObject_ == null)
				cb_setUserProperties_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetUserProperties_Lorg_json_JSONObject_);
			return cb_setUserProperties_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Callback that wraps the properties object and forwards it.
		/// </summary>
		static void n_SetUserProperties_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userProperties)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONObject? userProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_userProperties, JniHandleOwnership.DoNotTransfer);
			__this.SetUserProperties (userProperties);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setUserProperties' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[Register ("setUserProperties", "(Lorg/json/JSONObject;)V", "GetSetUserProperties_Lorg_json_JSONObject_Handler")]
		public virtual unsafe void SetUserProperties (global::Org.Json.JSONObject? userProperties)
		{
			// One JSONObject parameter and a void result.
			const string __id = "setUserProperties.(Lorg/json/JSONObject;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passes the JSONObject's handle, or zero when it is null.
				__args [0] = new JniArgumentValue ((userProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) userProperties).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setUserProperties(JSONObject, boolean).
		/// </summary>
		static Delegate? cb_setUserProperties_Lorg_json_JSONObject_Z;
#pragma warning disable 0169
		static Delegate GetSetUserProperties_Lorg_json_JSONObject_ZHandler ()
		{
			if (cb_setUserProperties_Lorg_json_JSONObject_Z == null)
				cb_setUserProperties_Lorg_json_JSONObject_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_SetUserProperties_Lorg_json_JSONObject_Z);
			return cb_setUserProperties_Lorg_json_JSONObject_Z;
		}

		/// <summary>
		/// Forwards the properties and the replace flag to the two-argument overload.
		/// </summary>
		static void n_SetUserProperties_Lorg_json_JSONObject_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_userProperties, bool replace)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONObject? userProperties = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_userProperties, JniHandleOwnership.DoNotTransfer);
			__this.SetUserProperties (userProperties, replace);
		}
#pragma warning restore 0169

		/// <summary>
		/// Obsolete, so call sites get a compiler warning.
		/// </summary>
		[global::System.Obsolete ("deprecated")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='setUserProperties' and count(parameter)=2 and parameter[1][@type='org.json.JSONObject'] and parameter[2][@type='boolean']]"
		[Register ("setUserProperties", "(Lorg/json/JSONObject;Z)V", "GetSetUserProperties_Lorg_json_JSONObject_ZHandler")]
		public virtual unsafe void SetUserProperties (global::Org.Json.JSONObject? userProperties, bool replace)
		{
			// JSONObject then Z: two slots, with the flag at index 1.
			const string __id = "setUserProperties.(Lorg/json/JSONObject;Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((userProperties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) userProperties).Handle);
				__args [1] = new JniArgumentValue (replace);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for trackSessionEvents(boolean).
		/// </summary>
		static Delegate? cb_trackSessionEvents_Z;
#pragma warning disable 0169
		static Delegate GetTrackSessionEvents_ZHandler ()
		{
			if (cb_trackSessionEvents_Z == null)
				cb_trackSessionEvents_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_TrackSessionEvents_Z);
			return cb_trackSessionEvents_Z;
		}

		/// <summary>
		/// Forwards the flag and returns the client to Java as a local reference.
		/// </summary>
		static IntPtr n_TrackSessionEvents_Z (IntPtr jnienv, IntPtr native__this, bool trackingSessionEvents)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.TrackSessionEvents (trackingSessionEvents));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='trackSessionEvents' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("trackSessionEvents", "(Z)Lcom/amplitude/api/AmplitudeClient;", "GetTrackSessionEvents_ZHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient TrackSessionEvents (bool trackingSessionEvents)
		{
			// One boolean slot and a client result.
			const string __id = "trackSessionEvents.(Z)Lcom/amplitude/api/AmplitudeClient;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (trackingSessionEvents);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for truncate(String).
		/// </summary>
		static Delegate? cb_truncate_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetTruncate_Ljava_lang_String_Handler ()
		{
			if (cb_truncate_Ljava_lang_String_ == null)
				cb_truncate_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Truncate_Ljava_lang_String_);
			return cb_truncate_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for the string overload of truncate, which returns a string rather than a
		/// client.
		/// </summary>
		static IntPtr n_Truncate_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
			// Unlike the callbacks that return a client, the string result goes back through
			// NewString, which makes a new Java string local reference for Java to own.
			IntPtr __ret = JNIEnv.NewString (__this.Truncate (value!));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='truncate' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("truncate", "(Ljava/lang/String;)Ljava/lang/String;", "GetTruncate_Ljava_lang_String_Handler")]
		public virtual unsafe string? Truncate (string? value)
		{
			// Key "(Ljava/lang/String;)Ljava/lang/String;": one String in, one String out.
			const string __id = "truncate.(Ljava/lang/String;)Ljava/lang/String;";
			IntPtr native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Converts the Java result into a managed string and frees its local reference. A
				// Java null gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes the argument string. The returned string was already freed by GetString.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Cached delegate for truncate(JSONArray).
		/// </summary>
		static Delegate? cb_truncate_Lorg_json_JSONArray_;
#pragma warning disable 0169
		static Delegate GetTruncate_Lorg_json_JSONArray_Handler ()
		{
			if (cb_truncate_Lorg_json_JSONArray_ == null)
				cb_truncate_Lorg_json_JSONArray_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Truncate_Lorg_json_JSONArray_);
			return cb_truncate_Lorg_json_JSONArray_;
		}

		/// <summary>
		/// Callback that wraps the array, calls the virtual overload and returns its array to Java.
		/// </summary>
		static IntPtr n_Truncate_Lorg_json_JSONArray_ (IntPtr jnienv, IntPtr native__this, IntPtr native_array)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONArray? array = global::Java.Lang.Object.GetObject<global::Org.Json.JSONArray> (native_array, JniHandleOwnership.DoNotTransfer);
			// The ! hides nullability only. A Java null array reaches Truncate as null.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Truncate (array!));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='truncate' and count(parameter)=1 and parameter[1][@type='org.json.JSONArray']]"
		[Register ("truncate", "(Lorg/json/JSONArray;)Lorg/json/JSONArray;", "GetTruncate_Lorg_json_JSONArray_Handler")]
		public virtual unsafe global::Org.Json.JSONArray? Truncate (global::Org.Json.JSONArray? array)
		{
			// One JSONArray in, one JSONArray out.
			const string __id = "truncate.(Lorg/json/JSONArray;)Lorg/json/JSONArray;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((array == null) ? IntPtr.Zero : ((global::Java.Lang.Object) array).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// No ! here, so a null Java result stays null, matching the JSONArray? return
				// type.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONArray> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for truncate(JSONObject).
		/// </summary>
		static Delegate? cb_truncate_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetTruncate_Lorg_json_JSONObject_Handler ()
		{
			if (cb_truncate_Lorg_json_JSONObject_ == null)
				cb_truncate_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Truncate_Lorg_json_JSONObject_);
			return cb_truncate_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Callback for the JSONObject overload of truncate.
		/// </summary>
		static IntPtr n_Truncate_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native__object)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// @object escapes the C# keyword object so it can be used as a parameter name.
			global::Org.Json.JSONObject? @object = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native__object, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Truncate (@object!));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='truncate' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[Register ("truncate", "(Lorg/json/JSONObject;)Lorg/json/JSONObject;", "GetTruncate_Lorg_json_JSONObject_Handler")]
		public virtual unsafe global::Org.Json.JSONObject? Truncate (global::Org.Json.JSONObject? @object)
		{
			const string __id = "truncate.(Lorg/json/JSONObject;)Lorg/json/JSONObject;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passes the object's handle, or zero when it is null.
				__args [0] = new JniArgumentValue ((@object == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @object).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned JSONObject and frees its local reference. A Java null stays
				// null.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for uploadEvents.
		/// </summary>
		static Delegate? cb_uploadEvents;
#pragma warning disable 0169
		static Delegate GetUploadEventsHandler ()
		{
			if (cb_uploadEvents == null)
				cb_uploadEvents = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_UploadEvents);
			return cb_uploadEvents;
		}

		/// <summary>
		/// Void callback that forwards to the virtual UploadEvents.
		/// </summary>
		static void n_UploadEvents (IntPtr jnienv, IntPtr native__this)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.UploadEvents ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='uploadEvents' and count(parameter)=0]"
		[Register ("uploadEvents", "()V", "GetUploadEventsHandler")]
		public virtual unsafe void UploadEvents ()
		{
			// No parameters and no result: "()V".
			const string __id = "uploadEvents.()V";
			try {
				// A null argument pointer matches the empty parameter list.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for useAdvertisingIdForDeviceId.
		/// </summary>
		static Delegate? cb_useAdvertisingIdForDeviceId;
#pragma warning disable 0169
		static Delegate GetUseAdvertisingIdForDeviceIdHandler ()
		{
			if (cb_useAdvertisingIdForDeviceId == null)
				cb_useAdvertisingIdForDeviceId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_UseAdvertisingIdForDeviceId);
			return cb_useAdvertisingIdForDeviceId;
		}

		/// <summary>
		/// Returns the result of the virtual method to Java as a new local reference.
		/// </summary>
		static IntPtr n_UseAdvertisingIdForDeviceId (IntPtr jnienv, IntPtr native__this)
		{
			global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient __this = global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.UseAdvertisingIdForDeviceId ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.amplitude.api']/class[@name='AmplitudeClient']/method[@name='useAdvertisingIdForDeviceId' and count(parameter)=0]"
		[Register ("useAdvertisingIdForDeviceId", "()Lcom/amplitude/api/AmplitudeClient;", "GetUseAdvertisingIdForDeviceIdHandler")]
		public virtual unsafe global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient UseAdvertisingIdForDeviceId ()
		{
			// No parameters and a client result.
			const string __id = "useAdvertisingIdForDeviceId.()Lcom/amplitude/api/AmplitudeClient;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned client and frees its local reference without a null check.
				return global::Java.Lang.Object.GetObject<global::Welrito.Mobile.AmplitudeBindings.Droid.AmplitudeClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

	}
}
