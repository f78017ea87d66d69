/*
 * Represents one challenge entry in the activities list, built from a challenge entry received
 * from the web. The base class receives the instrument id, general track, entry id and the user's
 * premium flag. A premium override from the server can replace the song's premium flag. Rank data
 * arrives later through SetRank, which fills the bindable rank and participant strings. Entries
 * are never favorable.
 */
using System;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Model.TabbedPage.Activities.Challenge;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model
{
    public class ChallengeEntryModel : ActivitiesEntryBaseModel
    {
        private string _rank;
        private string _numberOfParticipants;
        private bool _showLeaderboardHint;

        public string Rank
        {
            get => _rank;
            set => SetProperty(ref _rank, value);
        }

        public string NumberOfParticipants
        {
            get => _numberOfParticipants;
            set => SetProperty(ref _numberOfParticipants, value);
        }

        public bool ShowLeaderboardHint
        {
            get => _showLeaderboardHint;
            set => SetProperty(ref _showLeaderboardHint, value);
        }

        public ChallengeModel Challenge { get; }

        public ChallengeEntryModel(ClientChallengeEntry challengeEntryFromWeb,
            Guid currentInstrumentId,
            ChallengeModel challenge,
            int maxDifficulty,
            bool isUserPremium) : base(currentInstrumentId, challengeEntryFromWeb.GeneralTrack,
            challengeEntryFromWeb.Id, isUserPremium)
        {
            Challenge = challenge;
            // Only an explicit override changes IsSongPremium; without one, the flag keeps
            // whatever the base class gave it.
            if (challengeEntryFromWeb.IsPremiumOverride.HasValue)
            {
                this.IsSongPremium = challengeEntryFromWeb.IsPremiumOverride.Value;   
            }
        }

        public void SetRank(ChallengeEntryRankInfo challengeEntryRankInfoFromWeb)
        {
            NumberOfParticipants = challengeEntryRankInfoFromWeb.NumberOfParticipants.ToString();
            // A null rank shows as "-". For example, RankInEntry 3 with 120 participants gives
            // Rank "3" and NumberOfParticipants "120".
            Rank = challengeEntryRankInfoFromWeb.RankInEntry.HasValue
                ? challengeEntryRankInfoFromWeb.RankInEntry.Value.ToString()
                : "-";
        }

        public override bool IsFavorable => false;
    }
}
