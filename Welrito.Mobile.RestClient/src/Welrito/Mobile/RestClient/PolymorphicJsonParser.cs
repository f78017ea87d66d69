/*
 * Turns a JSON object into an instance of the class in this assembly that it names, or returns the
 * object unchanged when it names no class.
 */
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Welrito.Mobile.RestClient
{
	public class PolymorphicJsonParser
	{
		private static readonly IDictionary<string, System.Type> TypesWithDiscriminator = LoadTypesWithDiscriminator();

		private static IDictionary<string, System.Type> LoadTypesWithDiscriminator()
		{
			return typeof(PolymorphicJsonParser).Assembly.GetTypes()
				.Where(t => t.GetProperty("Discriminator") != null)
				.ToDictionary(t => t.Name, t => t);
		}

		public static object Parse(JObject jObject)
		{
			// Only the lowercase key "discriminator" is read, because the indexer is
			// case-sensitive, and its text must equal a class's simple name exactly.
			string discriminator = jObject["Discriminator".ToLowerInvariant()]?.Value<string>();
			if (discriminator != null)
			{
				System.Type type;
				if (!TypesWithDiscriminator.TryGetValue(discriminator, out type))
					throw new System.Exception($"no type with discriminator found for name \"{discriminator}\"");
				return jObject.ToObject(type);
			}
			return jObject;
		}
	}
}
