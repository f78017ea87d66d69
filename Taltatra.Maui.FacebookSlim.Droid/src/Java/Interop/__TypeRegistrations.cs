/*
 * Registers empty package and lookup arrays with TypeManager, adding no Java-to-managed type
 * mappings; Lookup resolves a Java type name through a mapping array, returning null when none
 * matches.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	/// <summary>
	/// Support class for Java.Interop.TypeManager.
	/// </summary>
	class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
				new string[]{
				},
				new Converter<string, Type>[]{
				}
			);
		}

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage ("Trimming", "IL2057")]
		static Type Lookup (string[] mappings, string javaType)
		{
			var type = TypeManager.LookupTypeMapping (mappings, javaType);
			if (type == null)
				return null;
			return Type.GetType (type);
		}
	}
}
