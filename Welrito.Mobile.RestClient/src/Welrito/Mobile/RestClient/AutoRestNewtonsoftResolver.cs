/*
 * Supplies Newtonsoft.Json with this assembly's own converters: the constructor creates one
 * instance of each concrete JsonConverter subclass whose name ends in "NewtonsoftConverter", and
 * contract resolution uses the first that accepts a type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Welrito.Mobile.RestClient;

public class AutoRestNewtonsoftResolver : DefaultContractResolver
{
  public AutoRestNewtonsoftResolver()
  {
    var converterTypes = typeof(AutoRestNewtonsoftResolver).Assembly
      .GetTypes()
      .Where(t => t.IsSubclassOf(typeof(JsonConverter)))
      .Where(t => !t.IsAbstract)
      .Where(t => t.Name.EndsWith("NewtonsoftConverter"))
      .ToArray();

    if (!converterTypes.Any())
    {
      throw new("no newtonsoft converters found");
    }

    // Activator.CreateInstance needs a public parameterless constructor on each converter, or
    // construction throws.
    this._converters = converterTypes.Select(Activator.CreateInstance).Cast<JsonConverter>().ToArray();
  }

  readonly JsonConverter[] _converters;

  protected override JsonConverter ResolveContractConverter(Type objectType)
  {
    // If two converters accept the same type, the one found first by GetTypes wins.
    var converter = _converters.FirstOrDefault(c => c.CanConvert(objectType));
    return converter ?? base.ResolveContractConverter(objectType);
  }
}
