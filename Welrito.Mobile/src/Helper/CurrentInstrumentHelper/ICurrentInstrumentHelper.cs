/*
 * Persists the current instrument, returns it from cache, and reports instrument and instrument
 * group internal names, including whether the group was preconfigured.
 */
using Welrito.Mobile.Model;
using Welrito.Mobile.ViewModels._Helper;

namespace Welrito.Mobile.Helper.CurrentInstrumentHelper
{
    public interface ICurrentInstrumentHelper : IClearable
    {
        Task PersistAsync(InstrumentModel currentInstrument);
        InstrumentModel GetCurrentCachedInstrument();
        string GetInstrumentGroupInternalName();
        string GetPreconfiguredInstrumentGroupInternalName();
        bool IsInstrumentGroupPreConfigured();
        string GetInstrumentInternalName();
    }
}
