/*
 * Holds a fixed table of Android device name strings mapped to version strings, and exposes a
 * copied view of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welrito.Common;

public static class DefaultAndroidDevicesWithFallback
{
  /// <summary>
  /// Each entry lists either specific version strings or a single "*" entry; the dictionary is
  /// public and mutable, so changes made here show up in every later read of ClientDeviceInfos.
  /// </summary>
  public static readonly Dictionary<string, string[]> DeviceInfos = new Dictionary<string, string[]>()
  {
    {
      "Huawei Nexus 6P",
      new string[2]{ "6.0", "6.0.1" }
    },
    {
      "LGE LG-H634",
      new string[1]{ "*" }
    },
    {
      "LGE LGLS770",
      new string[1]{ "*" }
    },
    {
      "LGE LG-H630D",
      new string[1]{ "*" }
    },
    {
      "LGE LG-H630",
      new string[1]{ "*" }
    },
    {
      "LGE LG-H631",
      new string[1]{ "*" }
    },
    {
      "LGE LG-H631MX",
      new string[1]{ "*" }
    },
    {
      "LGE LG-H635",
      new string[1]{ "*" }
    },
    {
      "LGE LG-H635A",
      new string[1]{ "*" }
    },
    {
      "LGE LG-H636",
      new string[1]{ "*" }
    },
    {
      "LGE LGMS631",
      new string[1]{ "*" }
    }
  };

  /// <summary>
  /// Builds a new dictionary with new lists on every access, so callers that modify the returned
  /// lists leave DeviceInfos unchanged.
  /// </summary>
  public static IReadOnlyDictionary<string, IList<string>> ClientDeviceInfos => (IReadOnlyDictionary<string, IList<string>>) DefaultAndroidDevicesWithFallback.DeviceInfos.ToDictionary<KeyValuePair<string, string[]>, string, IList<string>>((Func<KeyValuePair<string, string[]>, string>) (e => e.Key), (Func<KeyValuePair<string, string[]>, IList<string>>) (e => (IList<string>) e.Value.ToList<string>()));
}
