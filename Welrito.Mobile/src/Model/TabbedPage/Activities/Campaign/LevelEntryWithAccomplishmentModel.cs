using System;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.TabbedPage.Activities.Campaign
{
    /// <summary>
    /// A level of the campaign path: its song, number and the user's medal on it.
    /// </summary>
    public class LevelEntryWithAccomplishmentModel : ActivitiesEntryBaseModel
    {
        public LevelEntryWithAccomplishmentModel(LevelEntry levelEntry, Guid currentInstrumentId, bool isUserPremium = false)
            : base(currentInstrumentId, levelEntry.GeneralTrack, levelEntry.Id, isUserPremium)
        {
            LevelEntryNumber = levelEntry.LevelEntryNumber;
            // A premium override from the level replaces the song's own premium flag.
            if (levelEntry.IsPremiumOverride.HasValue)
            {
                IsSongPremium = levelEntry.IsPremiumOverride.Value;
            }
        }

        public int LevelEntryNumber { get; }
    }
}
