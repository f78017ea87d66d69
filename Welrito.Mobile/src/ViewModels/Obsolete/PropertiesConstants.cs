/*
 * Obsolete key names for SelectedInstrumentId, SelectedSong, CurrentBpm, Level and PitchValue;
 * each value equals its constant's name.
 */
namespace Welrito.Mobile.ViewModels.Obsolete
{
	public static class PropertiesConstants
	{
		public const string SelectedInstrumentId = nameof(SelectedInstrumentId);
		public const string SelectedSong = nameof(SelectedSong);
		public const string CurrentBpm = nameof(CurrentBpm);
		public const string Level = nameof(Level);
		public const string PitchValue = nameof(PitchValue);
	}
}
