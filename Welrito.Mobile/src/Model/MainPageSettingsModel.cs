/*
 * Derives the session's tempo limits and beat value once from the entry's general track, then
 * keeps WelritoSessionInfo in step with the user settings. The constructor resets the volatile
 * tempo, builds the first session info and only then subscribes, so its own tempo write does not
 * reach the handler. After that, each PropertyChanged of UserSettingsModel replaces the session
 * info through SetProperty, which notifies this model's listeners.
 */
using System;
using System.ComponentModel;
using Prism.Mvvm;
using Welrito.LiveFeedback.Lib;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Settings;
using Welrito.ScoresParser.Lib.Domain;

namespace Welrito.Mobile.Model
{
    /// <summary>
    /// The settings of one play session: the entry and instrument played, the downloaded tracks and
    /// the user's settings, joined into the WelritoSessionInfo the score sheet and the feedback
    /// processors run on. The session info is rebuilt (and announced) whenever a user setting
    /// changes; the tempo starts at the song's assessment bpm.
    /// </summary>
    public class MainPageSettingsModel : BindableBase
    {
        /// <summary>
        /// Fallback detection range, used when neither the track's parameter set nor the client
        /// song gives a positive bound; these are the same values InstrumentModel starts with.
        /// </summary>
        private const float DefaultMinDetectFrequency = 100f;
        private const float DefaultMaxDetectFrequency = 4000f;

        /// <summary>
        /// Track audio is held as passed and handed to every session info; null or empty means that
        /// track is unavailable.
        /// </summary>
        private readonly byte[] _backingTrackData;
        private readonly byte[] _soloTrackData;
        private WelritoSessionInfo _welritoSessionInfo;

        public MainPageSettingsModel(ActivitiesEntryBaseModel entryModel, InstrumentModel currentInstrument, byte[] backingTrackData, byte[] soloTrackData,
            UserSettingsModel userSettingsModel)
        {
            EntryModel = entryModel;
            CurrentInstrument = currentInstrument;
            UserSettingsModel = userSettingsModel;
            _backingTrackData = backingTrackData;
            _soloTrackData = soloTrackData;

            var generalTrack = entryModel.GeneralTrack;
            // A missing track, or a bpm of zero or below, gives 60, because a lifted comparison
            // with null is false.
            AssessmentBpm = generalTrack?.AssessmentBpm > 0 ? generalTrack.AssessmentBpm : 60;
            var generalTrackFromWeb = generalTrack?.GeneralTrackFromWeb;
            var clientGeneralTrack = generalTrack?.ClientGeneralTrackFromWeb;
            // Without server limits the range runs from half to double the assessment tempo, e.g.
            // 60 gives 30 to 120. A song from the flat client list never supplies limits.
            MinBpm = generalTrackFromWeb?.MinBpm > 0 ? generalTrackFromWeb.MinBpm : AssessmentBpm / 2;
            MaxBpm = generalTrackFromWeb?.MaxBpm > 0 ? generalTrackFromWeb.MaxBpm : AssessmentBpm * 2;
            // The beat fraction comes from the general track, then from the client song, else 1/4,
            // which yields a quarter.
            BeatDuration = GetBeatDuration(generalTrackFromWeb?.BeatDurationNumerator ?? clientGeneralTrack?.BeatDurationNumerator ?? 1,
                generalTrackFromWeb?.BeatDurationDenominator ?? clientGeneralTrack?.BeatDurationDenominator ?? 4);

            // A session starts at the song's tempo.
            UserSettingsModel.VolatileUserSettings.Bpm = AssessmentBpm;
            // No audio delay is known yet; later rebuilds carry over the previous one.
            _welritoSessionInfo = CreateSessionInfo(null);
            UserSettingsModel.PropertyChanged += OnUserSettingsChanged;
        }

        public ActivitiesEntryBaseModel EntryModel { get; }

        public InstrumentModel CurrentInstrument { get; }

        public UserSettingsModel UserSettingsModel { get; }

        public PersistentUserSettingsModel PersistentUserSettings => UserSettingsModel.PersistentUserSettings;

        public int AssessmentBpm { get; }

        public int MinBpm { get; }

        public int MaxBpm { get; }

        public Duration BeatDuration { get; }

        public WelritoSessionInfo WelritoSessionInfo
        {
            get => _welritoSessionInfo;
            private set => SetProperty(ref _welritoSessionInfo, value);
        }

        public bool IsBackingTrackAvailable => _backingTrackData != null && _backingTrackData.Length > 0;

        public bool IsSoloTrackAvailable => _soloTrackData != null && _soloTrackData.Length > 0;

        /// <summary>
        /// The current tempo in percent of the song's assessment tempo (100 = as written).
        /// </summary>
        public double BpmSpeedPercentage => UserSettingsModel.VolatileUserSettings.Bpm * 100.0 / AssessmentBpm;

        /// <summary>
        /// The image of the note value one beat lasts (shown beside the tempo).
        /// </summary>
        public string BeatDurationMusicNoteImageIdentifier => $"{BeatDuration.Type}{(BeatDuration.NumberOfDots > 0 ? "_dotted" : string.Empty)}.svg";

