/*
 * Leaderboard row for one ranked user, drawn at 1.2 times normal size when that user is the
 * current one.
 */
using System.Windows.Input;
using Welrito.Mobile.Model.User;

namespace Welrito.Mobile.Model.Leaderboard
{
    public class LeaderboardEntryForRankedUserModel : LeaderboardEntryBase
    {
        /// <summary>
        /// Computed on each read; replacing RankedUserModel raises a change for that property only,
        /// not for Scale.
        /// </summary>
        public override double Scale => RankedUserModel.IsCurrentUser ? 1.2 : 1;

        private RankedUserModel _rankedUserModel;

        public RankedUserModel RankedUserModel
        {
            get => _rankedUserModel; 
            set => SetProperty(ref _rankedUserModel, value);
        }

        public LeaderboardEntryForRankedUserModel(RankedUserModel rankedUserModel, ICommand onItemTappedCommand) 
            : base(onItemTappedCommand)
        {
            RankedUserModel = rankedUserModel;
        }
    }
}
