using System;
using System.Linq;
using Welrito.Common.SharedDomain;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model
{
    /// <summary>
    /// A song as the app plays it: the server's general track seen for the current instrument.
    /// </summary>
    public class GeneralTrackModel
    {
        public GeneralTrackModel(GeneralTrack generalTrack, Guid currentInstrumentId)
        {
            GeneralTrackFromWeb = generalTrack;
            Id = generalTrack.Id;
            InternalName = generalTrack.InternalName;
            AssessmentBpm = generalTrack.AssessmentBpm;
            IsPremium = generalTrack.IsPremium;
            TrackForInstrumentFromWeb = generalTrack.Tracks?.FirstOrDefault(t => t.Instrument?.Id == currentInstrumentId)
                                        ?? generalTrack.Tracks?.FirstOrDefault();
            Title = generalTrack.DefaultName;
            PlayType = (PlayType)generalTrack.PlayType;
            SoloTrackUrl = TrackForInstrumentFromWeb?.SoloTrackOpusUrl;
            BackingTrackUrl = TrackForInstrumentFromWeb?.BackingTrackOpusUrl;
        }

        /// <summary>
        /// A song from the flat client list (the onboarding songs): one track, already chosen for the
        /// instrument.
        /// </summary>
        public GeneralTrackModel(ClientGeneralTrack clientGeneralTrack)
        {
            Id = clientGeneralTrack.Id;
            Title = clientGeneralTrack.LocalizedName;
            AssessmentBpm = clientGeneralTrack.AssessmentBpm;
            IsPremium = clientGeneralTrack.IsPremium;
            PlayType = (PlayType)clientGeneralTrack.PlayType;
            SoloTrackUrl = clientGeneralTrack.SoloTrackUrl;
            BackingTrackUrl = clientGeneralTrack.BackingTrackUrl;
            MusicXmlUrl = clientGeneralTrack.MusicXmlUrl;
            ClientGeneralTrackFromWeb = clientGeneralTrack;
        }

        /// <summary>
        /// The server's song when it came from a client list (beat, detection range, sensitivities).
        /// </summary>
        public ClientGeneralTrack ClientGeneralTrackFromWeb { get; }

        public string Title { get; }

        public PlayType PlayType { get; }

        public string SoloTrackUrl { get; }

        public string BackingTrackUrl { get; }

        /// <summary>
        /// The score's MusicXML address; the server sends it with the song lists' entries
        /// (musicXmlUrl), which the general track model itself does not carry.
        /// </summary>
        public string MusicXmlUrl { get; set; }

        public GeneralTrack GeneralTrackFromWeb { get; }

        public Guid Id { get; }

        public string InternalName { get; }

        public int AssessmentBpm { get; }

        public bool IsPremium { get; }

        /// <summary>
        /// The track of the current instrument, or the first track when the song has none for it.
        /// </summary>
        public Track TrackForInstrumentFromWeb { get; }

        /// <summary>
        /// A song can be shown only when it has at least one track.
        /// </summary>
        public static bool IsGeneralTrackFromWebValid(GeneralTrack generalTrack)
        {
            return generalTrack?.Tracks != null && generalTrack.Tracks.Count > 0;
        }

        /// <summary>
        /// A song from the flat client list can be played only when it has a track to play.
        /// </summary>
        public static bool IsGeneralTrackFromWebValid(ClientGeneralTrack generalTrack)
        {
            return !string.IsNullOrEmpty(generalTrack?.SoloTrackUrl) || !string.IsNullOrEmpty(generalTrack?.BackingTrackUrl);
        }

        /// <summary>
        /// A song group can be shown only when it has at least one difficulty level.
        /// </summary>
        public static bool IsGeneralTrackGroupFromWebValid(ClientGeneralTrackGroup generalTrackGroup)
        {
            return generalTrackGroup?.Entries != null && generalTrackGroup.Entries.Count > 0;
        }
    }
}
