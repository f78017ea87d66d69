/*
 * Key-value storage contract: generic Set, Get and TryGet for reference-type objects, typed
 * accessors for bools, strings, ints, enums, floats, doubles and dates, key removal and lookup,
 * and list append and read.
 */
namespace Welrito.Mobile.MobileStorage
{
    public interface IMobileStorage
    {
        void Set<T>(string key, T value) where T : class;
        T Get<T>(string key) where T : class;
        /// <summary>
        /// TryGet pairs a bool result with an out value, the pattern each typed group below repeats
        /// alongside a Set and a nullable Get.
        /// </summary>
        bool TryGet<T>(string key, out T value) where T : class;

        // Primitives (best)
        void SetBool(string key, bool value);
        bool? GetBool(string key);
        bool TryGetBool(string key, out bool value);

        void SetString(string key, string value);
        string GetString(string key);
        bool TryGetString(string key, out string value);

        void SetInt(string key, int value);
        int? GetInt(string key);
        bool TryGetInt(string key, out int value);

        /// <summary>
        /// The struct, Enum constraint restricts TEnum to enum types, which lets GetEnum return a
        /// nullable TEnum.
        /// </summary>
        void SetEnum<TEnum>(string key, TEnum value) where TEnum : struct, Enum;
        TEnum? GetEnum<TEnum>(string key) where TEnum : struct, Enum;
        bool TryGetEnum<TEnum>(string key, out TEnum value) where TEnum : struct, Enum;

        void SetFloat(string key, float value);
        float? GetFloat(string key);
        bool TryGetFloat(string key, out float value);

        void SetDouble(string key, double value);
        double? GetDouble(string key);
        bool TryGetDouble(string key, out double value);

        void SetDateTime(string key, DateTime value);
        DateTime? GetDateTime(string key);
        bool TryGetDateTime(string key, out DateTime value);

        void Remove(string key);
        bool ContainsKey(string key);
        
        // List
        List<T> AddToList<T>(string key, T value);        
        List<T> GetList<T>(string key);

    }
}
