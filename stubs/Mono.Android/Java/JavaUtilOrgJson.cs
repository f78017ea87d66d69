// Stand-in for Mono.Android's Java.Util.Date and Org.Json (JSONObject, JSONArray): managed
// implementations whose state lives on their handle, so it survives a trip through JNI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/Date", DoNotGenerateAcw = true)]
    public class Date : Java.Lang.Object
    {
        public Date()
            : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
        {
        }

        public Date(long date)
            : base(JniHandleTable.NewObject("java/util/Date", date), JniHandleOwnership.TransferLocalRef)
        {
        }

        protected Date(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public virtual long Time
        {
            get => JniHandleTable.Get(Handle)?.Value is long time ? time : 0L;
            set
            {
                var entry = JniHandleTable.Get(Handle);
                if (entry != null)
                {
                    entry.Value = value;
                }
            }
        }

        /// <summary>
        /// Formats the time in UTC as RFC 1123 text, e.g. "Thu, 01 Jan 1970 00:00:00 GMT" for 0,
        /// not in the local-time form that java.util.Date.toString() uses.
        /// </summary>
        public override string ToString() => DateTimeOffset.FromUnixTimeMilliseconds(Time).ToString("R", CultureInfo.InvariantCulture);
    }
}

namespace Org.Json
{
    [Register("org/json/JSONObject", DoNotGenerateAcw = true)]
    public class JSONObject : Java.Lang.Object
    {
        public JSONObject()
            : this((IDictionary)null)
        {
        }

        public JSONObject(IDictionary copyFrom)
            : base(JniHandleTable.NewObject("org/json/JSONObject", ToMap(copyFrom)), JniHandleOwnership.TransferLocalRef)
        {
        }

        protected JSONObject(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        internal IDictionary<string, object> Map
        {
            get
            {
                var entry = JniHandleTable.Get(Handle);
                if (!(entry?.Value is IDictionary<string, object> map))
                {
                    map = new Dictionary<string, object>();
                    if (entry != null)
                    {
                        entry.Value = map;
                    }
                }

                return map;
            }
        }

        public int Length() => Map.Count;

        public bool Has(string name) => Map.ContainsKey(name);

        /// <summary>
        /// Gives null for any stored value that is not a Java.Lang.Object, such as a string or int
        /// put directly, unlike org.json's opt, which returns whatever value is stored.
        /// </summary>
        public Java.Lang.Object Opt(string name) => Map.TryGetValue(name, out var value) ? value as Java.Lang.Object : null;

        public string OptString(string name) => Map.TryGetValue(name, out var value) ? value?.ToString() ?? string.Empty : string.Empty;

        /// <summary>
        /// Stores null values as well, where org.json's put removes the name when the value is
        /// null.
        /// </summary>
        public JSONObject Put(string name, object value)
        {
            Map[name] = value;
            return this;
        }

        public override string ToString() => Json.Write(Map);

        private static IDictionary<string, object> ToMap(IDictionary copyFrom)
        {
            var map = new Dictionary<string, object>();
            if (copyFrom != null)
            {
                foreach (DictionaryEntry pair in copyFrom)
                {
                    map[pair.Key?.ToString() ?? "null"] = pair.Value;
                }
            }

            return map;
        }
    }

    [Register("org/json/JSONArray", DoNotGenerateAcw = true)]
    public class JSONArray : Java.Lang.Object
    {
        public JSONArray()
            : this((ICollection)null)
        {
        }

        public JSONArray(ICollection copyFrom)
            : base(JniHandleTable.NewObject("org/json/JSONArray", copyFrom?.Cast<object>().ToList() ?? new List<object>()), JniHandleOwnership.TransferLocalRef)
        {
        }

        protected JSONArray(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        internal IList<object> Items => JniHandleTable.Get(Handle)?.Value as IList<object> ?? new List<object>();

        public int Length() => Items.Count;

        public override string ToString() => Json.Write(Items);
    }

    internal static class Json
    {
        public static string Write(object value)
        {
            var sb = new StringBuilder();
            Write(sb, value);
            return sb.ToString();
        }

        private static void Write(StringBuilder sb, object value)
        {
            switch (value)
            {
                case null:
                    sb.Append("null");
                    break;
                case string s:
                    // Escapes only backslash, quote and newline; org.json also escapes the other
                    // control characters.
                    sb.Append('"').Append(s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n")).Append('"');
                    break;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    break;
                case JSONObject o:
                    Write(sb, o.Map);
                    break;
                case JSONArray a:
                    Write(sb, a.Items);
                    break;
                case IDictionary<string, object> map:
                    sb.Append('{');
                    var first = true;
                    foreach (var pair in map)
                    {
                        if (!first)
                        {
                            sb.Append(',');
                        }

                        first = false;
                        Write(sb, pair.Key);
                        sb.Append(':');
                        Write(sb, pair.Value);
                    }

                    sb.Append('}');
                    break;
                case IDictionary dictionary:
                    Write(sb, dictionary.Keys.Cast<object>().ToDictionary(k => k?.ToString() ?? "null", k => dictionary[k]));
                    break;
                case IEnumerable items:
                    sb.Append('[');
                    var firstItem = true;
                    foreach (var item in items)
                    {
                        if (!firstItem)
                        {
                            sb.Append(',');
                        }

                        firstItem = false;
                        Write(sb, item);
                    }

                    sb.Append(']');
                    break;
                case IFormattable number:
                    sb.Append(number.ToString(null, CultureInfo.InvariantCulture));
                    break;
                default:
                    Write(sb, value.ToString());
                    break;
            }
        }
    }
}
