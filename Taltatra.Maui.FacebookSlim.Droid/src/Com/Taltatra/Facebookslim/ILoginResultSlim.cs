/*
 * Declares the managed view of a Java login result: the access token it carries, plus the recently
 * granted and recently denied permission lists. Each value is read through a Java getter matched
 * by name and JNI signature.
 */
using System;
using Android.Runtime;

namespace Com.Taltatra.Facebookslim
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginResultSlim']"
	[Register ("com/taltatra/facebookslim/LoginResultSlim", "", "Com.Taltatra.Facebookslim.ILoginResultSlimInvoker")]
	public partial interface ILoginResultSlim : IJavaObject, IDisposable, Java.Interop.IJavaPeerable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginResultSlim']/method[@name='getAccessToken' and count(parameter)=0]"
		global::Com.Taltatra.Facebookslim.IAccessTokenSlim? AccessToken {
			// Returns the token as the IAccessTokenSlim interface. The value is nullable, and the
			// two permission getters may also return null rather than an array, so callers check
			// both.
			[Register ("getAccessToken", "()Lcom/taltatra/facebookslim/AccessTokenSlim;", "GetGetAccessTokenHandler:Com.Taltatra.Facebookslim.ILoginResultSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginResultSlim']/method[@name='getRecentlyDeniedPermissions' and count(parameter)=0]"
		[Register ("getRecentlyDeniedPermissions", "()[Ljava/lang/String;", "GetGetRecentlyDeniedPermissionsHandler:Com.Taltatra.Facebookslim.ILoginResultSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		string[]? GetRecentlyDeniedPermissions ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='LoginResultSlim']/method[@name='getRecentlyGrantedPermissions' and count(parameter)=0]"
		[Register ("getRecentlyGrantedPermissions", "()[Ljava/lang/String;", "GetGetRecentlyGrantedPermissionsHandler:Com.Taltatra.Facebookslim.ILoginResultSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		string[]? GetRecentlyGrantedPermissions ();
	}
}
