/*
 * Immutable snapshot of one entitlement's period type, active flag and optional unsubscribe time.
 * The purchase manager's free-trial checks read it to decide whether a trial was unsubscribed.
 */
using System;
using Newtonsoft.Json;

namespace Welrito.Mobile.Purchases
{
    public class RevenueCatEntitlement
    {
        public RevenueCatPeriodType PeriodType { get; }
        public bool IsActive { get; }
        public DateTime? UnsubscribeDetectedAt { get; }

        public RevenueCatEntitlement(RevenueCatPeriodType periodType, bool isActive, DateTime? unsubscribeDetectedAt)
        {
            PeriodType = periodType;
            IsActive = isActive;
            UnsubscribeDetectedAt = unsubscribeDetectedAt;
        }
    }
}
