/*
 * Keeps calibration delays in the device's local storage, one entry per key built from the
 * session's lowest detection frequency. A separate list under KeysStorageKey records every key
 * written, because the storage offers no lookup by prefix and ClearStorage needs that list to find
 * the values to delete. SetCalibrationValue registers the key before writing the value, while
 * GetCalibrationValue reads the value directly.
 */
using System.Globalization;
using System.Linq;
using Welrito.LiveFeedback.Lib;
using Welrito.Mobile.MobileStorage;

namespace Welrito.Mobile.CalibrationValueManagement
{
    /// <summary>
    /// Keeps the measured audio delay (milliseconds) on the device, one value per lowest detected
    /// frequency, since the delay depends on it; sessions with the same lowest frequency share it.
    /// </summary>
    public class CalibrationValueStorage : ICalibrationValueStorage
    {
        private const string KeyPrefix = "CalibrationDelayInMilliseconds";
        private const string KeysStorageKey = KeyPrefix + "-Keys";

        private readonly IMobileStorage _storage;

        public CalibrationValueStorage(IMobileStorageFactory mobileStorageFactory)
        {
            _storage = mobileStorageFactory.LocalStorage;
        }

        public double? GetCalibrationValue(WelritoSessionInfo welritoSessionInfo) => _storage.GetDouble(GetKey(welritoSessionInfo));

        public void SetCalibrationValue(WelritoSessionInfo welritoSessionInfo, double calibrationValue)
        {
            var key = GetKey(welritoSessionInfo);
            // The membership check keeps the key list free of duplicates when a stored value is
            // overwritten.
            if (!_storage.GetList<string>(KeysStorageKey).Contains(key))
            {
                _storage.AddToList(KeysStorageKey, key);
            }

            _storage.SetDouble(key, calibrationValue);
        }

        public void ClearStorage()
        {
            foreach (var key in _storage.GetList<string>(KeysStorageKey))
            {
                _storage.Remove(key);
            }

            // The index list is dropped last, after every value it names has been removed.
            _storage.Remove(KeysStorageKey);
        }

        /// <summary>
        /// The invariant culture keeps the key text the same whatever the device's locale.
        /// </summary>
        private static string GetKey(WelritoSessionInfo sessionInfo) =>
            $"{KeyPrefix}-{sessionInfo.MinDetectFrequency.ToString(CultureInfo.InvariantCulture)}";
    }
}
