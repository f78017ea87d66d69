/*
 * Synchronous string-only store whose Get takes a caller-supplied default value.
 */
namespace Welrito.Mobile.MobileStorage.Wrappers
{
    public interface IStorageWrapper
    {
        void Set(string key, string value);
        string Get(string key, string defaultValue);
        void Remove(string key);
        bool ContainsKey(string key);
    }
}
