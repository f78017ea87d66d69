/*
 * Contract for view models that need an instrument: the selected instrument, whether one is
 * required, and a command that opens instrument selection.
 */
using Welrito.Mobile.Model;
using System.Windows.Input;

namespace Welrito.Mobile.Interfaces.UI
{
	public interface IInstrumentIsRequired
	{
		InstrumentModel SelectedInstrument { get; set; }
		ICommand NavigateToInstrumentSelectionCommand { get; }
		bool RequireInstrument { get; set; }
	}
}
