/*
 * Holds a Bpm value only in memory; each created settings model gets its own, and it is never
 * stored.
 */
using Prism.Mvvm;

namespace Welrito.Mobile.Settings
{
    public class VolatileUserSettingsModel : BindableBase
    {
        private double _bpm;

        public double Bpm
        {
            get => _bpm;
            set => SetProperty(ref _bpm, value);
        }
    }
}
