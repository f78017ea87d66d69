namespace Welrito.Mobile.Model.UserStats
{
    /// <summary>
    /// The medals a user has won, counted over all instrument groups.
    /// </summary>
    public class UserStatsModel
    {
        public int NumberOfBronzeAccomplishments { get; set; }

        public int NumberOfSilverAccomplishments { get; set; }

        public int NumberOfGoldAccomplishments { get; set; }
    }
}
