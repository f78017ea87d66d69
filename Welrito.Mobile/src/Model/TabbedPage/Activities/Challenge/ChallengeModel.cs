using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.TabbedPage.Activities.Challenge
{
    /// <summary>
    /// A challenge as the server sent it, with its entries in order and the time left, counted
    /// from the server's clock at the time of the request.
    /// </summary>
    public class ChallengeModel : BindableBase
    {
        private readonly DateTimeOffset _validTo;
        // The server's "now" minus the device's, so the countdown follows the server's clock.
        private readonly TimeSpan _serverClockOffset;
        private string _remainingTimeString;

        public Guid Id { get; }

        public string Title { get; }

        public string ImageUrl { get; }

        public ObservableCollection<SongWithPositionInfo> ChallengeEntries { get; }

        public bool IsChallengeActive => ServerNow < _validTo;

        public string RemainingTimeString
        {
            get => _remainingTimeString;
            private set => SetProperty(ref _remainingTimeString, value);
        }

        private DateTimeOffset ServerNow => DateTimeOffset.UtcNow + _serverClockOffset;

        public ChallengeModel(ClientChallengeWithNow challengeFromWeb, Guid currentInstrumentId, bool isUserPremium)
        {
            var challenge = challengeFromWeb.Challenge;
            Id = challenge.Id;
            Title = challenge.LocalizedName;
            ImageUrl = challenge.ImageUrl;
            _validTo = challenge.ValidTo;
            _serverClockOffset = challengeFromWeb.ServerNow - DateTimeOffset.UtcNow;

            ChallengeEntries = new ObservableCollection<SongWithPositionInfo>(
                (challenge.Entries ?? Enumerable.Empty<ClientChallengeEntry>())
                .Select(entry => SongWithPositionInfo.Wrap(new ChallengeEntryModel(entry, currentInstrumentId, this, 0, isUserPremium))));
            if (ChallengeEntries.Count > 0)
                ChallengeEntries.Last().IsLastElement = true;

            SetRemainingTimeString();
        }

        /// <summary>
        /// "n days left" while a day or more is left, "Less than a day left" on the last day, and
        /// the closed text once the challenge has ended.
        /// </summary>
        public void SetRemainingTimeString()
        {
            var remaining = _validTo - ServerNow;
            if (remaining <= TimeSpan.Zero)
                RemainingTimeString = "ChallengeExpiredText".Localize();
            else if (remaining.TotalDays >= 1)
                RemainingTimeString = $"{(int)remaining.TotalDays} {"ChallengesDaysLeftText".Localize()}";
            else
                RemainingTimeString = "ChallengesLessThenADayLeftText".Localize();
        }
    }
}
