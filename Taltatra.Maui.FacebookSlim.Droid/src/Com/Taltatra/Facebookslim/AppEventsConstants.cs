/*
 * Publishes the Java class's event names, event-parameter keys and the yes/no parameter values as
 * C# constants, inside a managed peer type for that Java class. The constants are C# const fields.
 * Reading one makes no JNI call, and at build time its value is copied into every assembly that
 * uses it, so a changed value here reaches callers only when they are rebuilt. The yes/no values
 * are the strings "1" and "0", not booleans, so they go wherever a string parameter value is
 * expected. All peer plumbing reads from the single static _members table: class_ref and
 * ThresholdClass take the JNI class handle from it, ThresholdType takes the managed type, and
 * JniPeerMembers hands the whole table to the Java.Lang.Object base. EventNamePurchased carries
 * Obsolete, so code that uses it gets a compiler warning.
 */
using System;
using Android.Runtime;

namespace Com.Taltatra.Facebookslim;

/// <java-name>com/taltatra/facebookslim/AppEventsConstants</java-name>
[global::Android.Runtime.Register ("com/taltatra/facebookslim/AppEventsConstants", DoNotGenerateAcw=true)]
public class AppEventsConstants : global::Java.Lang.Object {

	/// <summary>
	/// Raw JNI class handle for this Java type, taken from the peer type held by _members; it is
	/// the same value ThresholdClass returns. Because it is internal and static, other code in this
	/// assembly can reach the Java class without an instance. Reading it touches the static
	/// _members field, and C# runs that field's initializer before the first access, so the table
	/// is built by the time this getter uses it.
	/// </summary>
	internal static IntPtr class_ref {
		get {
			// PeerReference.Handle yields the underlying IntPtr of the class reference; the value
			// is read from _members on each call rather than kept in a field of its own.
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Gives the Java.Lang.Object base this type's member table, which the base uses to look up and
	/// call Java members for this class. The attributes silence trimming and AOT warnings about
	/// reaching _members and hide the property from the debugger and from editor completion.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL3050:RequiresDynamicCode", Justification = "_members metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "_members metadata is preserved by the generator")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		// Every instance returns the same static table, so all AppEventsConstants objects share
		// one set of member lookups.
		get { return _members; }
	}

	/// <summary>
	/// ThresholdClass and ThresholdType name the Java class and the managed type this binding
	/// stands for. The Java.Lang.Object machinery compares an object's runtime type against them
	/// when it chooses how to dispatch calls, so both must come from _members and stay matched to
	/// each other.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.JniPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL3050:RequiresDynamicCode", Justification = "_members.JniPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "_members.JniPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		// Same handle that class_ref returns.
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.ManagedPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL3050:RequiresDynamicCode", Justification = "_members.ManagedPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "_members.ManagedPeerType metadata is preserved by the generator")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		// ManagedPeerType is the typeof(AppEventsConstants) passed when _members was constructed.
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing Java object handle in this managed peer. The transfer argument tells the
	/// base class what to do with the handle, such as take over a local or global reference or
	/// leave it alone. This is the only constructor and it is protected, so code outside the class
	/// hierarchy cannot create instances with new; objects come into being only by wrapping Java
	/// references.
	/// </summary>
	protected AppEventsConstants (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>
	/// Single per-type member table that pairs the slash-separated JNI class name with this managed
	/// type; every peer property above reads from it. The name string must spell the Java class
	/// exactly as the packaged Java code declares it.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL3050:RequiresDynamicCode", Justification = "_members metadata is preserved by the generator")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "_members metadata is preserved by the generator")]
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/taltatra/facebookslim/AppEventsConstants", typeof (AppEventsConstants));

	/// <java-name>
	///   EVENT_NAME_ACTIVATED_APP
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_ACTIVATED_APP")]
	public const string EventNameActivatedApp = "fb_mobile_activate_app";

	/// <java-name>
	///   EVENT_NAME_ADDED_PAYMENT_INFO
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_ADDED_PAYMENT_INFO")]
	public const string EventNameAddedPaymentInfo = "fb_mobile_add_payment_info";

	/// <java-name>
	///   EVENT_NAME_ADDED_TO_CART
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_ADDED_TO_CART")]
	public const string EventNameAddedToCart = "fb_mobile_add_to_cart";

	/// <java-name>
	///   EVENT_NAME_ADDED_TO_WISHLIST
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_ADDED_TO_WISHLIST")]
	public const string EventNameAddedToWishlist = "fb_mobile_add_to_wishlist";

	/// <java-name>
	///   EVENT_NAME_AD_CLICK
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_AD_CLICK")]
	public const string EventNameAdClick = "AdClick";

	/// <java-name>
	///   EVENT_NAME_AD_IMPRESSION
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_AD_IMPRESSION")]
	public const string EventNameAdImpression = "AdImpression";

	/// <java-name>
	///   EVENT_NAME_ACHIEVED_LEVEL
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_ACHIEVED_LEVEL")]
	public const string EventNameAchievedLevel = "fb_mobile_level_achieved";

	/// <java-name>
	///   EVENT_NAME_COMPLETED_REGISTRATION
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_COMPLETED_REGISTRATION")]
	public const string EventNameCompletedRegistration = "fb_mobile_complete_registration";

	/// <java-name>
	///   EVENT_NAME_COMPLETED_TUTORIAL
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_COMPLETED_TUTORIAL")]
	public const string EventNameCompletedTutorial = "fb_mobile_tutorial_completion";

	/// <java-name>
	///   EVENT_NAME_CONTACT
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_CONTACT")]
	public const string EventNameContact = "Contact";

	/// <java-name>
	///   EVENT_NAME_CUSTOMIZE_PRODUCT
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_CUSTOMIZE_PRODUCT")]
	public const string EventNameCustomizeProduct = "CustomizeProduct";

	/// <java-name>
	///   EVENT_NAME_DEACTIVATED_APP
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_DEACTIVATED_APP")]
	public const string EventNameDeactivatedApp = "fb_mobile_deactivate_app";

	/// <java-name>
	///   EVENT_NAME_DONATE
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_DONATE")]
	public const string EventNameDonate = "Donate";

	/// <java-name>
	///   EVENT_NAME_FIND_LOCATION
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_FIND_LOCATION")]
	public const string EventNameFindLocation = "FindLocation";

	/// <java-name>
	///   EVENT_NAME_INITIATED_CHECKOUT
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_INITIATED_CHECKOUT")]
	public const string EventNameInitiatedCheckout = "fb_mobile_initiated_checkout";

	/// <java-name>
	///   EVENT_NAME_LIVE_STREAMING_ERROR
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_LIVE_STREAMING_ERROR")]
	public const string EventNameLiveStreamingError = "fb_sdk_live_streaming_error";

	/// <java-name>
	///   EVENT_NAME_LIVE_STREAMING_PAUSE
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_LIVE_STREAMING_PAUSE")]
	public const string EventNameLiveStreamingPause = "fb_sdk_live_streaming_pause";

	/// <java-name>
	///   EVENT_NAME_LIVE_STREAMING_RESUME
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_LIVE_STREAMING_RESUME")]
	public const string EventNameLiveStreamingResume = "fb_sdk_live_streaming_resume";

	/// <java-name>
	///   EVENT_NAME_LIVE_STREAMING_START
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_LIVE_STREAMING_START")]
	public const string EventNameLiveStreamingStart = "fb_sdk_live_streaming_start";

	/// <java-name>
	///   EVENT_NAME_LIVE_STREAMING_STOP
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_LIVE_STREAMING_STOP")]
	public const string EventNameLiveStreamingStop = "fb_sdk_live_streaming_stop";

	/// <java-name>
	///   EVENT_NAME_LIVE_STREAMING_UPDATE_STATUS
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_LIVE_STREAMING_UPDATE_STATUS")]
	public const string EventNameLiveStreamingUpdateStatus = "fb_sdk_live_streaming_update_status";

	/// <java-name>
	///   EVENT_NAME_PURCHASED
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_PURCHASED")]
	[global::System.Obsolete ("deprecated")]
	public const string EventNamePurchased = "fb_mobile_purchase";

	/// <java-name>
	///   EVENT_NAME_PRODUCT_CATALOG_UPDATE
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_PRODUCT_CATALOG_UPDATE")]
	public const string EventNameProductCatalogUpdate = "fb_mobile_catalog_update";

	/// <java-name>
	///   EVENT_NAME_PUSH_TOKEN_OBTAINED
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_PUSH_TOKEN_OBTAINED")]
	public const string EventNamePushTokenObtained = "fb_mobile_obtain_push_token";

	/// <java-name>
	///   EVENT_NAME_RATED
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_RATED")]
	public const string EventNameRated = "fb_mobile_rate";

	/// <java-name>
	///   EVENT_NAME_SCHEDULE
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_SCHEDULE")]
	public const string EventNameSchedule = "Schedule";

	/// <java-name>
	///   EVENT_NAME_SEARCHED
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_SEARCHED")]
	public const string EventNameSearched = "fb_mobile_search";

	/// <java-name>
	///   EVENT_NAME_SESSION_INTERRUPTIONS
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_SESSION_INTERRUPTIONS")]
	public const string EventNameSessionInterruptions = "fb_mobile_app_interruptions";

	/// <java-name>
	///   EVENT_NAME_SPENT_CREDITS
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_SPENT_CREDITS")]
	public const string EventNameSpentCredits = "fb_mobile_spent_credits";

	/// <java-name>
	///   EVENT_NAME_START_TRIAL
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_START_TRIAL")]
	public const string EventNameStartTrial = "StartTrial";

	/// <java-name>
	///   EVENT_NAME_SUBMIT_APPLICATION
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_SUBMIT_APPLICATION")]
	public const string EventNameSubmitApplication = "SubmitApplication";

	/// <java-name>
	///   EVENT_NAME_SUBSCRIBE
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_SUBSCRIBE")]
	public const string EventNameSubscribe = "Subscribe";

	/// <java-name>
	///   EVENT_NAME_TIME_BETWEEN_SESSIONS
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_TIME_BETWEEN_SESSIONS")]
	public const string EventNameTimeBetweenSessions = "fb_mobile_time_between_sessions";

	/// <java-name>
	///   EVENT_NAME_UNLOCKED_ACHIEVEMENT
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_UNLOCKED_ACHIEVEMENT")]
	public const string EventNameUnlockedAchievement = "fb_mobile_achievement_unlocked";

	/// <java-name>
	///   EVENT_NAME_VIEWED_CONTENT
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_NAME_VIEWED_CONTENT")]
	public const string EventNameViewedContent = "fb_mobile_content_view";

	/// <java-name>
	///   EVENT_PARAM_AD_TYPE
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_AD_TYPE")]
	public const string EventParamAdType = "ad_type";

	/// <java-name>
	///   EVENT_PARAM_APP_CERT_HASH
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_APP_CERT_HASH")]
	public const string EventParamAppCertHash = "fb_mobile_app_cert_hash";

	/// <java-name>
	///   EVENT_PARAM_CONTENT
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_CONTENT")]
	public const string EventParamContent = "fb_content";

	/// <java-name>
	///   EVENT_PARAM_CONTENT_ID
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_CONTENT_ID")]
	public const string EventParamContentId = "fb_content_id";

	/// <java-name>
	///   EVENT_PARAM_CONTENT_TYPE
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_CONTENT_TYPE")]
	public const string EventParamContentType = "fb_content_type";

	/// <java-name>
	///   EVENT_PARAM_CURRENCY
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_CURRENCY")]
	public const string EventParamCurrency = "fb_currency";

	/// <java-name>
	///   EVENT_PARAM_DESCRIPTION
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_DESCRIPTION")]
	public const string EventParamDescription = "fb_description";

	/// <java-name>
	///   EVENT_PARAM_LEVEL
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_LEVEL")]
	public const string EventParamLevel = "fb_level";

	/// <java-name>
	///   EVENT_PARAM_LIVE_STREAMING_ERROR
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_LIVE_STREAMING_ERROR")]
	public const string EventParamLiveStreamingError = "live_streaming_error";

	/// <java-name>
	///   EVENT_PARAM_LIVE_STREAMING_PREV_STATUS
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_LIVE_STREAMING_PREV_STATUS")]
	public const string EventParamLiveStreamingPrevStatus = "live_streaming_prev_status";

	/// <java-name>
	///   EVENT_PARAM_LIVE_STREAMING_STATUS
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_LIVE_STREAMING_STATUS")]
	public const string EventParamLiveStreamingStatus = "live_streaming_status";

	/// <java-name>
	///   EVENT_PARAM_MAX_RATING_VALUE
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_MAX_RATING_VALUE")]
	public const string EventParamMaxRatingValue = "fb_max_rating_value";

	/// <java-name>
	///   EVENT_PARAM_NUM_ITEMS
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_NUM_ITEMS")]
	public const string EventParamNumItems = "fb_num_items";

	/// <java-name>
	///   EVENT_PARAM_ORDER_ID
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_ORDER_ID")]
	public const string EventParamOrderId = "fb_order_id";

	/// <java-name>
	///   EVENT_PARAM_PACKAGE_FP
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PACKAGE_FP")]
	public const string EventParamPackageFp = "fb_mobile_pckg_fp";

	/// <java-name>
	///   EVENT_PARAM_PAYMENT_INFO_AVAILABLE
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PAYMENT_INFO_AVAILABLE")]
	public const string EventParamPaymentInfoAvailable = "fb_payment_info_available";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_ANDROID_APP_NAME
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_ANDROID_APP_NAME")]
	public const string EventParamProductApplinkAndroidAppName = "fb_product_applink_android_app_name";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_ANDROID_PACKAGE
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_ANDROID_PACKAGE")]
	public const string EventParamProductApplinkAndroidPackage = "fb_product_applink_android_package";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_ANDROID_URL
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_ANDROID_URL")]
	public const string EventParamProductApplinkAndroidUrl = "fb_product_applink_android_url";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_IOS_APP_NAME
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_IOS_APP_NAME")]
	public const string EventParamProductApplinkIosAppName = "fb_product_applink_ios_app_name";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_IOS_APP_STORE_ID
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_IOS_APP_STORE_ID")]
	public const string EventParamProductApplinkIosAppStoreId = "fb_product_applink_ios_app_store_id";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_IOS_URL
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_IOS_URL")]
	public const string EventParamProductApplinkIosUrl = "fb_product_applink_ios_url";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_IPAD_APP_NAME
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_IPAD_APP_NAME")]
	public const string EventParamProductApplinkIpadAppName = "fb_product_applink_ipad_app_name";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_IPAD_APP_STORE_ID
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_IPAD_APP_STORE_ID")]
	public const string EventParamProductApplinkIpadAppStoreId = "fb_product_applink_ipad_app_store_id";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_IPAD_URL
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_IPAD_URL")]
	public const string EventParamProductApplinkIpadUrl = "fb_product_applink_ipad_url";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_IPHONE_APP_NAME
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_IPHONE_APP_NAME")]
	public const string EventParamProductApplinkIphoneAppName = "fb_product_applink_iphone_app_name";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_IPHONE_APP_STORE_ID
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_IPHONE_APP_STORE_ID")]
	public const string EventParamProductApplinkIphoneAppStoreId = "fb_product_applink_iphone_app_store_id";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_IPHONE_URL
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_IPHONE_URL")]
	public const string EventParamProductApplinkIphoneUrl = "fb_product_applink_iphone_url";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_WINDOWS_PHONE_APP_ID
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_WINDOWS_PHONE_APP_ID")]
	public const string EventParamProductApplinkWindowsPhoneAppId = "fb_product_applink_windows_phone_app_id";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_WINDOWS_PHONE_APP_NAME
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_WINDOWS_PHONE_APP_NAME")]
	public const string EventParamProductApplinkWindowsPhoneAppName = "fb_product_applink_windows_phone_app_name";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_APPLINK_WINDOWS_PHONE_URL
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_APPLINK_WINDOWS_PHONE_URL")]
	public const string EventParamProductApplinkWindowsPhoneUrl = "fb_product_applink_windows_phone_url";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_CATEGORY
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_CATEGORY")]
	public const string EventParamProductCategory = "fb_product_category";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_CUSTOM_LABEL_0
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_CUSTOM_LABEL_0")]
	public const string EventParamProductCustomLabel0 = "fb_product_custom_label_0";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_CUSTOM_LABEL_1
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_CUSTOM_LABEL_1")]
	public const string EventParamProductCustomLabel1 = "fb_product_custom_label_1";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_CUSTOM_LABEL_2
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_CUSTOM_LABEL_2")]
	public const string EventParamProductCustomLabel2 = "fb_product_custom_label_2";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_CUSTOM_LABEL_3
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_CUSTOM_LABEL_3")]
	public const string EventParamProductCustomLabel3 = "fb_product_custom_label_3";

	/// <java-name>
	///   EVENT_PARAM_PRODUCT_CUSTOM_LABEL_4
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_PRODUCT_CUSTOM_LABEL_4")]
	public const string EventParamProductCustomLabel4 = "fb_product_custom_label_4";

	/// <java-name>
	///   EVENT_PARAM_REGISTRATION_METHOD
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_REGISTRATION_METHOD")]
	public const string EventParamRegistrationMethod = "fb_registration_method";

	/// <java-name>
	///   EVENT_PARAM_SEARCH_STRING
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_SEARCH_STRING")]
	public const string EventParamSearchString = "fb_search_string";

	/// <java-name>
	///   EVENT_PARAM_SOURCE_APPLICATION
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_SOURCE_APPLICATION")]
	public const string EventParamSourceApplication = "fb_mobile_launch_source";

	/// <java-name>
	///   EVENT_PARAM_SUCCESS
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_SUCCESS")]
	public const string EventParamSuccess = "fb_success";

	/// <java-name>
	///   EVENT_PARAM_VALUE_NO
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_VALUE_NO")]
	public const string EventParamValueNo = "0";

	/// <java-name>
	///   EVENT_PARAM_VALUE_TO_SUM
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_VALUE_TO_SUM")]
	public const string EventParamValueToSum = "_valueToSum";

	/// <java-name>
	///   EVENT_PARAM_VALUE_YES
	/// </java-name>
	[global::Android.Runtime.Register ("EVENT_PARAM_VALUE_YES")]
	public const string EventParamValueYes = "1";
}
