/*
 * Persists onboarding user details in local storage under fixed keys and mirrors each stored value
 * to the behavior tracker as a user property of the same name. Get reads all four keys back into
 * one object, while SetInfos fans out to the four setters. Each setter skips null input, so a
 * partly filled object only overwrites the fields it carries and never clears a stored value.
 */
using System;
using NLog;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.Auth
{
    public class AdditionalUserInfosStorage : IAdditionalUserInfosStorage
    {
        /// <summary>
        /// Each key serves both as the storage key and as the tracker property name, so renaming
        /// one changes both and leaves earlier stored values under the old key.
        /// </summary>
        private const string UserGoalStorageKey = "userGoal";
        private const string UserExperienceStorageKey = "userExperience";
        private const string UserRemindAtStorageKey = "userRemindAt";
        private const string UserHasInstrumentAvailableStorageKey = "userHasInstrumentAvailable";
        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly IBehaviorTracker _behaviorTracker;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public AdditionalUserInfosStorage(IMobileStorageFactory mobileStorageFactory, IBehaviorTracker behaviorTracker)
        {
            _mobileStorageFactory = mobileStorageFactory;
            _behaviorTracker = behaviorTracker;
        }

        /// <summary>
        /// Reads all four keys on every call; nothing is cached in this class.
        /// </summary>
        public AdditionalUserInfos Get()
        {
            return new AdditionalUserInfos
            {
                Goal = _mobileStorageFactory.LocalStorage.GetString(UserGoalStorageKey),
                Experience = _mobileStorageFactory.LocalStorage.GetString(UserExperienceStorageKey),
                RemindAt = _mobileStorageFactory.LocalStorage.GetDateTime(UserRemindAtStorageKey),
                InstrumentAvailableDuringOnboarding = _mobileStorageFactory.LocalStorage.GetBool(UserHasInstrumentAvailableStorageKey),
            };
        }

        public void SetInfos(AdditionalUserInfos additionalUserInfos)
        {
            // A null object is ignored rather than clearing stored values.
            if (additionalUserInfos == null)
            {
                return;
            }

            SetGoal(additionalUserInfos.Goal);
            SetExperience(additionalUserInfos.Experience);
            SetRemindAt(additionalUserInfos.RemindAt);
            SetInstrumentAvailableDuringOnboarding(additionalUserInfos.InstrumentAvailableDuringOnboarding);
        }

        public void SetGoal(string goal)
        {
            // Null means not provided, so nothing is stored or tracked; an empty string is not
            // null and is stored and tracked.
            if (goal != null)
            {
                _mobileStorageFactory.LocalStorage.SetString(UserGoalStorageKey, goal);
                TrySetUserProperty(UserGoalStorageKey, goal);
            }
        }

        public void SetExperience(string experience)
        {
            if (experience != null)
            {
                _mobileStorageFactory.LocalStorage.SetString(UserExperienceStorageKey, experience);
                TrySetUserProperty(UserExperienceStorageKey, experience);
            }
        }

        public void SetRemindAt(DateTime? remindAt)
        {
            // Only a value present in the nullable is written; passing null keeps the earlier
            // reminder time.
            if (remindAt.HasValue)
            {
                _mobileStorageFactory.LocalStorage.SetDateTime(UserRemindAtStorageKey, remindAt.Value);
                TrySetUserProperty(UserRemindAtStorageKey, remindAt.Value);
            }
        }
        public void SetInstrumentAvailableDuringOnboarding(bool? instrumentAvailableDuringOnboarding)
        {
            if (instrumentAvailableDuringOnboarding.HasValue)
            {
                _mobileStorageFactory.LocalStorage.SetBool(UserHasInstrumentAvailableStorageKey, instrumentAvailableDuringOnboarding.Value);
                TrySetUserProperty(UserHasInstrumentAvailableStorageKey, instrumentAvailableDuringOnboarding.Value);
            }
        }

        /// <summary>
        /// Sends a one-entry dictionary per call, so SetInfos with all four fields set makes four
        /// separate tracker calls.
        /// </summary>
        private void TrySetUserProperty(string key, object value)
        {
            try
            {
                _behaviorTracker.SetUserProperties(new System.Collections.Generic.Dictionary<string, object>
                {
                    { key, value },
                });
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the local storage write that preceded this
                // call is kept and the setter returns normally.
                _logger.Error(ex, "Something went wrong tracking additional user infos");
            }
        }
    }
}
