/*
 * Declares managed bindings for Java interfaces. These cover a logger with one method per level,
 * where the error method also takes a Throwable. There are also several result callbacks that pair
 * an onError taking a PurchasesError with a success method carrying the result, a customer-info
 * update listener, and two model interfaces with read-only getters. Each Register attribute ties a
 * member to its Java name, its JNI signature and a connector naming a handler on an invoker type,
 * which the runtime uses when Java calls into a managed implementation. IProductChangeCallback and
 * IPurchaseCallback extend IPurchaseErrorCallback, whose onError also reports whether the user
 * cancelled. Erased Java generics appear as Java.Lang.Object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Revenuecat.Purchases {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases']/interface[@name='LogHandler']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/LogHandler", "", "Com.Revenuecat.Purchases.ILogHandlerInvoker")]
	public interface ILogHandler : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/interface[@name='LogHandler']/method[@name='d' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("d", "(Ljava/lang/String;Ljava/lang/String;)V", "GetD_Ljava_lang_String_Ljava_lang_String_Handler:Com.Revenuecat.Purchases.ILogHandlerInvoker, Taltatra.Maui.RevenueCat.Android")]
		void D (string tag, string msg);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/interface[@name='LogHandler']/method[@name='e' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register ("e", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "GetE_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_Handler:Com.Revenuecat.Purchases.ILogHandlerInvoker, Taltatra.Maui.RevenueCat.Android")]
		void E (string tag, string msg, global::Java.Lang.Throwable throwable);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/interface[@name='LogHandler']/method[@name='i' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("i", "(Ljava/lang/String;Ljava/lang/String;)V", "GetI_Ljava_lang_String_Ljava_lang_String_Handler:Com.Revenuecat.Purchases.ILogHandlerInvoker, Taltatra.Maui.RevenueCat.Android")]
		void I (string tag, string msg);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/interface[@name='LogHandler']/method[@name='v' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("v", "(Ljava/lang/String;Ljava/lang/String;)V", "GetV_Ljava_lang_String_Ljava_lang_String_Handler:Com.Revenuecat.Purchases.ILogHandlerInvoker, Taltatra.Maui.RevenueCat.Android")]
		void V (string tag, string msg);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases']/interface[@name='LogHandler']/method[@name='w' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("w", "(Ljava/lang/String;Ljava/lang/String;)V", "GetW_Ljava_lang_String_Ljava_lang_String_Handler:Com.Revenuecat.Purchases.ILogHandlerInvoker, Taltatra.Maui.RevenueCat.Android")]
		void W (string tag, string msg);}
}

namespace Com.Revenuecat.Purchases.Interfaces {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='Callback']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/interfaces/Callback", "", "Com.Revenuecat.Purchases.Interfaces.ICallbackInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
	public interface ICallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='Callback']/method[@name='onReceived' and count(parameter)=1 and parameter[1][@type='T']]"
		[global::Android.Runtime.Register ("onReceived", "(Ljava/lang/Object;)V", "GetOnReceived_Ljava_lang_Object_Handler:Com.Revenuecat.Purchases.Interfaces.ICallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnReceived (global::Java.Lang.Object result);}
}

namespace Com.Revenuecat.Purchases.Interfaces {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='GetStoreProductsCallback']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/interfaces/GetStoreProductsCallback", "", "Com.Revenuecat.Purchases.Interfaces.IGetStoreProductsCallbackInvoker")]
	public interface IGetStoreProductsCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='GetStoreProductsCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.revenuecat.purchases.PurchasesError']]"
		[global::Android.Runtime.Register ("onError", "(Lcom/revenuecat/purchases/PurchasesError;)V", "GetOnError_Lcom_revenuecat_purchases_PurchasesError_Handler:Com.Revenuecat.Purchases.Interfaces.IGetStoreProductsCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnError (global::Com.Revenuecat.Purchases.PurchasesError error);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='GetStoreProductsCallback']/method[@name='onReceived' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;? extends com.revenuecat.purchases.models.StoreProduct&gt;']]"
		[global::Android.Runtime.Register ("onReceived", "(Ljava/util/List;)V", "GetOnReceived_Ljava_util_List_Handler:Com.Revenuecat.Purchases.Interfaces.IGetStoreProductsCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnReceived (global::System.Collections.Generic.IList<global::Com.Revenuecat.Purchases.Models.IStoreProduct> storeProducts);}
}

namespace Com.Revenuecat.Purchases.Interfaces {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='LogInCallback']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/interfaces/LogInCallback", "", "Com.Revenuecat.Purchases.Interfaces.ILogInCallbackInvoker")]
	public interface ILogInCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='LogInCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.revenuecat.purchases.PurchasesError']]"
		[global::Android.Runtime.Register ("onError", "(Lcom/revenuecat/purchases/PurchasesError;)V", "GetOnError_Lcom_revenuecat_purchases_PurchasesError_Handler:Com.Revenuecat.Purchases.Interfaces.ILogInCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnError (global::Com.Revenuecat.Purchases.PurchasesError error);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='LogInCallback']/method[@name='onReceived' and count(parameter)=2 and parameter[1][@type='com.revenuecat.purchases.CustomerInfo'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("onReceived", "(Lcom/revenuecat/purchases/CustomerInfo;Z)V", "GetOnReceived_Lcom_revenuecat_purchases_CustomerInfo_ZHandler:Com.Revenuecat.Purchases.Interfaces.ILogInCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnReceived (global::Com.Revenuecat.Purchases.CustomerInfo customerInfo, bool created);}
}

namespace Com.Revenuecat.Purchases.Interfaces {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='ProductChangeCallback']"
	[global::System.Obsolete ("This class is obsoleted in this android platform")]
	[global::Android.Runtime.Register ("com/revenuecat/purchases/interfaces/ProductChangeCallback", "", "Com.Revenuecat.Purchases.Interfaces.IProductChangeCallbackInvoker")]
	public interface IProductChangeCallback : global::Com.Revenuecat.Purchases.Interfaces.IPurchaseErrorCallback {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='ProductChangeCallback']/method[@name='onCompleted' and count(parameter)=2 and parameter[1][@type='com.revenuecat.purchases.models.StoreTransaction'] and parameter[2][@type='com.revenuecat.purchases.CustomerInfo']]"
		[global::Android.Runtime.Register ("onCompleted", "(Lcom/revenuecat/purchases/models/StoreTransaction;Lcom/revenuecat/purchases/CustomerInfo;)V", "GetOnCompleted_Lcom_revenuecat_purchases_models_StoreTransaction_Lcom_revenuecat_purchases_CustomerInfo_Handler:Com.Revenuecat.Purchases.Interfaces.IProductChangeCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnCompleted (global::Com.Revenuecat.Purchases.Models.StoreTransaction storeTransaction, global::Com.Revenuecat.Purchases.CustomerInfo customerInfo);
	}
}

namespace Com.Revenuecat.Purchases.Interfaces {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='PurchaseCallback']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/interfaces/PurchaseCallback", "", "Com.Revenuecat.Purchases.Interfaces.IPurchaseCallbackInvoker")]
	public interface IPurchaseCallback : global::Com.Revenuecat.Purchases.Interfaces.IPurchaseErrorCallback {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='PurchaseCallback']/method[@name='onCompleted' and count(parameter)=2 and parameter[1][@type='com.revenuecat.purchases.models.StoreTransaction'] and parameter[2][@type='com.revenuecat.purchases.CustomerInfo']]"
		[global::Android.Runtime.Register ("onCompleted", "(Lcom/revenuecat/purchases/models/StoreTransaction;Lcom/revenuecat/purchases/CustomerInfo;)V", "GetOnCompleted_Lcom_revenuecat_purchases_models_StoreTransaction_Lcom_revenuecat_purchases_CustomerInfo_Handler:Com.Revenuecat.Purchases.Interfaces.IPurchaseCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnCompleted (global::Com.Revenuecat.Purchases.Models.StoreTransaction storeTransaction, global::Com.Revenuecat.Purchases.CustomerInfo customerInfo);}
}

namespace Com.Revenuecat.Purchases.Interfaces {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='PurchaseErrorCallback']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/interfaces/PurchaseErrorCallback", "", "Com.Revenuecat.Purchases.Interfaces.IPurchaseErrorCallbackInvoker")]
	public interface IPurchaseErrorCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='PurchaseErrorCallback']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='com.revenuecat.purchases.PurchasesError'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("onError", "(Lcom/revenuecat/purchases/PurchasesError;Z)V", "GetOnError_Lcom_revenuecat_purchases_PurchasesError_ZHandler:Com.Revenuecat.Purchases.Interfaces.IPurchaseErrorCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnError (global::Com.Revenuecat.Purchases.PurchasesError error, bool userCancelled);}
}

namespace Com.Revenuecat.Purchases.Interfaces {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='ReceiveCustomerInfoCallback']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/interfaces/ReceiveCustomerInfoCallback", "", "Com.Revenuecat.Purchases.Interfaces.IReceiveCustomerInfoCallbackInvoker")]
	public interface IReceiveCustomerInfoCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='ReceiveCustomerInfoCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.revenuecat.purchases.PurchasesError']]"
		[global::Android.Runtime.Register ("onError", "(Lcom/revenuecat/purchases/PurchasesError;)V", "GetOnError_Lcom_revenuecat_purchases_PurchasesError_Handler:Com.Revenuecat.Purchases.Interfaces.IReceiveCustomerInfoCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnError (global::Com.Revenuecat.Purchases.PurchasesError error);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='ReceiveCustomerInfoCallback']/method[@name='onReceived' and count(parameter)=1 and parameter[1][@type='com.revenuecat.purchases.CustomerInfo']]"
		[global::Android.Runtime.Register ("onReceived", "(Lcom/revenuecat/purchases/CustomerInfo;)V", "GetOnReceived_Lcom_revenuecat_purchases_CustomerInfo_Handler:Com.Revenuecat.Purchases.Interfaces.IReceiveCustomerInfoCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnReceived (global::Com.Revenuecat.Purchases.CustomerInfo customerInfo);}
}

namespace Com.Revenuecat.Purchases.Interfaces {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='ReceiveOfferingsCallback']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/interfaces/ReceiveOfferingsCallback", "", "Com.Revenuecat.Purchases.Interfaces.IReceiveOfferingsCallbackInvoker")]
	public interface IReceiveOfferingsCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='ReceiveOfferingsCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.revenuecat.purchases.PurchasesError']]"
		[global::Android.Runtime.Register ("onError", "(Lcom/revenuecat/purchases/PurchasesError;)V", "GetOnError_Lcom_revenuecat_purchases_PurchasesError_Handler:Com.Revenuecat.Purchases.Interfaces.IReceiveOfferingsCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnError (global::Com.Revenuecat.Purchases.PurchasesError error);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='ReceiveOfferingsCallback']/method[@name='onReceived' and count(parameter)=1 and parameter[1][@type='com.revenuecat.purchases.Offerings']]"
		[global::Android.Runtime.Register ("onReceived", "(Lcom/revenuecat/purchases/Offerings;)V", "GetOnReceived_Lcom_revenuecat_purchases_Offerings_Handler:Com.Revenuecat.Purchases.Interfaces.IReceiveOfferingsCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnReceived (global::Com.Revenuecat.Purchases.Offerings offerings);}
}

namespace Com.Revenuecat.Purchases.Interfaces {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='SyncPurchasesCallback']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/interfaces/SyncPurchasesCallback", "", "Com.Revenuecat.Purchases.Interfaces.ISyncPurchasesCallbackInvoker")]
	public interface ISyncPurchasesCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='SyncPurchasesCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.revenuecat.purchases.PurchasesError']]"
		[global::Android.Runtime.Register ("onError", "(Lcom/revenuecat/purchases/PurchasesError;)V", "GetOnError_Lcom_revenuecat_purchases_PurchasesError_Handler:Com.Revenuecat.Purchases.Interfaces.ISyncPurchasesCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnError (global::Com.Revenuecat.Purchases.PurchasesError error);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='SyncPurchasesCallback']/method[@name='onSuccess' and count(parameter)=1 and parameter[1][@type='com.revenuecat.purchases.CustomerInfo']]"
		[global::Android.Runtime.Register ("onSuccess", "(Lcom/revenuecat/purchases/CustomerInfo;)V", "GetOnSuccess_Lcom_revenuecat_purchases_CustomerInfo_Handler:Com.Revenuecat.Purchases.Interfaces.ISyncPurchasesCallbackInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnSuccess (global::Com.Revenuecat.Purchases.CustomerInfo customerInfo);}
}

namespace Com.Revenuecat.Purchases.Interfaces {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='UpdatedCustomerInfoListener']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/interfaces/UpdatedCustomerInfoListener", "", "Com.Revenuecat.Purchases.Interfaces.IUpdatedCustomerInfoListenerInvoker")]
	public interface IUpdatedCustomerInfoListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.interfaces']/interface[@name='UpdatedCustomerInfoListener']/method[@name='onReceived' and count(parameter)=1 and parameter[1][@type='com.revenuecat.purchases.CustomerInfo']]"
		[global::Android.Runtime.Register ("onReceived", "(Lcom/revenuecat/purchases/CustomerInfo;)V", "GetOnReceived_Lcom_revenuecat_purchases_CustomerInfo_Handler:Com.Revenuecat.Purchases.Interfaces.IUpdatedCustomerInfoListenerInvoker, Taltatra.Maui.RevenueCat.Android")]
		void OnReceived (global::Com.Revenuecat.Purchases.CustomerInfo customerInfo);}
}

namespace Com.Revenuecat.Purchases.Models {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='PurchasingData']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/models/PurchasingData", "", "Com.Revenuecat.Purchases.Models.IPurchasingDataInvoker")]
	public interface IPurchasingData : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='PurchasingData']/method[@name='getProductId' and count(parameter)=0]"
		string ProductId {
			// The JNI descriptor "()Ljava/lang/String;" must match the Java getter getProductId
			// exactly, and a mismatch only shows up at run time when the method lookup fails. The
			// third argument names the connector on IPurchasingDataInvoker in the
			// Taltatra.Maui.RevenueCat.Android assembly. Renaming that invoker type, the connector
			// or the assembly breaks the binding for any managed class that implements this
			// interface and is called from Java. The managed property name ProductId can change
			// freely, but the registered strings cannot.
			[global::Android.Runtime.Register ("getProductId", "()Ljava/lang/String;", "GetGetProductIdHandler:Com.Revenuecat.Purchases.Models.IPurchasingDataInvoker, Taltatra.Maui.RevenueCat.Android")]
			get; 
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='PurchasingData']/method[@name='getProductType' and count(parameter)=0]"
		global::Com.Revenuecat.Purchases.ProductType ProductType {
			// Unlike ProductId's String, this return descriptor names the package's ProductType
			// class, and the managed return type must wrap that same Java class, because the value
			// crosses JNI as a reference to the Java object the wrapper holds.
			[global::Android.Runtime.Register ("getProductType", "()Lcom/revenuecat/purchases/ProductType;", "GetGetProductTypeHandler:Com.Revenuecat.Purchases.Models.IPurchasingDataInvoker, Taltatra.Maui.RevenueCat.Android")]
			get; 
		}
	}
}

namespace Com.Revenuecat.Purchases.Models {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='RawDataContainer']"
	[global::Android.Runtime.Register ("com/revenuecat/purchases/models/RawDataContainer", "", "Com.Revenuecat.Purchases.Models.IRawDataContainerInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] {"DataType"})]
	public interface IRawDataContainer : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.revenuecat.purchases.models']/interface[@name='RawDataContainer']/method[@name='getRawData' and count(parameter)=0]"
		global::Java.Lang.Object RawData {
			// DataType is erased on the JVM, so the descriptor returns java.lang.Object and the
			// managed property is typed Java.Lang.Object, while JavaTypeParameters only records
			// the parameter's name. Callers must convert the value themselves, for example with
			// JavaCast, to whatever type the concrete container holds.
			[global::Android.Runtime.Register ("getRawData", "()Ljava/lang/Object;", "GetGetRawDataHandler:Com.Revenuecat.Purchases.Models.IRawDataContainerInvoker, Taltatra.Maui.RevenueCat.Android")]
			get; 
		}
	}
}
