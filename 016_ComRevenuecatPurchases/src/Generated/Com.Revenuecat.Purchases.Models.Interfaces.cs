/*
 * Declares managed interfaces matching the Java StoreProduct and SubscriptionOption interfaces, so
 * Java objects can be used through typed properties. Each getter carries a Register attribute with
 * the Java method name, its JNI signature and a connector naming an invoker handler. The attribute
 * on each interface names the invoker type used when a Java object implementing it must be
 * wrapped. Both interfaces extend IJavaObject and IJavaPeerable, so any implementation is tied to
 * a Java object.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Revenuecat.Purchases.Models {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='StoreProduct']"
	[Register ("com/revenuecat/purchases/models/StoreProduct", "", "Com.Revenuecat.Purchases.Models.IStoreProductInvoker")]
	public partial interface IStoreProduct : IJavaObject, IDisposable, Java.Interop.IJavaPeerable {
		/// <summary>
		/// Declared non-nullable here, while DefaultOffer on SubscriptionOptions declares the same
		/// Java type as nullable.
		/// </summary>
		global::Com.Revenuecat.Purchases.Models.ISubscriptionOption DefaultOption {
			// The connector string has the form "handler method:invoker type, assembly", and the
			// runtime uses it to route calls of getDefaultOption to a managed implementation.
			[Register ("getDefaultOption", "()Lcom/revenuecat/purchases/models/SubscriptionOption;", "GetGetDefaultOptionHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		string Description {
			[Register ("getDescription", "()Ljava/lang/String;", "GetGetDescriptionHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		string Id {
			[Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		/// <summary>
		/// Period is a wrapper class, so this getter returns that class directly, while
		/// SubscriptionOption and PurchasingData are typed as interfaces.
		/// </summary>
		global::Com.Revenuecat.Purchases.Models.Period Period {
			[Register ("getPeriod", "()Lcom/revenuecat/purchases/models/Period;", "GetGetPeriodHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		string PresentedOfferingIdentifier {
			[Register ("getPresentedOfferingIdentifier", "()Ljava/lang/String;", "GetGetPresentedOfferingIdentifierHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		global::Com.Revenuecat.Purchases.Models.Price Price {
			[Register ("getPrice", "()Lcom/revenuecat/purchases/models/Price;", "GetGetPriceHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		global::Com.Revenuecat.Purchases.Models.IPurchasingData PurchasingData {
			[Register ("getPurchasingData", "()Lcom/revenuecat/purchases/models/PurchasingData;", "GetGetPurchasingDataHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		string Sku {
			[Register ("getSku", "()Ljava/lang/String;", "GetGetSkuHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		global::Com.Revenuecat.Purchases.Models.SubscriptionOptions SubscriptionOptions {
			[Register ("getSubscriptionOptions", "()Lcom/revenuecat/purchases/models/SubscriptionOptions;", "GetGetSubscriptionOptionsHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		string Title {
			[Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		/// <summary>
		/// ProductType comes from the parent com/revenuecat/purchases package, not the models
		/// package, as the signature shows.
		/// </summary>
		global::Com.Revenuecat.Purchases.ProductType Type {
			[Register ("getType", "()Lcom/revenuecat/purchases/ProductType;", "GetGetTypeHandler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		/// <summary>
		/// The signature "(Ljava/lang/String;)..." takes one Java string and returns another
		/// StoreProduct, so offeringId crosses JNI as a Java string.
		/// </summary>
		[Register ("copyWithOfferingId", "(Ljava/lang/String;)Lcom/revenuecat/purchases/models/StoreProduct;", "GetCopyWithOfferingId_Ljava_lang_String_Handler:Com.Revenuecat.Purchases.Models.IStoreProductInvoker, Taltatra.Maui.RevenueCat.Android")]
		global::Com.Revenuecat.Purchases.Models.IStoreProduct CopyWithOfferingId (string offeringId);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='SubscriptionOption']"
	[Register ("com/revenuecat/purchases/models/SubscriptionOption", "", "Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker")]
	public partial interface ISubscriptionOption : IJavaObject, IDisposable, Java.Interop.IJavaPeerable {
		/// <summary>
		/// The getters marked nullable, such as BillingPeriod and the three single phases, tell
		/// callers they may return null. Id, PurchasingData and PricingPhases are declared
		/// non-null.
		/// </summary>
		global::Com.Revenuecat.Purchases.Models.Period? BillingPeriod {
			[Register ("getBillingPeriod", "()Lcom/revenuecat/purchases/models/Period;", "GetGetBillingPeriodHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		global::Com.Revenuecat.Purchases.Models.PricingPhase? FreePhase {
			[Register ("getFreePhase", "()Lcom/revenuecat/purchases/models/PricingPhase;", "GetGetFreePhaseHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		global::Com.Revenuecat.Purchases.Models.PricingPhase? FullPricePhase {
			[Register ("getFullPricePhase", "()Lcom/revenuecat/purchases/models/PricingPhase;", "GetGetFullPricePhaseHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		string Id {
			[Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		global::Com.Revenuecat.Purchases.Models.PricingPhase? IntroPhase {
			[Register ("getIntroPhase", "()Lcom/revenuecat/purchases/models/PricingPhase;", "GetGetIntroPhaseHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		/// <summary>
		/// "()Z" marks a Java boolean result, and the Java "is" getter name maps to the property
		/// IsBasePlan.
		/// </summary>
		bool IsBasePlan {
			[Register ("isBasePlan", "()Z", "GetIsBasePlanHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		bool IsPrepaid {
			[Register ("isPrepaid", "()Z", "GetIsPrepaidHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		/// <summary>
		/// This is the same Java getter name as on IStoreProduct, but each connector points at its
		/// own invoker, so the two interfaces dispatch separately.
		/// </summary>
		string? PresentedOfferingIdentifier {
			[Register ("getPresentedOfferingIdentifier", "()Ljava/lang/String;", "GetGetPresentedOfferingIdentifierHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		/// <summary>
		/// PricingPhases and Tags both use the raw java.util.List signature, so their element types
		/// come only from these C# declarations.
		/// </summary>
		global::System.Collections.Generic.IList<global::Com.Revenuecat.Purchases.Models.PricingPhase> PricingPhases {
			[Register ("getPricingPhases", "()Ljava/util/List;", "GetGetPricingPhasesHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		global::Com.Revenuecat.Purchases.Models.IPurchasingData PurchasingData {
			[Register ("getPurchasingData", "()Lcom/revenuecat/purchases/models/PurchasingData;", "GetGetPurchasingDataHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}

		global::System.Collections.Generic.IList<string>? Tags {
			[Register ("getTags", "()Ljava/util/List;", "GetGetTagsHandler:Com.Revenuecat.Purchases.Models.ISubscriptionOptionInvoker, Taltatra.Maui.RevenueCat.Android")]
			get;
		}
	}
}
