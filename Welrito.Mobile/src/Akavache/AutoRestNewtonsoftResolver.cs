/*
 * Resolves JSON converters per type from a fixed list, with the Color converter placed ahead of
 * the REST client's converters.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Welrito.Mobile.MobileStorage.XamarinFormsSupport;

namespace Welrito.Mobile.Akavache;

public class AutoRestNewtonsoftResolver : DefaultContractResolver
{
    protected readonly JsonConverter[] Converters;

    public AutoRestNewtonsoftResolver()
    {
        Converters = RestClient.AutoRestNewtonsoftConverters.Converters
            .Prepend(new XamarinFormsSupportColorConverter())
            .ToArray();
    }

    protected override JsonConverter? ResolveContractConverter(Type objectType)
    {
        // The first match wins, so the prepended Color converter overrides any REST converter that
        // also claims Color; with no match, default resolution applies.
        return Converters.FirstOrDefault(c => c.CanConvert(objectType)) ?? base.ResolveContractConverter(objectType);
    }
}
