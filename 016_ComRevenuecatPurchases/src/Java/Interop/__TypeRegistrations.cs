/*
 * Registers two Java package prefixes with the Android type manager, each paired with a converter
 * that maps a Java class name to a .NET type. Each converter builds its package's mapping array on
 * its first call. It then hands that array to Lookup, which resolves the mapped name through
 * TypeManager.LookupTypeMapping and Type.GetType.
 */
using System;
using Android.Runtime;
using Java.Lang;


namespace Java.Interop
{
	class __TypeRegistrations
	{
		static		string[]				package_com_revenuecat_purchases_models_mappings;
		static		string[]				package_com_revenuecat_purchases_mappings;

		public static void RegisterPackages ()
		{
			// Package names and converters are paired by position, so both arrays must keep the
			// same order.
			TypeManager.RegisterPackages (
				new[] {
					"com/revenuecat/purchases/models",
					"com/revenuecat/purchases",
				},
				new Converter<string,Type> [] {
					klass => lookup_com_revenuecat_purchases_models_package (klass),
					klass => lookup_com_revenuecat_purchases_package (klass),
				}
			);
		}


		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage ("Trimming", "IL2057")]
		static Type Lookup (string[] mappings, string javaType)
		{
		    var type = TypeManager.LookupTypeMapping (mappings, javaType);
		    // An unmapped class yields null, and Type.GetType also returns null if the mapped name
		    // cannot be loaded.
		    return type == null ? null : Type.GetType (type);
		}


		static Type lookup_com_revenuecat_purchases_models_package (string klass)
		{
			// The array is built on first lookup and reused afterwards.
			if (package_com_revenuecat_purchases_models_mappings == null) {
				// Each entry joins a Java class name and a managed type name with a colon.
				package_com_revenuecat_purchases_models_mappings = new string[] {
					"com/revenuecat/purchases/models/StoreProduct$DefaultImpls:Com.Revenuecat.Purchases.Models.IStoreProduct/DefaultImpls",
					"com/revenuecat/purchases/models/SubscriptionOption$DefaultImpls:Com.Revenuecat.Purchases.Models.ISubscriptionOption/DefaultImpls",
				};
			}

			return Lookup (package_com_revenuecat_purchases_models_mappings, klass);
		}

		static Type lookup_com_revenuecat_purchases_package (string klass)
		{
			// The root package uses the same lazy build as the models package.
			if (package_com_revenuecat_purchases_mappings == null) {
				package_com_revenuecat_purchases_mappings = new string[] {
					"com/revenuecat/purchases/ProrationMode$DefaultImpls:Com.Revenuecat.Purchases.IProrationMode/DefaultImpls",
					"com/revenuecat/purchases/ReplacementMode$DefaultImpls:Com.Revenuecat.Purchases.IReplacementMode/DefaultImpls",
				};
			}

			return Lookup (package_com_revenuecat_purchases_mappings, klass);
		}
	}
}
