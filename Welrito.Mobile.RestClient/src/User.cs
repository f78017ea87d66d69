/*
 * Holds the data members of User and offers two constructors. The public one requires the
 * non-optional reference members and rejects null for them. The internal one takes all 24 members
 * without any checks and is the one DeserializeUser calls. Attributes route both Newtonsoft.Json
 * and System.Text.Json to dedicated converter types for this class.
 */
using System;
using System.Text.Json.Serialization;
using Azure.Core;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverterAttribute(typeof(UserNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverterAttribute(typeof(UserConverter))]
    public partial class User
    {
        /// <summary>
        /// Optional members such as Email, Picture and the nullable flags are left at their
        /// defaults and can be set later through the public setters. Id is a Guid, so it needs no
        /// null check, and Guid.Empty is accepted.
        /// </summary>
        public User(Guid id, string identityIdentifier, string nickname, bool emailVerified, DateTimeOffset createdAt, DateTimeOffset updatedAt, DateTimeOffset lastActivity, string authenticationProvider, bool hasNewsletter, bool isAnonymous, byte[] timestamp)
        {
            if (identityIdentifier == null)
            {
                throw new ArgumentNullException(nameof(identityIdentifier));
            }
            if (nickname == null)
            {
                throw new ArgumentNullException(nameof(nickname));
            }
            if (authenticationProvider == null)
            {
                throw new ArgumentNullException(nameof(authenticationProvider));
            }
            // Only null is rejected, so an empty array passes. The array reference is stored as
            // given, so later changes to the caller's array show through Timestamp.
            if (timestamp == null)
            {
                throw new ArgumentNullException(nameof(timestamp));
            }

            Id = id;
            IdentityIdentifier = identityIdentifier;
            Nickname = nickname;
            EmailVerified = emailVerified;
            CreatedAt = createdAt;
            UpdatedAt = updatedAt;
            LastActivity = lastActivity;
            AuthenticationProvider = authenticationProvider;
            HasNewsletter = hasNewsletter;
            IsAnonymous = isAnonymous;
            Timestamp = timestamp;
        }

        /// <summary>
        /// Performs no null checks, so a deserialized User can hold a null Nickname,
        /// IdentityIdentifier, AuthenticationProvider or Timestamp that the public constructor
        /// would refuse. Its parameter order must match the argument list in DeserializeUser.
        /// </summary>
        internal User(Guid id, string identityIdentifier, string nickname, string email, bool emailVerified, string picture, DateTimeOffset createdAt, DateTimeOffset updatedAt, DateTimeOffset lastActivity, string authenticationProvider, bool hasNewsletter, DateTimeOffset? premiumOverrideUntil, string iso639KeyLanguageCode, string referrer, string facebookId, bool isAnonymous, string timeZone, byte[] timestamp, bool? appleEmailAllowed, string goal, string experience, DateTimeOffset? remindAt, bool? instrumentAvailableDuringOnboarding, bool? hasPlayed)
        {
            Id = id;
            IdentityIdentifier = identityIdentifier;
            Nickname = nickname;
            Email = email;
            EmailVerified = emailVerified;
            Picture = picture;
            CreatedAt = createdAt;
            UpdatedAt = updatedAt;
            LastActivity = lastActivity;
            AuthenticationProvider = authenticationProvider;
            HasNewsletter = hasNewsletter;
            PremiumOverrideUntil = premiumOverrideUntil;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            Referrer = referrer;
            FacebookId = facebookId;
            IsAnonymous = isAnonymous;
            TimeZone = timeZone;
            Timestamp = timestamp;
            AppleEmailAllowed = appleEmailAllowed;
            Goal = goal;
            Experience = experience;
            RemindAt = remindAt;
            InstrumentAvailableDuringOnboarding = instrumentAvailableDuringOnboarding;
            HasPlayed = hasPlayed;
        }

        /// <summary>
        /// Every property has a public setter, so the public constructor's null checks hold only at
        /// construction; code can later set a required string or Timestamp to null.
        /// </summary>
        public Guid Id { get; set; }
        public string IdentityIdentifier { get; set; }
        public string Nickname { get; set; }
        public string Email { get; set; }
        public bool EmailVerified { get; set; }
        public string Picture { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public DateTimeOffset LastActivity { get; set; }
        public string AuthenticationProvider { get; set; }
        public bool HasNewsletter { get; set; }
        public DateTimeOffset? PremiumOverrideUntil { get; set; }
        public string Iso639KeyLanguageCode { get; set; }
        public string Referrer { get; set; }
        public string FacebookId { get; set; }
        public bool IsAnonymous { get; set; }
        public string TimeZone { get; set; }
        public byte[] Timestamp { get; set; }
        public bool? AppleEmailAllowed { get; set; }
        public string Goal { get; set; }
        public string Experience { get; set; }
        public DateTimeOffset? RemindAt { get; set; }
        public bool? InstrumentAvailableDuringOnboarding { get; set; }
        public bool? HasPlayed { get; set; }
    }
}
