/*
 * Extends a challenge with the user's rank, a header color and a "weeks ago" label. All of these
 * are fixed once in the constructor from the server's rank info.
 */
using System;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.TabbedPage.Profile;
using Welrito.Mobile.Resources;
using Welrito.Mobile.RestClient.Proxy.Models;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.TabbedPage.Activities.Challenge
{
    /// <summary>
    /// A past challenge with the user's rank in it, as the challenge history lists it.
    /// </summary>
    public class ChallengeWithRankInfoModel : ChallengeModel, IPublicChallengeWithRankInfoData
    {
        public string RankText { get; set; }
        public bool ShowRankText { get; set; }
        public string WeeksAgoText { get; set; }
        public Color TopBackgroundColor { get; set; }
        public string BackgroundImageSource { get; set; }
        /// <summary>
        /// The interface's Title reads the challenge title; writes through the interface are
        /// ignored.
        /// </summary>
        string IPublicChallengeWithRankInfoData.Title { get => Title; set { } }

        public ChallengeWithRankInfoModel(ClientChallengeWithRankInfo challengeWithRankInfo, Guid currentInstrumentId, bool isUserPremium)
            : base(challengeWithRankInfo.ChallengeWithNow, currentInstrumentId, isUserPremium)
        {
            var rank = challengeWithRankInfo.Rank;
            ShowRankText = rank.HasValue;
            // Without a rank the text is "-" and ShowRankText is false.
            RankText = rank.HasValue ? rank.Value.ToString() : "-";
            BackgroundImageSource = ImageUrl;
            // Only rank 1 gets purple; any other rank, and no rank at all, gets slate gray.
            TopBackgroundColor = rank == 1 ? ColorLoader.ColorPurple.FormsColor : ColorLoader.ColorSlateGray.FormsColor;

            var challengeWithNow = challengeWithRankInfo.ChallengeWithNow;
            // Counts the full weeks between the challenge's end and the server's now, plus one: 3
            // days gives 1 and 10 days gives 2. Max keeps the value at least 1 when ValidTo lies
            // after the server's now.
            var weeksAgo = Math.Max(1, (int)((challengeWithNow.ServerNow - challengeWithNow.Challenge.ValidTo).TotalDays / 7) + 1);
            WeeksAgoText = weeksAgo == 1
                ? "ChallengeWithRankInfoWeekAgo".Localize()
                : ResxHelper.Localize("ChallengeWithRankInfoWeeksAgo", weeksAgo);
        }
    }
}
