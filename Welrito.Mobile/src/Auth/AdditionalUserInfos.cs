/*
 * Onboarding answers: goal, experience, optional reminder time and whether an instrument was
 * available.
 */
using System;

namespace Welrito.Mobile.Auth
{
    public class AdditionalUserInfos
    {
        public string Goal { get; set; }

        public string Experience { get; set; }

        public DateTime? RemindAt { get; set; }

        public bool? InstrumentAvailableDuringOnboarding { get; set; }
    }
}
