/*
 * Loads the persistent settings from local storage once, keeps them saved as they change, and
 * hands out settings models that pair them with fresh in-memory ones. The constructor only
 * registers a Lazy factory, and the first CreateModel call runs it. The factory reads each stored
 * key over the model's defaults, migrates the old pitch key, and then subscribes a handler that
 * writes every later change back under the matching key. Every UserSettingsModel returned shares
 * that single persistent model, wraps it with a new VolatileUserSettingsModel, and re-raises both
 * models' changes under prefixed names until it is disposed.
 */
using System;
using System.ComponentModel;
using Welrito.Common;
using Welrito.Mobile.MobileStorage;
using Device = Xamarin.Forms.Device;

namespace Welrito.Mobile.Settings
{
    public class UserSettingsManager : IUserSettingsManager
    {
        // keys
        private const string LegacyCurrentPitchStorageKey = "CurrentPitchStorageKey";
        /// <summary>
        /// Every current key is this prefix plus the property name, e.g. "settings-" + "Tune" gives
        /// "settings-Tune"; the legacy pitch key above has no prefix.
        /// </summary>
        private const string StoragePrefix = "settings-";

        // persistent
        private const string MetronomeVolumeStorageKey = StoragePrefix + "MetronomeVolume";
        private const string InstrumentVolumeStorageKey =  StoragePrefix + "InstrumentVolume";
        private const string AccompanimentVolumeStorageKey =  StoragePrefix + "AccompanimentVolume";
        private const string ExpertModeActiveStorageKey =  StoragePrefix + "ExpertModeActive";
        private const string TuneStorageKey =  StoragePrefix + "Tune";
        private const string PositionIndicatorLineBeatAnimatedStorageKey =  StoragePrefix + "PositionIndicatorLineBeatAnimated";
        private const string PositionIndicatorBallVisualizedStorageKey =  StoragePrefix + "PositionIndicatorBallVisualized";
        private const string ScoreSheetZoomLevelStorageKey =  StoragePrefix + "ScoreSheetZoomLevel";
        private const string PianoScoreSheetZoomLevelStorageKey =  StoragePrefix + "PianoScoreSheetZoomLevel";

        /// <summary>
        /// Built only on the first Value read; Lazy's default mode runs the factory once even with
        /// concurrent readers, so all created models share one instance.
        /// </summary>
        private readonly Lazy<PersistentUserSettingsModel> _persistentModel;

