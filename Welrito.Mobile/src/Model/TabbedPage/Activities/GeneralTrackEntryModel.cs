using System;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.TabbedPage.Activities
{
    /// <summary>
    /// A song from the song lists (browse, playlists, favourites, onboarding); its id is the
    /// general track's.
    /// </summary>
    public class GeneralTrackEntryModel : ActivitiesEntryBaseModel
    {
        public GeneralTrackEntryModel(GeneralTrack generalTrack, Guid currentInstrumentId, bool isUserPremium = false)
            : base(currentInstrumentId, generalTrack, generalTrack.Id, isUserPremium)
        {
        }

        /// <summary>
        /// A song from the flat client list (the onboarding songs), which carries its cover image.
        /// </summary>
        public GeneralTrackEntryModel(ClientGeneralTrack clientGeneralTrack, Guid currentInstrumentId, bool isUserPremium = false)
            : base(clientGeneralTrack, isUserPremium)
        {
            ImageUrl = clientGeneralTrack.ImageUrl;
        }

        public string ImageUrl { get; }
    }
}
