/*
 * Declares the managed view of a Java access-token interface. Each member maps to a Java getter by
 * name and JNI signature. The Register attribute also names the handler method on the invoker type
 * that Java uses to reach managed implementations. Token, UserId and ApplicationId are declared
 * non-null. The three dates and GraphDomain may be null. The three permission getters return
 * string arrays.
 */
using System;
using Android.Runtime;

namespace Com.Taltatra.Facebookslim
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']"
	[Register ("com/taltatra/facebookslim/AccessTokenSlim", "", "Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker")]
	public partial interface IAccessTokenSlim : IJavaObject, IDisposable, Java.Interop.IJavaPeerable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']/method[@name='getApplicationId' and count(parameter)=0]"
		string ApplicationId {
			// The signature ()Ljava/lang/String; means no arguments and a java.lang.String result,
			// which arrives as a managed string. The text after the colon is the handler name
			// followed by the assembly-qualified invoker type.
			[Register ("getApplicationId", "()Ljava/lang/String;", "GetGetApplicationIdHandler:Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']/method[@name='getDataAccessExpirationTime' and count(parameter)=0]"
		unsafe global::Java.Util.Date? DataAccessExpirationTime {
			// Returns a Java Date wrapper rather than a DateTime, so callers convert it
			// themselves. The nullable type allows a missing date.
			[Register ("getDataAccessExpirationTime", "()Ljava/util/Date;", "GetGetDataAccessExpirationTimeHandler:Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']/method[@name='getExpires' and count(parameter)=0]"
		unsafe global::Java.Util.Date? Expires {
			// Expires and DataAccessExpirationTime share the ()Ljava/util/Date; signature and
			// differ only in which Java getter the name selects.
			[Register ("getExpires", "()Ljava/util/Date;", "GetGetExpiresHandler:Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']/method[@name='getGraphDomain' and count(parameter)=0]"
		string? GraphDomain {
			// Unlike Token and UserId, this getter is declared nullable, so callers must check for
			// null before using the domain.
			[Register ("getGraphDomain", "()Ljava/lang/String;", "GetGetGraphDomainHandler:Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']/method[@name='getLastRefresh' and count(parameter)=0]"
		unsafe global::Java.Util.Date? LastRefresh {
			[Register ("getLastRefresh", "()Ljava/util/Date;", "GetGetLastRefreshHandler:Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']/method[@name='getToken' and count(parameter)=0]"
		string Token {
			// Maps to getToken, a Java method with no arguments. The property has only a getter,
			// so this interface can read token values but never set them.
			[Register ("getToken", "()Ljava/lang/String;", "GetGetTokenHandler:Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']/method[@name='getUserId' and count(parameter)=0]"
		string UserId {
			[Register ("getUserId", "()Ljava/lang/String;", "GetGetUserIdHandler:Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']/method[@name='getDeclinedPermissions' and count(parameter)=0]"
		[Register ("getDeclinedPermissions", "()[Ljava/lang/String;", "GetGetDeclinedPermissionsHandler:Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		string[] GetDeclinedPermissions ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']/method[@name='getExpiredPermissions' and count(parameter)=0]"
		[Register ("getExpiredPermissions", "()[Ljava/lang/String;", "GetGetExpiredPermissionsHandler:Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		string[] GetExpiredPermissions ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.taltatra.facebookslim']/interface[@name='AccessTokenSlim']/method[@name='getPermissions' and count(parameter)=0]"
		[Register ("getPermissions", "()[Ljava/lang/String;", "GetGetPermissionsHandler:Com.Taltatra.Facebookslim.IAccessTokenSlimInvoker, Taltatra.Maui.FacebookSlim.Droid")]
		string[] GetPermissions ();
	}
}
