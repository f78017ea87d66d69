/*
 * Represents one cell of a learning path: its node data, progress fraction, stars and drawn node,
 * plus a link to the preceding cell, from which it works out whether it is locked.
 */
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.RestClient.Proxy.Models;
using SkiaSharp;

namespace Welrito.Mobile.CampaignPath
{
    public class PathCell
    {
        private PathCell _parentCell;

        public LearnPathNode Entry { get; set; }
        public bool IsUserPremium { get; set; }

        /// <summary>
        /// A non-lesson unlocks only once its parent is complete. A lesson also unlocks when it is
        /// always accessible. Entry must be set.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                if (!Entry.IsLesson)
                    return !IsParentCompleted();
                return !Entry.IsAlwaysAccessible && !IsParentCompleted();
            }
        }

        public float Percentage { get; set; } = 0;

        public int NumberOfStars { get; set; } = 0;

        public PathCell ParentCell
        {
            get => _parentCell;
            set => _parentCell = value;
        }

        public CanvasCampaignPathNode Node { get; set; }

        private bool IsParentCompleted()
        {
            // With no parent, null >= 1 is false, so a parentless cell stays locked unless it is
            // an always-accessible lesson.
            return ParentCell?.Percentage >= 1;
        }

    }
}
