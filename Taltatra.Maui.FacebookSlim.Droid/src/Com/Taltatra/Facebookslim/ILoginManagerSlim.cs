/*
 * Exposes a Java login manager to managed code in both directions. Managed callers go through
 * ILoginManagerSlimInvoker, which looks up each Java method ID once, marshals the arguments into
 * JValues and calls the Java object. Java callers reach managed implementations through the n_
 * methods, which wrap the incoming JNI handles and forward the call to the interface. Login copies
 * the permissions array across the boundary before the call and back after it, so element changes
 * made on either side survive. Delegates and method IDs are cached in static fields on first use.
 */
using System;
using Android.Runtime;

namespace Com.Taltatra.Facebookslim
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginManagerSlim']"
	[Register ("com/taltatra/facebookslim/LoginManagerSlim", "", "Com.Taltatra.Facebookslim.ILoginManagerSlimInvoker")]
	public partial interface ILoginManagerSlim : IJavaObject, IDisposable, Java.Interop.IJavaPeerable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginManagerSlim']/method[@name='login' and count(parameter)=3 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.lang.String[]'] and parameter[3][@type='com.taltatra.facebookslim.LoginResultListener']]"
		[Register ("login", "(Landroid/app/Activity;[Ljava/lang/String;Lcom/taltatra/facebookslim/LoginResultListener;)V", "GetLogin_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_Handler:Com.Taltatra.Facebookslim.ILoginManagerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void Login (global::Android.App.Activity? p0, string[]? p1, global::Com.Taltatra.Facebookslim.ILoginResultListener? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginManagerSlim']/method[@name='logout' and count(parameter)=0]"
		[Register ("logout", "()V", "GetLogoutHandler:Com.Taltatra.Facebookslim.ILoginManagerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void Logout ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginManagerSlim']/method[@name='onActivityResult' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='android.content.Intent']]"
		[Register ("onActivityResult", "(IILandroid/content/Intent;)Z", "GetOnActivityResult_IILandroid_content_Intent_Handler:Com.Taltatra.Facebookslim.ILoginManagerSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		bool OnActivityResult (int p0, int p1, global::Android.Content.Intent? p2);
	}

	[global::Android.Runtime.Register ("com/taltatra/facebookslim/LoginManagerSlim", DoNotGenerateAcw=true)]
	internal partial class ILoginManagerSlimInvoker : global::Java.Lang.Object, global::Com.Taltatra.Facebookslim.ILoginManagerSlim {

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
		/// Wraps a JNI handle as the interface. The transfer argument decides whether the wrapper
		/// takes ownership of the reference, so pass DoNotTransfer for references the caller will
		/// still release.
		/// </summary>
		public static new global::Com.Taltatra.Facebookslim.ILoginManagerSlim? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Taltatra.Facebookslim.ILoginManagerSlim> (handle, transfer);
		}

		/// <summary>
		/// Deletes the global class reference only when one is held, then zeroes it so a repeated
		/// Dispose does not delete the same reference twice. The base Dispose runs last.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate? cb_login_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_;

		/// <summary>
		/// Builds the callback delegate on the first request and reuses it afterwards. The
		/// _JniMarshal_PPLLL_V shape matches a Java call with env, this and three object handles
		/// and no result.
		/// </summary>
		static Delegate GetLogin_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_Handler ()
		{
			if (cb_login_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_ == null)
				cb_login_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLLL_V (n_Login_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_));
			return cb_login_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_;
		}

#pragma warning disable CA1416, CA1422
		static unsafe void n_Login_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Taltatra.Facebookslim.ILoginManagerSlim> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Copies the Java String[] into a new managed array, so the managed method works on
			// that copy and not on the Java array itself.
			var p1 = (string[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (string));
			var p2 = global::Java.Lang.Object.GetObject<global::Com.Taltatra.Facebookslim.ILoginResultListener> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.Login (p0, p1, p2);
			// After the managed call, elements it replaced are written back into the Java array so
			// the Java caller sees them. A null array has nothing to copy.
			if (p1 is not null)
				JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore CA1416, CA1422

		static IntPtr id_login_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_;
		public unsafe void Login (global::Android.App.Activity? p0, string[]? p1, global::Com.Taltatra.Facebookslim.ILoginResultListener? p2)
		{
			// Resolves the method ID once by name and JNI signature against class_ref and keeps it
			// in a static field for later calls.
			if (id_login_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_ == IntPtr.Zero)
				id_login_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_ = JNIEnv.GetMethodID (class_ref, "login", "(Landroid/app/Activity;[Ljava/lang/String;Lcom/taltatra/facebookslim/LoginResultListener;)V");
			// Copies the managed strings into a new Java array held as a local reference. For
			// example, a two-element managed array becomes a Java String[] of length 2, passed as
			// the second argument.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			// Three stack-allocated JValue slots hold the arguments in the order of the Java
			// signature: activity, array, listener.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_login_Landroid_app_Activity_arrayLjava_lang_String_Lcom_taltatra_facebookslim_LoginResultListener_, __args);
			// Writes back any elements Java changed, then deletes the local reference so repeated
			// calls do not keep filling the local reference table.
			if (p1 is not null) {
				JNIEnv.CopyArray (native_p1, p1);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static Delegate? cb_logout;

		static Delegate GetLogoutHandler ()
		{
			if (cb_logout == null)
				cb_logout = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_Logout));
			return cb_logout;
		}

#pragma warning disable CA1416, CA1422
		static void n_Logout (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Taltatra.Facebookslim.ILoginManagerSlim> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Logout ();
		}
#pragma warning restore CA1416, CA1422

		static IntPtr id_logout;
		public void Logout ()
		{
			// Uses the same lazy lookup as Login. The ()V signature means no arguments and no
			// result, so the call needs no argument array.
			if (id_logout == IntPtr.Zero)
				id_logout = JNIEnv.GetMethodID (class_ref, "logout", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_logout);
		}

		static Delegate? cb_onActivityResult_IILandroid_content_Intent_;

		static Delegate GetOnActivityResult_IILandroid_content_Intent_Handler ()
		{
			if (cb_onActivityResult_IILandroid_content_Intent_ == null)
				cb_onActivityResult_IILandroid_content_Intent_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPIIL_Z (n_OnActivityResult_IILandroid_content_Intent_));
			return cb_onActivityResult_IILandroid_content_Intent_;
		}

#pragma warning disable CA1416, CA1422
		/// <summary>
		/// The two int arguments arrive as plain ints and need no conversion. Only the Intent
		/// handle is wrapped, and the managed bool is returned as the Java boolean result.
		/// </summary>
		static bool n_OnActivityResult_IILandroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, int p0, int p1, IntPtr native_p2)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Taltatra.Facebookslim.ILoginManagerSlim> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p2 = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_p2, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.OnActivityResult (p0, p1, p2);
			return __ret;
		}
#pragma warning restore CA1416, CA1422
	}
}
