using System.ComponentModel;
using System.Globalization;
using Syncfusion.Maui.DataSource.Extensions;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// This class is used for sorting the message items' date.
    /// </summary>
    internal class CustomSortComparer : IComparer<object>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the sort direction.
        /// </summary>
        public ListSortDirection SortDirection { get; set; }

        #endregion

        #region public Methods

        /// <summary>
        /// Method which implements IComparer.
        /// </summary>
        /// <param name="x">Object param passed.</param>
        /// <param name="y">Object param passed.</param>
        /// <returns>Returns updated integer.</returns>
        public int Compare(object? x, object? y)
        {
            // Both start at MaxValue, so if x is neither a message nor a group, both values are
            // equal.
            DateTime xObj = DateTime.MaxValue;
            DateTime yObj = DateTime.MaxValue;

            if (x is MessageBase)
            {
                // y is assumed to be the same kind as x; a y that is not a MessageBase makes the
                // next lines throw.
                var message = y as MessageBase;
                xObj = ((MessageBase)x).DateTime;
                yObj = message!.DateTime;
            }
            else if (x is GroupResult)
            {
                var group = y as GroupResult;
                // Group keys are parsed with the same "d/M/yyyy" invariant-culture format that the
                // banner selector uses.
                xObj = DateTime.ParseExact(((object)((GroupResult)x).Key).ToString()!, "d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                yObj = DateTime.ParseExact(((object)group!.Key).ToString()!, "d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }

            if (DateTime.Compare(xObj, yObj) < 0)
            {
                // Descending order flips the sign, so later dates sort first.
                return this.SortDirection == ListSortDirection.Ascending ? -1 : 1;
            }
            else
            {
                // Equal dates also land here, so ties return 1 when ascending and -1 when
                // descending, never 0.
                return this.SortDirection == ListSortDirection.Ascending ? 1 : -1;
            }
        }

        #endregion
    }
}
