using System;
using Android.Runtime;

namespace Com.Taltatra.Facebookslim
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginResultListener']"
	[Register ("com/taltatra/facebookslim/LoginResultListener", "", "Com.Taltatra.Facebookslim.ILoginResultListenerInvoker")]
	public partial interface ILoginResultListener : IJavaObject, IDisposable, Java.Interop.IJavaPeerable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginResultListener']/method[@name='onCanceled' and count(parameter)=0]"
		[Register ("onCanceled", "()V", "GetOnCanceledHandler:Com.Taltatra.Facebookslim.ILoginResultListenerInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void OnCanceled ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginResultListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[Register ("onError", "(Ljava/lang/Exception;)V", "GetOnError_Ljava_lang_Exception_Handler:Com.Taltatra.Facebookslim.ILoginResultListenerInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void OnError (global::Java.Lang.Exception? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginResultListener']/method[@name='onSuccess' and count(parameter)=1 and parameter[1][@type='com.taltatra.facebookslim.LoginResultSlim']]"
		[Register ("onSuccess", "(Lcom/taltatra/facebookslim/LoginResultSlim;)V", "GetOnSuccess_Lcom_taltatra_facebookslim_LoginResultSlim_Handler:Com.Taltatra.Facebookslim.ILoginResultListenerInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		void OnSuccess (global::Com.Taltatra.Facebookslim.ILoginResultSlim? p0);
	}
}
