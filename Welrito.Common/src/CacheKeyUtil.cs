/*
 * Builds colon-separated cache keys from a base key, a specific key and any number of extra
 * values.
 */
using System.Text;

namespace Welrito.Common;

public static class CacheKeyUtil
{
  public static string GetKey(string baseKey, string specificKey, params object[] parameters)
  {
    NotNullUtil.CheckNonNull<string>(baseKey, nameof (baseKey));
    NotNullUtil.CheckNonNull<string>(specificKey, nameof (specificKey));
    StringBuilder stringBuilder = new StringBuilder(baseKey);
    stringBuilder.Append(':');
    stringBuilder.Append(specificKey);
    // Each parameter adds ':' plus its ToString text, so GetKey("user", "profile", 42, "en") gives
    // "user:profile:42:en"; a null parameter leaves an empty segment.
    foreach (object parameter in parameters)
    {
      stringBuilder.Append(':');
      stringBuilder.Append(parameter);
    }
    return stringBuilder.ToString();
  }
}
