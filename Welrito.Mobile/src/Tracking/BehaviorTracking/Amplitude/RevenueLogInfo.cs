/*
 * Holds the data for one revenue event: price, quantity, product, revenue type and extra event
 * properties.
 */
using System.Collections.Generic;

namespace Welrito.Mobile.Tracking.BehaviorTracking.Amplitude
{
    public class RevenueLogInfo
    {
        public double Price { get; set; }

        /// <summary>
        /// Defaults to a single unit.
        /// </summary>
        public int Quantity { get; set; } = 1;

        public string ProductId { get; set; }

        public string RevenueType { get; set; }

        public IDictionary<string, object> EventProperties = new Dictionary<string, object>();
    }
}
