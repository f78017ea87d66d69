/*
 * Pairs a date with a seconds total; both values are stored exactly as passed and cannot change
 * afterwards.
 */
using System;

namespace Welrito.Mobile.Model.UserStats
{
    /// <summary>
    /// The seconds played on one day.
    /// </summary>
    public class PlaytimeModel
    {
        public DateTime Date { get; }

        public int TotalPlaytimeInSeconds { get; }

        public PlaytimeModel(DateTime date, int totalPlaytimeInSeconds)
        {
            Date = date;
            TotalPlaytimeInSeconds = totalPlaytimeInSeconds;
        }
    }
}