        /// <summary>
        /// Clamped to the song's limits, e.g. with 30 to 120 a request of 150 sets 120 and one of
        /// 10 sets 30.
        /// </summary>
        public void SetCurrentBpm(int bpm) => UserSettingsModel.VolatileUserSettings.Bpm = Math.Max(MinBpm, Math.Min(MaxBpm, bpm));

        /// <summary>
        /// Sets the tempo as a factor of the assessment tempo (0.8f = 80 %).
        /// </summary>
        public void SetAssessmentBpm(float factor) => UserSettingsModel.VolatileUserSettings.Bpm = Math.Round(AssessmentBpm * factor);

        /// <summary>
        /// The pitch goes into the persistent settings, unlike the tempo, which lives in the
        /// volatile ones.
        /// </summary>
        public void SetCurrentPitch(int pitch) => UserSettingsModel.PersistentUserSettings.Tune = pitch;

        private void OnUserSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // The audio delay is not part of the user settings, so it is copied from the previous
            // session info.
            WelritoSessionInfo = CreateSessionInfo(WelritoSessionInfo?.AudioDelay);
            // Raised by hand because it is computed, e.g. bpm 72 over an assessment tempo of 90
            // gives 80.
            RaisePropertyChanged(nameof(BpmSpeedPercentage));
        }

        private WelritoSessionInfo CreateSessionInfo(double? audioDelay)
        {
            var generalTrack = EntryModel.GeneralTrack;
            var track = generalTrack?.TrackForInstrumentFromWeb;
            var clientGeneralTrack = generalTrack?.ClientGeneralTrackFromWeb;
            var sensitivity = generalTrack?.GeneralTrackFromWeb?.SensitivityConfiguration;
            var persistent = UserSettingsModel.PersistentUserSettings;
            // Each bound is taken from the track's parameter set first, then from the client song.
            // A zero from the parameter set does not fall through to the client song; it falls to
            // the default below.
            var minDetectFrequency = (float?)track?.TrackParameterSet?.MinDetectFrequency ?? clientGeneralTrack?.MinDetectFrequency ?? 0f;
            var maxDetectFrequency = (float?)track?.TrackParameterSet?.MaxDetectFrequency ?? clientGeneralTrack?.MaxDetectFrequency ?? 0f;
            minDetectFrequency = minDetectFrequency > 0 ? minDetectFrequency : DefaultMinDetectFrequency;
            maxDetectFrequency = maxDetectFrequency > 0 ? maxDetectFrequency : DefaultMaxDetectFrequency;

            // Sensitivities default to 1, and volumes go from percent to a fraction, e.g. 80
            // becomes 0.8. The tempo is rounded to whole beats per minute, and a missing track
            // gives the default play type.
            return new WelritoSessionInfo(EntryModel.Id, minDetectFrequency, maxDetectFrequency, persistent.Tune, CurrentInstrument?.Transposition ?? 0,
                CurrentInstrument?.InstrumentGroupInternalName, BeatDuration, sensitivity?.IntonationSensitivity ?? clientGeneralTrack?.IntonationSensitivity ?? 1,
                sensitivity?.RhythmSensitivity ?? clientGeneralTrack?.RhythmSensitivity ?? 1, sensitivity?.StabilitySensitivity ?? clientGeneralTrack?.StabilitySensitivity ?? 1, AssessmentBpm, persistent.MetronomeVolume / 100f, persistent.InstrumentVolume / 100f,
                persistent.AccompanimentVolume / 100f, _soloTrackData != null && _soloTrackData.Length > 0, IsBackingTrackAvailable, _soloTrackData,
                _backingTrackData, (int)Math.Round(UserSettingsModel.VolatileUserSettings.Bpm), generalTrack?.PlayType ?? default, audioDelay);
        }

        /// <summary>
        /// The note value of one beat from the song's beat fraction: 3/8 is a dotted quarter, 6/8 a
        /// dotted half, 2/4 a half, 3/4 a dotted half; anything else counts a quarter (an eighth
        /// for 1/8).
        /// </summary>
        private static Duration GetBeatDuration(int numerator, int denominator)
        {
            // Example: 6/8 takes the eighth branch, and its numerator 6 gives a half with one dot.
            switch (denominator)
            {
                case 8:
                    switch (numerator)
                    {
                        case 1:
                            return Duration.ValueOf("eighth", 0, null, null);
                        case 6:
                            return Duration.ValueOf("half", 1, null, null);
                        default:
                            // Other eighth fractions, such as 3/8 or 12/8, count as a dotted
                            // quarter.
                            return Duration.ValueOf("quarter", 1, null, null);
                    }
                case 4:
                    switch (numerator)
                    {
                        case 2:
                            return Duration.ValueOf("half", 0, null, null);
                        case 3:
                            return Duration.ValueOf("half", 1, null, null);
                        default:
                            return Duration.ValueOf("quarter", 0, null, null);
                    }
                case 2:
                    // Any fraction over 2 gives a plain half, whatever the numerator.
                    return Duration.ValueOf("half", 0, null, null);
                default:
                    return Duration.ValueOf("quarter", 0, null, null);
            }
        }
    }
}
