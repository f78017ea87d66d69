/*
 * Keeps the current instrument in memory and under one key in Akavache's LocalMachine cache, and
 * mirrors each change into the behavior tracker. PersistAsync updates memory, tracker and storage
 * together. GetCurrentCachedInstrumentAsync returns the in-memory copy while the flag marks it
 * valid; otherwise it reads storage and discards an instrument whose group differs from
 * App.Settings. InvalidateCurrentInstrument clears all three.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using NLog;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.Interfaces;
using Welrito.Mobile.Model;

using Welrito.Mobile.LocalCache;

namespace Welrito.Mobile.Helper
{
    public class CurrentInstrumentHelper : ICurrentInstrumentHelper
    {
        private const string CurrentInstrument = "CurrentInstrument";
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly IBlobCache CurrentInstrumentStorage = BlobCache.LocalMachine;

        private readonly IBehaviorTracker _behaviorTracker;
        private volatile InstrumentModel _cachedInstrumentModel;
        private volatile bool _cachedInstrumentModelInvalid = true;

        public CurrentInstrumentHelper(IBehaviorTracker behaviorTracker)
        {
            _behaviorTracker = behaviorTracker;
        }

        public async Task PersistAsync(InstrumentModel currentInstrument)
        {
            // A null instrument is accepted: the tracker receives null id and name and null is
            // stored.
            _cachedInstrumentModel = currentInstrument;
            _cachedInstrumentModelInvalid = false;

            _behaviorTracker.SetInstrument(currentInstrument?.Id, currentInstrument?.Name);

            await CurrentInstrumentStorage.InsertObject(CurrentInstrument, currentInstrument);
            await CurrentInstrumentStorage.Flush();
        }

        public async Task<InstrumentModel> GetCurrentCachedInstrumentAsync()
        {
            if (!_cachedInstrumentModelInvalid) return _cachedInstrumentModel;

            // A missing key gives null instead of a KeyNotFoundException; the flag stays set, so
            // the next call reads storage again.
            _cachedInstrumentModel = await CurrentInstrumentStorage.GetObjectOrDefaultAsync<InstrumentModel>(CurrentInstrument);
            if (_cachedInstrumentModel == null)
            {
                return null;
            }

            if (_cachedInstrumentModel.InstrumentGroupInternalName != App.Settings.InstrumentGroupInternalName)
            {
                Logger.Error("Cached instrument({0}) for app did not match configured instrument ({1}).", _cachedInstrumentModel.InstrumentGroupInternalName, App.Settings.InstrumentGroupInternalName);
                await InvalidateCurrentInstrument();
                return null;
            }

            _behaviorTracker.SetInstrument(_cachedInstrumentModel.Id, _cachedInstrumentModel.Name);
            return _cachedInstrumentModel;
        }

        public async Task InvalidateCurrentInstrument()
        {
            _cachedInstrumentModel = null;
            // The flag is cleared along with a null value, so later reads return null from memory
            // without querying storage until PersistAsync stores an instrument.
            _cachedInstrumentModelInvalid = false;

            await CurrentInstrumentStorage.InvalidateObject<InstrumentModel>(CurrentInstrument);
            await CurrentInstrumentStorage.Flush();

            _behaviorTracker.SetInstrument(null, null);
        }
    }
}
