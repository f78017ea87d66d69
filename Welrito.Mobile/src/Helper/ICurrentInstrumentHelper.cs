/*
 * Stores, reads and invalidates the cached current instrument as an InstrumentModel.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Model;

namespace Welrito.Mobile.Helper
{
	public interface ICurrentInstrumentHelper
	{
		Task PersistAsync(InstrumentModel currentInstrument);
		Task<InstrumentModel> GetCurrentCachedInstrumentAsync();
		Task InvalidateCurrentInstrument();
	}
}
