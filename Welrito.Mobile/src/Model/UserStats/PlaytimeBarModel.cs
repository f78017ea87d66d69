using System.Collections.Generic;
using System.Linq;

namespace Welrito.Mobile.Model.UserStats
{
    /// <summary>
    /// The bars of a playtime diagram with the goal line they are measured against (minutes).
    /// </summary>
    public class PlaytimeBarModel
    {
        public double Goal { get; }

        public IReadOnlyList<PlaytimeBarEntry> Entries { get; }

        public PlaytimeBarModel(double goal, IEnumerable<PlaytimeBarEntry> entries)
        {
            Goal = goal;
            Entries = entries.ToList();
        }

        public PlaytimeBarModel(double goal, params PlaytimeBarEntry[] entries) : this(goal, (IEnumerable<PlaytimeBarEntry>)entries)
        {
        }
    }
}
