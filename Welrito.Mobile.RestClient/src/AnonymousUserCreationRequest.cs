using System.Text.Json.Serialization;
using Newtonsoft.Json;
using System;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> Anonymous user creation request. </summary>
    [Newtonsoft.Json.JsonConverter(typeof(AnonymousUserCreationRequestNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(AnonymousUserCreationRequestConverter))]
    public partial class AnonymousUserCreationRequest
    {
        /// <summary> Initializes a new instance of <see cref="AnonymousUserCreationRequest"/>. </summary>
        /// <param name="appCenterId"> The app center id to assign to the new user. </param>
        /// <param name="iso639KeyLanguageCode"> The ISO 639 language code of the user. </param>
        /// <param name="mobileSecret"> The mobile secret. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="iso639KeyLanguageCode"/> or <paramref name="mobileSecret"/> is null. </exception>
        public AnonymousUserCreationRequest(Guid appCenterId, string iso639KeyLanguageCode, string mobileSecret)
        {
            // Null checks run before any assignment, so a failed call leaves no partly built
            // instance.
            if (iso639KeyLanguageCode == null)
            {
                throw new ArgumentNullException(nameof(iso639KeyLanguageCode));
            }
            if (mobileSecret == null)
            {
                throw new ArgumentNullException(nameof(mobileSecret));
            }

            AppCenterId = appCenterId;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            MobileSecret = mobileSecret;
        }

        /// <summary> Initializes a new instance of <see cref="AnonymousUserCreationRequest"/>. </summary>
        /// <param name="appCenterId"> The app center id to assign to the new user. </param>
        /// <param name="iso639KeyLanguageCode"> The ISO 639 language code of the user. </param>
        /// <param name="mobileSecret"> The mobile secret. </param>
        /// <param name="referrer"> The referrer. </param>
        /// <param name="goal"> The goal. </param>
        /// <param name="experience"> The experience level. </param>
        /// <param name="remindAt"> When to remind the user to finish their onboarding. </param>
        /// <param name="instrumentAvailableDuringOnboarding"> Whether the instrument is available during onboarding. </param>
        /// <param name="timeZone"> The time zone. </param>
        internal AnonymousUserCreationRequest(Guid appCenterId, string iso639KeyLanguageCode, string mobileSecret, string referrer, string goal, string experience, DateTimeOffset? remindAt, bool? instrumentAvailableDuringOnboarding, string timeZone)
        {
            AppCenterId = appCenterId;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            MobileSecret = mobileSecret;
            Referrer = referrer;
            Goal = goal;
            Experience = experience;
            RemindAt = remindAt;
            InstrumentAvailableDuringOnboarding = instrumentAvailableDuringOnboarding;
            TimeZone = timeZone;
        }

        /// <summary> The app center id to assign to the new user. </summary>
        public Guid AppCenterId { get; set; }
        /// <summary> The ISO 639 language code of the user. </summary>
        public string Iso639KeyLanguageCode { get; set; }
        /// <summary> The mobile secret. </summary>
        public string MobileSecret { get; set; }
        /// <summary> The referrer. </summary>
        public string Referrer { get; set; }
        /// <summary> The goal. </summary>
        public string Goal { get; set; }
        /// <summary> The experience level. </summary>
        public string Experience { get; set; }
        /// <summary> When to remind the user to finish their onboarding. </summary>
        public DateTimeOffset? RemindAt { get; set; }
        /// <summary> Whether the instrument is available during onboarding. </summary>
        public bool? InstrumentAvailableDuringOnboarding { get; set; }
        /// <summary> The time zone. </summary>
        public string TimeZone { get; set; }
    }
}