        public UserSettingsManager(IMobileStorageFactory mobileStorageFactory)
        {
            _persistentModel = new Lazy<PersistentUserSettingsModel>(() =>
            {
                var persistentModel = new PersistentUserSettingsModel();

                // The factory captures mobileStorageFactory, so LocalStorage is first read when
                // the first model is created rather than in the constructor.
                var localStorage = mobileStorageFactory.LocalStorage;

                var metronomeVolume = 0f;
                // Each TryGet overrides the model's default only when its key is present;
                // otherwise the field initializer value stays, e.g. InstrumentVolume remains 100
                // when nothing is stored.
                if (localStorage.TryGetFloat(MetronomeVolumeStorageKey, out metronomeVolume))
                {
                    persistentModel.MetronomeVolume = metronomeVolume;
                }

                var instrumentVolume = 0f;
                if (localStorage.TryGetFloat(InstrumentVolumeStorageKey, out instrumentVolume))
                {
                    persistentModel.InstrumentVolume = instrumentVolume;
                }

                var accompanimentVolume = 0f;
                if (localStorage.TryGetFloat(AccompanimentVolumeStorageKey, out accompanimentVolume))
                {
                    // Goes through the setter, so the derived off flag is raised too, e.g. a
                    // stored 0 makes AccompanimentVolumeOff true.
                    persistentModel.AccompanimentVolume = accompanimentVolume;
                }

                var zoom = 0f;
                if (localStorage.TryGetFloat(ScoreSheetZoomLevelStorageKey, out zoom))
                {
                    persistentModel.ScoreSheetZoomLevel = zoom;
                }

                var pianoZoom = 0f;
                if (localStorage.TryGetFloat(PianoScoreSheetZoomLevelStorageKey, out pianoZoom))
                {
                    persistentModel.PianoScoreSheetZoomLevel = pianoZoom;
                }

                var expertModeActive = false;
                if (localStorage.TryGetBool(ExpertModeActiveStorageKey, out expertModeActive))
                {
                    persistentModel.ExpertModeActive = expertModeActive;
                }

                var tune = 0;
                // If neither this key nor the legacy one is present, Tune keeps its default of
                // 440.
                if (localStorage.TryGetInt(TuneStorageKey, out tune))
                {
                    persistentModel.Tune = tune;
                }
                // ReSharper disable once RedundantIfElseBlock
                else // try to fallback to legacy plain NSUserDefaults storage
                {
                    var currentPitch = 0;
                    if (localStorage.TryGetInt(LegacyCurrentPitchStorageKey, out currentPitch))
                    {
                        persistentModel.Tune = currentPitch;
                        // Written explicitly because the save handler is attached only at the end
                        // of this factory; on the next load the new key exists, so the legacy key
                        // is no longer consulted.
                        localStorage.SetInt(TuneStorageKey, currentPitch);
                    }
                }

                // A stored false overrides the default true, and a missing key leaves it true; the
                // same holds for the ball setting below.
                var positionIndicatorLineBeatAnimated = false;
                if (localStorage.TryGetBool(PositionIndicatorLineBeatAnimatedStorageKey, out positionIndicatorLineBeatAnimated))
                {
                    persistentModel.PositionIndicatorLineBeatAnimated = positionIndicatorLineBeatAnimated;
                }

                var positionIndicatorBallVisualized = false;
                if (localStorage.TryGetBool(PositionIndicatorBallVisualizedStorageKey, out positionIndicatorBallVisualized))
                {
                    persistentModel.PositionIndicatorBallVisualized = positionIndicatorBallVisualized;
                }

                // Attached only after all loading, so the assignments above do not write the
                // values they just read back to storage; from here on, every change is saved at
                // once under its key.
                persistentModel.PropertyChanged += (o, args) =>
                {
                    var propertyName = args.PropertyName;
                    // Names without a case, such as AccompanimentVolumeOff raised by the
                    // accompaniment setter, fall through and are not stored.
                    switch (propertyName)
                    {
                        // Each case writes with the same typed call its key is read with above:
                        // float, bool or int.
                        case nameof(PersistentUserSettingsModel.MetronomeVolume):
                            localStorage.SetFloat(MetronomeVolumeStorageKey,
                                persistentModel.MetronomeVolume);
                            break;
                        case nameof(PersistentUserSettingsModel.InstrumentVolume):
                            localStorage.SetFloat(InstrumentVolumeStorageKey,
                                persistentModel.InstrumentVolume);
                            break;
                        case nameof(PersistentUserSettingsModel.AccompanimentVolume):
                            localStorage.SetFloat(AccompanimentVolumeStorageKey,
                                persistentModel.AccompanimentVolume);
                            break;
                        case nameof(PersistentUserSettingsModel.ScoreSheetZoomLevel):
                            localStorage.SetFloat(ScoreSheetZoomLevelStorageKey,
                                persistentModel.ScoreSheetZoomLevel);
                            break;
                        case nameof(PersistentUserSettingsModel.PianoScoreSheetZoomLevel):
                            localStorage.SetFloat(PianoScoreSheetZoomLevelStorageKey,
                                persistentModel.PianoScoreSheetZoomLevel);
                            break;
                        case nameof(PersistentUserSettingsModel.ExpertModeActive):
                            localStorage.SetBool(ExpertModeActiveStorageKey,
                                persistentModel.ExpertModeActive);
                            break;
                        case nameof(PersistentUserSettingsModel.Tune):
                            localStorage.SetInt(TuneStorageKey, persistentModel.Tune);
                            break;
                        case nameof(PersistentUserSettingsModel.PositionIndicatorLineBeatAnimated):
                            localStorage.SetBool(PositionIndicatorLineBeatAnimatedStorageKey, persistentModel.PositionIndicatorLineBeatAnimated);
                            break;
                        case nameof(PersistentUserSettingsModel.PositionIndicatorBallVisualized):
                            localStorage.SetBool(PositionIndicatorBallVisualizedStorageKey, persistentModel.PositionIndicatorBallVisualized);
                            break;
                    }
                };
                
                // Returned with the handler still attached; nothing here detaches it, so the model
                // keeps saving changes for as long as it lives.
                return persistentModel;
            });
        }

        /// <summary>
        /// Each call returns a new wrapper with a new VolatileUserSettingsModel, so Bpm starts at 0
        /// per model, while the persistent part is the shared instance; disposing the wrapper
        /// detaches it from that instance.
        /// </summary>
        public UserSettingsModel CreateModel() => 
            new UserSettingsModel(_persistentModel.Value, new VolatileUserSettingsModel());
    }

    /// <summary>
    /// Combines the shared persistent settings and one volatile set behind a single change notifier
    /// that views can bind to.
    /// </summary>
    public class UserSettingsModel : Prism.Mvvm.BindableBase, IDisposable
    {
        public PersistentUserSettingsModel PersistentUserSettings { get; }

        public VolatileUserSettingsModel VolatileUserSettings { get; }

        public UserSettingsModel(
            PersistentUserSettingsModel persistentUserSettings, VolatileUserSettingsModel volatileUserSettings)
        {
            PersistentUserSettings = persistentUserSettings.CheckNonNull(nameof(persistentUserSettings));
            VolatileUserSettings = volatileUserSettings.CheckNonNull(nameof(volatileUserSettings));

            // Subscribing to the shared persistent model keeps this wrapper referenced and
            // notified until Dispose removes the handlers.
            PersistentUserSettings.PropertyChanged += PersistentEventForwarder;
            VolatileUserSettings.PropertyChanged += VolatileEventForwarder;
        }

        /// <summary>
        /// Forwards with the model's type name as prefix, e.g. a Tune change is raised as
        /// "PersistentUserSettingsModel.Tune" and a Bpm change as "VolatileUserSettingsModel.Bpm".
        /// </summary>
        private void PersistentEventForwarder(object sender, PropertyChangedEventArgs args) => 
            RaisePropertyChanged($"{nameof(PersistentUserSettingsModel)}.{args.PropertyName}");

        private void VolatileEventForwarder(object sender, PropertyChangedEventArgs args) => 
            RaisePropertyChanged($"{nameof(VolatileUserSettingsModel)}.{args.PropertyName}");

        /// <summary>
        /// Only detaches the forwarders; the persistent model and its storage handler stay in use
        /// by other wrappers.
        /// </summary>
        public void Dispose()
        {
            PersistentUserSettings.PropertyChanged -= PersistentEventForwarder;
            VolatileUserSettings.PropertyChanged -= VolatileEventForwarder;
        }
    }
}
