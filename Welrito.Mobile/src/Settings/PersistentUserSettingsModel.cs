/*
 * Holds the user settings that UserSettingsManager saves to local storage, as bindable properties
 * with their starting values. Each setter goes through Prism's SetProperty, which raises
 * PropertyChanged only when the value differs. The manager listens to those events and writes each
 * change to storage, so assigning a property is all it takes to save it.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace Welrito.Mobile.Settings
{
    public class PersistentUserSettingsModel : BindableBase
    {
        // default zoom level is wider
        private float _scoreSheetZoomLevel = 0.6f;
        public float ScoreSheetZoomLevel
        {
            get => _scoreSheetZoomLevel;
            set => SetProperty(ref _scoreSheetZoomLevel, value);
        }

        /// <summary>
        /// Evaluated per instance at construction, so tablets start at 1 and every other idiom at
        /// 0.6.
        /// </summary>
        private float _pianoScoreSheetZoomLevel = Device.Idiom == TargetIdiom.Tablet ? 1f : 0.6f;
        public float PianoScoreSheetZoomLevel
        {
            get => _pianoScoreSheetZoomLevel;
            set => SetProperty(ref _pianoScoreSheetZoomLevel, value);
        }

        private float _metronomeVolume;
        public float MetronomeVolume
        {
            get => _metronomeVolume;
            set => SetProperty(ref _metronomeVolume, value);
        }

        private float _instrumentVolume = 100f;
        public float InstrumentVolume
        {
            get => _instrumentVolume;
            set => SetProperty(ref _instrumentVolume, value);
        }

        private float _accompanimentVolume = 100f;

        public float AccompanimentVolume
        {
            get => _accompanimentVolume;
            set
            {
                SetProperty(ref _accompanimentVolume, value);

                // Raised on every set, even when SetProperty found the value unchanged, because
                // the setter does not check its result; listeners then re-read the derived flag,
                // which has no field of its own.
                RaisePropertyChanged(nameof(AccompanimentVolumeOff));
            }
        }

        /// <summary>
        /// Exact float comparison, so only a volume of exactly 0 counts as off and 0.01 does not;
        /// with the default of 100 it starts false.
        /// </summary>
        public bool AccompanimentVolumeOff => AccompanimentVolume == 0f;

        private bool _expertModeActive;
        public bool ExpertModeActive
        {
            get => _expertModeActive;
            set => SetProperty(ref _expertModeActive, value);
        }

        private int _tune = 440;
        public int Tune
        {
            get => _tune;
            set => SetProperty(ref _tune, value);
        }

        private bool _positionIndicatorLineBeatAnimated = true;
        public bool PositionIndicatorLineBeatAnimated
        {
            get => _positionIndicatorLineBeatAnimated;
            set => SetProperty(ref _positionIndicatorLineBeatAnimated, value);
        }

        private bool _positionIndicatorBallVisualized = true;
        public bool PositionIndicatorBallVisualized
        {
            get => _positionIndicatorBallVisualized;
            set => SetProperty(ref _positionIndicatorBallVisualized, value);
        }
    }
}
