/*
 * Carries one revenue entry for LogRevenue: price, quantity (default 1), product id, revenue type
 * and extra event properties.
 */
using System.Collections.Generic;

namespace Welrito.Mobile.BehaviorTracking {
    public class RevenueLogInfo {
        public double Price { get; set; }
        public int Quantity { get; set; } = 1;
        public string ProductId { get; set; }
        public string RevenueType { get; set; }
        public IDictionary<string, object> EventProperties = new Dictionary<string, object>();
    }
}
