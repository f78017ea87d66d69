/*
 * Tracks which instrument the user has chosen. It keeps the whole model in a static in-memory
 * field and only its internal name in local storage. PersistAsync sets both, tells the behavior
 * tracker, preloads the instrument's image and empties the Akavache cache. ClearAsync resets all
 * of it. Because the full model lives only in memory, GetCurrentCachedInstrument returns null
 * after a restart until PersistAsync runs again, while GetInstrumentInternalName can still recover
 * the name from storage, including from an older key that held the whole model.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Akavache;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.DisplayInformation;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.Helper.CurrentInstrumentHelper
{
    public class CurrentInstrumentHelper : ICurrentInstrumentHelper, IClearable
    {
        /// <summary>
        /// Older storage key that held the whole serialized InstrumentModel.
        /// GetInstrumentInternalName still reads it and copies the name to the newer key.
        /// </summary>
        private const string LegacyCurrentInstrumentStorageKey = "CurrentInstrument";
        private const string CurrentInstrumentInternalNameKey = nameof(CurrentInstrumentInternalNameKey);

        private readonly IBehaviorTracker _behaviorTracker;
        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IAkavacheUtil _akavacheUtil;
        private readonly IDisplayInformationProvider _displayInformationProvider;
        private readonly IFileDownloadManager _fileDownloadManager;

        /// <summary>
        /// Static, so every instance of this helper shares the same selection. Volatile, so a write
        /// on one thread is seen by reads on other threads.
        /// </summary>
        private static volatile InstrumentModel _cachedInstrumentModel;

        public CurrentInstrumentHelper(
            IBehaviorTracker behaviorTracker,
            IMobileStorageFactory mobileStorageFactory,
            IAppSettingsProvider appSettingsProvider,
            IAkavacheUtil akavacheUtil,
            IDisplayInformationProvider displayInformationProvider,
            IFileDownloadManager fileDownloadManager)
        {
            _behaviorTracker = behaviorTracker;
            _mobileStorageFactory = mobileStorageFactory;
            _appSettingsProvider = appSettingsProvider;

            _akavacheUtil = akavacheUtil;
            _displayInformationProvider = displayInformationProvider;
            _fileDownloadManager = fileDownloadManager;
        }

        /// <summary>
        /// A null model or one with a blank internal name clears the selection. The tracker is
        /// still updated, with null values in that case. The image preload depends only on the
        /// model being non-null, so it runs even when the name is blank. Purging Akavache at the
        /// end stops data cached for the previous instrument from being served for the new one.
        /// </summary>
        public async Task PersistAsync(InstrumentModel currentInstrument)
        {
            var instrumentInternalName = currentInstrument?.InternalName;
            if (string.IsNullOrWhiteSpace(instrumentInternalName))
            {
                _cachedInstrumentModel = null;
                GetStorage().Remove(CurrentInstrumentInternalNameKey);
            }
            else
            {
                _cachedInstrumentModel = currentInstrument;
                GetStorage().SetString(CurrentInstrumentInternalNameKey, instrumentInternalName);
            }

            _behaviorTracker.SetInstrument(currentInstrument?.InstrumentGroupInternalName,
                currentInstrument?.Id, instrumentInternalName);
            if (currentInstrument != null)
            {
                _fileDownloadManager.PreloadFileFromUrl(OnboardingNoExperiencePageViewModel.GetCompressedImage(currentInstrument, _displayInformationProvider.GetDensity()));
            }

            await _akavacheUtil.PurgeAllAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// A group name preconfigured in app settings takes precedence. Otherwise the name comes
        /// from the in-memory instrument, so this returns null after a restart until PersistAsync
        /// has run.
        /// </summary>
        public string GetInstrumentGroupInternalName()
        {
            var instrumentGroupInternalName = _appSettingsProvider.GetAppSettings().InstrumentGroupInternalName;
            if (instrumentGroupInternalName == null)
            {
                var instrument = GetCurrentCachedInstrument();
                if (instrument == null)
                {
                    return null;
                }

                instrumentGroupInternalName = instrument.InstrumentGroupInternalName;
            }

            return instrumentGroupInternalName;
        }

        public string GetPreconfiguredInstrumentGroupInternalName()
        {
            return _appSettingsProvider.GetAppSettings()?.InstrumentGroupInternalName;
        }

        public bool IsInstrumentGroupPreConfigured()
        {
            return GetPreconfiguredInstrumentGroupInternalName() != null;
        }

        /// <summary>
        /// Looks in three places in turn: the in-memory model, the current storage key, then the
        /// legacy key. For example, after an upgrade with only legacy data, the name is read from
        /// the stored model and written under the new key, so the next lookup stops at the second
        /// step.
        /// </summary>
        public string GetInstrumentInternalName()
        {
            var instrumentInternalName = _cachedInstrumentModel?.InternalName;
            if (instrumentInternalName == null)
            {
                instrumentInternalName = GetStorage().GetString(CurrentInstrumentInternalNameKey);
            }

            if (instrumentInternalName == null)
            {
                instrumentInternalName = GetStorage().Get<InstrumentModel>(LegacyCurrentInstrumentStorageKey)?.InternalName;
                if (instrumentInternalName != null)
                {
                    // Persist to the new key
                    GetStorage().SetString(CurrentInstrumentInternalNameKey, instrumentInternalName);
                }
            }

            return instrumentInternalName;
        }

        public InstrumentModel GetCurrentCachedInstrument()
        {
            return _cachedInstrumentModel;
        }

        /// <summary>
        /// Removes both the current and the legacy key, so GetInstrumentInternalName cannot bring
        /// the selection back from legacy data afterwards.
        /// </summary>
        public Task ClearAsync()
        {
            _cachedInstrumentModel = null;
            GetStorage().Remove(CurrentInstrumentInternalNameKey);
            GetStorage().Remove(LegacyCurrentInstrumentStorageKey);
            _behaviorTracker.SetInstrument(null);
            return Task.CompletedTask;
        }

        private IMobileStorage GetStorage()
        {
            return _mobileStorageFactory.LocalStorage;
        }
    }
}
