/*
 * Contract for storing onboarding user details, read back as one object and written whole or one
 * field at a time.
 */
using System;

namespace Welrito.Mobile.Auth
{
    public interface IAdditionalUserInfosStorage
    {
        AdditionalUserInfos Get();

        void SetInfos(AdditionalUserInfos additionalUserInfos);

        void SetGoal(string goal);

        void SetExperience(string experience);

        void SetRemindAt(DateTime? remindAt);

        void SetInstrumentAvailableDuringOnboarding(bool? instrumentAvailableDuringOnboarding);
    }
}
