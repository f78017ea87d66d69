// Stand-in for the Welrito app's server: every operation the app calls, by name (/v3.0/{Operation}), with the
// query parameters and JSON bodies Welrito.Mobile.RestClient's request builder sends (its table at the top of TaltatraRestClient.cs)
// and the JSON that Welrito.Mobile.RestClient's models read. A handler returns the response body, or null for 204.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Welrito.Backend
{
    public sealed record Op(bool Public, Func<Call, object> Run);

    public static class Operations
    {
        private static Op P(Func<Call, object> run) => new Op(true, run);
        private static Op U(Func<Call, object> run) => new Op(false, run);
        private static object Holder(object value) => new { value };

        public static readonly Dictionary<string, Op> All = new Dictionary<string, Op>(StringComparer.OrdinalIgnoreCase)
        {
            // ---- app, configuration, devices, push ----
            ["CheckAppVersion"] = P(c =>
            {
                var version = Api.ParseVersion(c.Header(Api.VersionHeader));
                return new
                {
                    newerVersionAvailable = version == null ? (bool?)null : version < Api.ParseVersion(c.S.Settings.LatestAppVersion),
                    newerVersionMandatory = version == null ? (bool?)null : version < Api.ParseVersion(c.S.Settings.MinimumAppVersion),
                    newVersionUrl = c.C.Url(c.S.Settings.AppDownloadPath),
                };
            }),
            ["GetPublicConfiguration"] = P(c => c.C.App.Configuration),
            ["GetConfigurationAndUser"] = U(c =>
            {
                c.Me.Iso639 = Api.OptString(c.Body, "iso639KeyLanguageCode") ?? c.Me.Iso639;
                c.Me.TimeZone = Api.OptString(c.Body, "timeZone") ?? c.Me.TimeZone;
                c.Me.Referrer ??= Api.OptString(c.Body, "referrer");
                c.Me.LastActivity = Store.Now;
                return c.S.ConfigurationAndUser(c.Me, false);
            }),
            ["GetMyAppStoreInstance"] = P(c => c.C.AppStoreInstance(c.S.AppStore(c.Platform, c.Header("appname")) ?? throw new ApiException(404, "no app store instance for this platform"))),
            ["GetPublicAppStoreInstancesByPlatform"] = P(c => c.C.App.AppStoreInstances.Where(a => a.Platform == (c.Platform ?? "android")).Select(a => new
            {
                instrumentGroup = c.C.PublicGroup(c.C.Group(a.InstrumentGroup), c.Language), appStoreUrl = a.AppStoreUrl, appStoreIconUrl = c.C.FileUrl($"images/{a.InstrumentGroup}.png"),
            }).ToList()),
            ["CreateDeviceWithoutUser"] = P(c =>
            {
                c.S.Device(c.QGuid("appCenterId"), c.Platform, c.Header("appname"), c.Q("iso639KeyLanguageCode"));
                return null;
            }),
            ["AssignAppCenterIdToCurrentUser"] = U(c =>
            {
                var device = c.S.Device(c.QGuid("appCenterId"), c.Platform, c.Header("appname"), c.Q("iso639KeyLanguageCode"));
                device.UserId = c.Me.Id;
                return c.S.DeviceJson(device);
            }),
            ["RemoveCurrentUserFromDevice"] = U(c =>
            {
                if (c.S.Devices.TryGetValue(c.QGuid("appCenterId"), out var device) && device.UserId == c.Me.Id)
                {
                    device.UserId = null;
                }
                return null;
            }),
            ["RegisterForAzureNotificationHub"] = P(c =>
            {
                var device = c.S.Device(c.QGuid("appCenterId"), c.Platform, c.Header("appname"), null);
                device.PushToken = c.ReqQ("pushToken");
                // When the app sends no notificationHubRegistrationId and the device has none yet,
                // this stub makes one up as a random GUID and keeps it only on the device record.
                // With Azure Notification Hubs, the hub service issues registration ids itself.
                device.RegistrationId = c.Q("notificationHubRegistrationId") ?? device.RegistrationId ?? Guid.NewGuid().ToString("N");
                device.UserId = c.User?.Id ?? device.UserId;
                if (c.Q("splitTestTag") is string tag)
                {
                    device.Tags.Add(tag);
                }
                return new { registrationId = device.RegistrationId, pushToken = device.PushToken };
            }),
            ["AddInstrumentGroupToNotificationHub"] = U(c =>
            {
                var registrationId = c.ReqQ("registrationId");
                var device = c.S.Devices.Values.FirstOrDefault(d => d.RegistrationId == registrationId) ?? throw new ApiException(404, "unknown registration id");
                // The tag is only added to the device record's Tags. No registration is updated in
                // Azure Notification Hubs, as it would be with a real hub.
                device.Tags.Add("instrumentGroup:" + (c.C.Group(c.ReqQ("instrumentGroupInternalName"))?.InternalName ?? throw new ApiException(404, "unknown instrument group")));
                return null;
            }),

            // ---- sign-in: anonymous ----
            ["CreateOrGetAnonymousUser"] = P(c =>
            {
                var appCenterId = Api.ReqGuid(c.Body, "appCenterId");
                var language = Api.ReqString(c.Body, "iso639KeyLanguageCode");
                if (string.IsNullOrEmpty(Api.OptString(c.Body, "mobileSecret")))
                {
                    throw new ApiException(401, "the mobile secret is missing");
                }
                var device = c.S.Device(appCenterId, c.Platform, c.Header("appname"), language);
                var user = device.UserId is Guid id && c.S.Users.TryGetValue(id, out var known) && known.IsAnonymous ? known : null;
                var created = user == null;
                if (created)
                {
                    user = c.S.CreateUser("anonymous", Guid.NewGuid().ToString("N"), null, language, Api.OptString(c.Body, "timeZone"));
                    Onboarding(user, c.Body);
                    device.UserId = user.Id;
                }
                user.AnonymousRefreshToken = Store.NewSecret();
                var (jwt, expiration) = c.S.IssueJwt(user);
                return new { configurationAndUser = c.S.ConfigurationAndUser(user, created), jwt, jwtExpiration = expiration, anonymousRefreshToken = user.AnonymousRefreshToken };
            }),
            ["RefreshAnonymousJwt"] = P(RefreshAnonymous),
            ["RefreshAnonymousAccessToken"] = P(RefreshAnonymous),

            // ---- sign-in: passwordless (the code is printed instead of mailed) ----
            ["SendNewPasswordlessCode"] = P(c =>
            {
                var email = NormalizeEmail(c.ReqQ("email"));
                if (!c.S.Users.Values.Any(u => u.Email == email) && !c.S.Settings.PasswordlessSignUp)
                {
                    return Holder(false);
                }
                var code = RandomNumberGenerator.GetInt32(1000, 10000);
                c.S.PasswordlessCodes[email] = (code, Store.Now.AddSeconds(c.S.Settings.PasswordlessCodeLifetimeSeconds));
                Console.WriteLine($"passwordless code for {email}: {code}");
                return Holder(true);
            }),
            ["LoginPasswordless"] = P(c =>
            {
                var email = NormalizeEmail(c.ReqQ("email"));
                if (!int.TryParse(c.ReqQ("code"), out var code) || !c.S.PasswordlessCodes.TryGetValue(email, out var sent) || sent.Code != code || sent.Expires <= Store.Now)
                {
                    throw new ApiException(401, "the code is wrong or has expired");
                }
                c.S.PasswordlessCodes.Remove(email);
                var user = c.S.Users.Values.FirstOrDefault(u => u.Email == email);
                var created = user == null;
                if (created)
                {
                    user = c.S.CreateUser("passwordless", Guid.NewGuid().ToString("N"), null, c.Language, null);
                    user.Email = email;
                }
                user.EmailVerified = true;
                user.PasswordlessRefreshToken = Store.NewSecret();
                return PasswordlessResult(c, user, created);
            }),
            ["RefreshPasswordlessJwt"] = P(c =>
            {
                var user = c.S.ReadJwt(c.ReqQ("jwt"), true, out var problem);
                if (user == null || user.PasswordlessRefreshToken == null || user.PasswordlessRefreshToken != c.Q("passwordlessRefreshToken"))
                {
                    throw new ApiException(401, problem ?? "the refresh token is not valid");
                }
                user.PasswordlessRefreshToken = Store.NewSecret();
                return PasswordlessResult(c, user, false);
            }),

            // ---- sign-in: Apple ----
            ["SignInWithApple"] = P(c =>
            {
                var appleUserId = Api.ReqString(c.Body, "appleUserId");
                // The Apple id token is only decoded for its sub claim, and a token that isn't
                // JWT-shaped gives null and passes. Sign in with Apple id tokens are otherwise
                // validated against Apple's signing keys before their claims are used.
                var subject = JwtSubject(Api.ReqString(c.Body, "appleIdToken"));
                // The authorization code only has to be present; this stub never exchanges it with
                // Apple's token endpoint.
                Api.ReqString(c.Body, "appleAuthorizationCode");
                if (subject != null && subject != appleUserId)
                {
                    throw new ApiException(401, "the Apple id token belongs to another Apple user");
                }
                var email = Api.OptString(c.Body, "email");
                var user = c.S.Users.Values.FirstOrDefault(u => u.AppleUserId == appleUserId);
                var created = user == null;
                if (created)
                {
                    user = ConvertOrCreate(c, "apple", appleUserId, Api.OptString(c.Body, "name"));
                    user.AppleUserId = appleUserId;
                    user.HasNewsletter = Api.OptBool(c.Body, "newsletterAllowed") ?? false;
                    user.AppleEmailAllowed = email != null;
                    Onboarding(user, c.Body);
                }
                if (email != null)
                {
                    user.Email = email.Trim().ToLowerInvariant();
                    user.EmailVerified = true;
                }
                user.Touch(Store.Now);
                var (jwt, expiration) = c.S.IssueJwt(user);
                return new { configurationAndUser = c.S.ConfigurationAndUser(user, created), jwt, jwtExpiration = expiration };
            }),
            ["RefreshAppleToken"] = P(c =>
            {
                var user = c.S.ReadJwt(c.Body.ValueKind == JsonValueKind.String ? c.Body.GetString() : null, true, out var problem);
                if (user == null || user.AppleUserId == null)
                {
                    throw new ApiException(401, problem ?? "not an Apple user's token");
                }
                var (jwt, expiration) = c.S.IssueJwt(user);
                return new { configurationAndUser = c.S.ConfigurationAndUser(user, false), jwt, jwtExpiration = expiration };
            }),

            // ---- sign-in: Facebook (the token stands for the Facebook user; see FacebookIdentity) ----
            ["GetFacebookUser"] = P(c =>
            {
                var fb = FacebookIdentity(c.Q("facebookAccessToken"));
                if (fb == null)
                {
                    return new { error = FacebookAuthError() };
                }
                var user = c.S.Users.Values.FirstOrDefault(u => u.FacebookId == fb.Value.Id);
                return user == null ? new { } : FacebookResult(c, user, false);
            }),
            ["CreateFacebookUser"] = P(c =>
            {
                var fb = FacebookIdentity(Api.ReqString(c.Body, "fbAccessToken"));
                if (fb == null)
                {
                    return new { error = FacebookAuthError() };
                }
                var user = c.S.Users.Values.FirstOrDefault(u => u.FacebookId == fb.Value.Id);
                if (user != null)
                {
                    return FacebookResult(c, user, false);
                }
                user = ConvertOrCreate(c, "facebook", fb.Value.Id, Api.OptString(c.Body, "facebookName") ?? fb.Value.Name);
                user.FacebookId = fb.Value.Id;
                user.Email = (Api.OptString(c.Body, "email") ?? fb.Value.Email)?.Trim().ToLowerInvariant();
                user.EmailVerified = user.Email != null && !(Api.OptBool(c.Body, "isCustomEmail") ?? false);
                user.Picture = Api.OptString(c.Body, "pictureUrl");
                user.HasNewsletter = Api.OptBool(c.Body, "newsletterAllowed") ?? false;
                Onboarding(user, c.Body);
                return FacebookResult(c, user, true);
            }),
            ["UpdateFacebookUser"] = P(c =>
            {
                var fb = FacebookIdentity(Api.ReqString(c.Body, "fbAccessToken"));
                if (fb == null)
                {
                    return new { error = FacebookAuthError() };
                }
                var user = c.S.Users.Values.FirstOrDefault(u => u.FacebookId == fb.Value.Id) ?? throw new ApiException(404, "no user for this Facebook account");
                if (Api.OptString(c.Body, "newEmail") is string email)
                {
                    user.Email = email.Trim().ToLowerInvariant();
                    user.EmailVerified = !(Api.OptBool(c.Body, "isCustomEmail") ?? false);
                }
                user.Iso639 = Api.OptString(c.Body, "iso639KeyLanguageCode") ?? user.Iso639;
                user.TimeZone = Api.OptString(c.Body, "timeZone") ?? user.TimeZone;
                user.Touch(Store.Now);
                return FacebookResult(c, user, false);
            }),
            ["UpdateFacebookIdForAuth0User"] = U(c =>
            {
                Self(c, c.QGuid("userId"));
                var fb = FacebookIdentity(c.Q("facebookAccessToken")) ?? throw new ApiException(400, "the Facebook access token is not valid");
                if (c.S.Users.Values.Any(u => u != c.Me && u.FacebookId == fb.Id))
                {
                    throw new ApiException(409, "this Facebook account belongs to another user");
                }
                c.Me.FacebookId = fb.Id;
                c.Me.Touch(Store.Now);
                return c.S.UserJson(c.Me);
            }),
            ["GetMyFacebookUserInfo"] = P(c => FacebookDelegation(c, fb => new { email = fb.Email, pictureUrl = (string)null })),
            ["GetMyFacebookName"] = P(c => FacebookDelegation(c, fb => fb.Name)),
            ["GetMyFacebookFriends"] = P(c => FacebookDelegation(c, fb => c.S.Users.Values.Where(u => u.FacebookId != null && u.FacebookId != fb.Id)
                .Select(u => new { id = u.FacebookId, name = u.Nickname }).ToList())),
            ["GetMyFacebookPermissions"] = P(c => FacebookDelegation(c, fb => new[] { "public_profile", "email", "user_friends" }
                .Select(p => new { permission = p, status = "granted" }).ToList())),

            // ---- the user ----
            ["DeleteUser"] = U(c =>
            {
                c.S.DeleteUser(c.Me);
                return null;
            }),
            ["FindUserById"] = U(c => c.S.UserJson(c.S.Users.GetValueOrDefault(c.QGuid("userId")) ?? throw new ApiException(404, "unknown user"))),
            ["UpdateHasNewsletter"] = U(c =>
            {
                c.Me.HasNewsletter = c.QBool("hasNewsletter") ?? throw new ApiException(400, "hasNewsletter is missing");
                c.Me.Touch(Store.Now);
                return c.S.UserJson(c.Me);
            }),
            ["IsUserNicknamePresent"] = U(c => Holder(c.Q("nickname") is string nickname ? c.S.NicknameTaken(nickname, c.Me) : !string.IsNullOrEmpty(c.Me.Nickname))),
            ["SuggestNewUserNickname"] = U(c => Holder(c.S.SuggestNickname())),
            ["UpdateUserNickname"] = U(c =>
            {
                Self(c, c.QGuid("userId"));
                var nickname = Api.ReqString(c.Body, "value").Trim();
                if (nickname.Length < 5 || nickname.Length > 50)
                {
                    throw new ApiException(400, "a nickname has 5 to 50 characters (the app's own rule)");
                }
                if (c.S.NicknameTaken(nickname, c.Me))
                {
                    throw new ApiException(409, "the nickname is taken");
                }
                c.Me.Nickname = nickname;
                c.Me.Touch(Store.Now);
                return c.S.UserJson(c.Me);
            }),
            ["PrepareUserPictureUpdate"] = U(PictureUrls),
            ["GetPictureUrls"] = U(PictureUrls),
            ["UpdateUserPictureUrl"] = U(c =>
            {
                var url = c.ReqQ("userPictureUrl");
                if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "https" && uri.Scheme != "http"))
                {
                    throw new ApiException(400, "the picture URL is not an http(s) URL");
                }
                c.Me.Picture = url;
                c.Me.Touch(Store.Now);
                return c.S.UserJson(c.Me);
            }),
            ["InvalidateUserCache"] = U(c =>
            {
                c.Me.Touch(Store.Now);
                return null;
            }),
            ["IsPreferredLearningMethodQuestionShown"] = U(c => Holder(c.C.App.PreferredLearningMethodQuestionShown)),
            ["GetFriendReferralUrl"] = U(c => Holder($"{c.C.Url(c.C.App.FriendReferralUrl)}?code={c.S.Sign("referral:" + c.Me.Id).Substring(0, 8)}")),
            ["GetForteCollaborationUrl"] = U(c => Holder(c.C.Url(c.C.App.ForteCollaborationUrl))),

            // ---- premium, subscriptions, offers, energy ----
            ["GetUserPremiumInfo"] = U(c => c.S.PremiumInfo(c.Me)),
            ["GetUserPremiumInfoForUser"] = U(c => c.S.PremiumInfo(c.S.Users.GetValueOrDefault(c.QGuid("userId")) ?? throw new ApiException(404, "unknown user"))),
            ["IsUserPremium"] = U(c => Holder(c.S.IsPremium(c.Me))),
            ["CreateSubscription"] = U(c =>
            {
                var productId = Api.ReqString(c.Body, "productId");
                if (!c.C.App.PremiumProducts.Contains(productId))
                {
                    throw new ApiException(400, $"unknown product {productId}");
                }
                var purchaseId = Api.ReqString(c.Body, "purchaseId");
                var date = Api.ReqDate(c.Body, "transactionDateUtc");
                var expiration = Api.OptDate(c.Body, "expirationAt") ?? (productId.Contains("year") ? date.AddYears(1) : date.AddMonths(1));
                c.Me.Subscriptions.RemoveAll(s => s.PurchaseId == purchaseId);
                c.Me.Subscriptions.Add(new SubscriptionRec(purchaseId, Api.OptString(c.Body, "purchaseToken"), productId, date, Api.ReqInt(c.Body, "purchaseSource"), expiration));
                c.Me.Touch(Store.Now);
                Console.WriteLine($"subscription {productId} for {c.Me.IdentityIdentifier} until {expiration:O}");
                return null;
            }),
            ["InvalidateSubscriptionState"] = U(c =>
            {
                c.Me.Subscriptions.RemoveAll(s => s.ExpirationAt <= Store.Now);
                return null;
            }),
            ["GetActiveSpecialOffer"] = P(c =>
            {
                var offer = c.C.App.SpecialOffer;
                if (!c.S.Settings.SpecialOfferActive)
                {
                    return null;
                }
                // From the week's start to the end of tomorrow: any day, the offer is in its last 48 hours, which the app counts down.
                var (from, _) = c.C.ChallengeWeek(Store.Now);
                var to = new DateTimeOffset(Store.Now.UtcDateTime.Date.AddDays(2), TimeSpan.Zero);
                return new
                {
                    internalName = offer.InternalName, localizedName = offer.LocalizedName, validFrom = from, validTo = to, imageUrl = c.C.FileUrl(offer.Image),
                    smallImageUrl = c.C.FileUrl(offer.SmallImage), imageUrl2 = c.C.FileUrl(offer.Image), smallImageUrl2 = c.C.FileUrl(offer.SmallImage),
                };
            }),
            ["GetUserEnergyInfo"] = U(c => c.S.EnergyInfo(c.Me)),
            ["RefillUserEnergy"] = U(c =>
            {
                c.Me.Energy = c.C.App.MaxEnergy;
                c.Me.EnergyUpdatedAt = Store.Now;
                return c.S.EnergyInfo(c.Me);
            }),
            ["AddNoEnergyConsumptionPeriod"] = U(c =>
            {
                var seconds = c.QInt("seconds") ?? throw new ApiException(400, "seconds is missing");
                var start = c.Me.NoEnergyConsumptionUntil > Store.Now ? c.Me.NoEnergyConsumptionUntil.Value : Store.Now;
                c.Me.NoEnergyConsumptionUntil = start.AddSeconds(seconds);
                return c.S.EnergyInfo(c.Me);
            }),

            // ---- instruments ----
            ["GetAllInstrumentGroups"] = U(c => c.C.Instruments.InstrumentGroups.OrderBy(g => g.Ordinal).Select(c.C.InstrumentGroup).ToList()),
            ["GetInstruments"] = U(c => c.C.Instruments.Instruments.OrderBy(i => i.Ordinal).Select(i => c.C.PublicInstrument(i, c.Language)).ToList()),
            ["GetInstrumentById"] = U(c => c.C.PublicInstrument(c.C.Instruments.Instruments.FirstOrDefault(i => i.Id == c.QGuid("instrumentId")) ?? throw new ApiException(404, "unknown instrument"), c.Language)),
            ["GetPublicInstrumentByInternalName"] = P(c =>
            {
                var name = c.ReqQ("instrumentInternalName");
                var instrument = c.C.Instruments.Instruments.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw new ApiException(404, $"unknown instrument {name}");
                return c.C.PublicInstrument(instrument, c.Language);
            }),

            // ---- songs, playlists, genres, favourites ----
            ["GetPublicOnboardingSongs"] = P(c => Onboarding(c, "A")),
            ["GetPublicOnboardingSongsB"] = P(c => Onboarding(c, "B")),
            ["GetPublicOnboardingSongsC"] = P(c => Onboarding(c, "C")),
            ["GetGeneralTrackById"] = U(c => c.C.Track(Track(c, c.QGuid("id")))),
            ["GetGeneralTracksByPlaylistName"] = U(c =>
            {
                var name = c.ReqQ("playlistInternalName");
                var playlist = c.C.Songs.Playlists.FirstOrDefault(p => p.InternalName == name) ?? throw new ApiException(404, $"unknown playlist {name}");
                return c.C.PlaylistTracks(playlist, c.Group).Select(c.C.Track).ToList();
            }),
            ["GetGeneralTracksByGenreName"] = U(c =>
            {
                var genre = c.ReqQ("genreName");
                return c.C.Songs.Tracks.Where(t => Content.InGroup(t.InstrumentGroup, c.Group) && t.Genres.Any(g => g.Contains(genre, StringComparison.OrdinalIgnoreCase)))
                    .Select(c.C.Track).ToList();
            }),
            ["SearchGeneralTracks"] = U(c =>
            {
                var term = c.ReqQ("searchTerm");
                return c.C.Songs.Tracks.Where(t => Content.InGroup(t.InstrumentGroup, c.Group)
                        && (t.LocalizedName.Contains(term, StringComparison.OrdinalIgnoreCase) || t.ComposerName.Contains(term, StringComparison.OrdinalIgnoreCase)))
                    .Select(t =>
                    {
                        var d = c.C.Difficulty(t);
                        var names = t.ComposerName.Split(' ');
                        return new
                        {
                            generalTrackId = t.Id, generalTrackLocalizedName = t.LocalizedName, composerLastname = names[^1],
                            composerFirstname = names.Length > 1 ? string.Join(" ", names[..^1]) : null, difficultyColor = d.Color,
                            difficultyRelativeDifficulty = d.RelativeDifficulty, difficultyLevel = d.Level, isPremium = t.IsPremium, difficultyInternalName = d.InternalName,
                        };
                    }).ToList();
            }),
            ["GetAllPlaylistGroups"] = U(c => PlaylistGroups(c, p => true)),
            ["GetPlaylistsWithLevelEntries"] = U(c => PlaylistGroups(c, p => p.Tracks.Any(t => c.C.Songs.LevelEntries.Any(l => l.Track == t)))),
            ["GetAllPlaylistsWithGeneralTracksByPlaylistInternalNames"] = U(c =>
            {
                var names = Api.StringList(c.Body);
                return c.C.Songs.Playlists.Where(p => names.Contains(p.InternalName))
                    .Select(p => new { playlist = c.C.Playlist(p), generalTracks = c.C.PlaylistTracks(p, c.Group).Select(c.C.Track).ToList() }).ToList();
            }),
            ["GetAllPlaylistsWithGeneralTrackGroups"] = U(c => c.C.Songs.Playlists.Select(p => new
            {
                id = p.Id, internalName = p.InternalName, localizedName = p.LocalizedName,
                groups = p.TrackGroups.Select(id => c.C.Songs.TrackGroups.First(g => g.Id == id)).Where(g => Content.InGroup(g.InstrumentGroup, c.Group)).Select(c.C.TrackGroup).ToList(),
            }).ToList()),
            ["GetMyFavoriteSongs"] = U(c => c.Me.FavouriteTracks.AsEnumerable().Reverse().Take(c.QInt("limit") ?? int.MaxValue).Select(id => c.C.Track(c.C.Tracks[id])).ToList()),
            ["AssignFavoriteSongToUser"] = U(c => Holder(AddFavourite(c.Me.FavouriteTracks, Track(c, c.QGuid("generalTrackId")).Id))),
            ["RemoveFavoriteSongFromUser"] = U(c => Holder(c.Me.FavouriteTracks.Remove(Track(c, c.QGuid("generalTrackId")).Id))),
            ["GetMyFavoriteGeneralTrackGroups"] = U(c => c.Me.FavouriteTrackGroups.AsEnumerable().Reverse().Select(id => c.C.TrackGroup(c.C.Songs.TrackGroups.First(g => g.Id == id))).ToList()),
            ["AssignFavoriteGeneralTrackGroupToUser"] = U(c => Holder(AddFavourite(c.Me.FavouriteTrackGroups, TrackGroup(c, c.QGuid("generalTrackGroupId")).Id))),
            ["RemoveFavoriteGeneralTrackGroupFromUser"] = U(c => Holder(c.Me.FavouriteTrackGroups.Remove(TrackGroup(c, c.QGuid("generalTrackGroupId")).Id))),
            ["GetMaxLevelOfDifficultyCategories"] = U(c => Holder(c.C.Songs.Tracks.Where(t => Content.InGroup(t.InstrumentGroup, c.Group)).Select(t => c.C.Difficulty(t).Level).DefaultIfEmpty(0).Max())),
            ["GetReadonlyMusicXmlUriTemplate"] = U(c => Holder(c.C.Url("tracks/[id].musicxml"))),
            ["GetAuthorizedReadonlyMusicXmlUriTemplate"] = U(c => Holder(c.C.Url("tracks/[id].musicxml"))),
            ["GetSkillEvaluationEntries"] = P(c =>
            {
                var instrument = c.C.Instruments.Instruments.FirstOrDefault(i => i.Id == c.QGuid("instrumentId")) ?? throw new ApiException(404, "unknown instrument");
                return c.C.Songs.LevelEntries.Where(l => c.C.Tracks[l.Track].InstrumentGroup == instrument.InstrumentGroup).OrderBy(l => l.LevelEntryNumber)
                    .Select(l => new { levelEntryNumber = l.LevelEntryNumber, musicXml = c.C.MusicXml(c.C.Tracks[l.Track]) }).ToList();
            }),

            // ---- results and accomplishments ----
            ["FindAllAccomplishments"] = U(c => c.C.App.Accomplishments.Select(c.C.Accomplishment).ToList()),
            ["CreateExerciseResult"] = U(c =>
            {
                var id = Api.ReqGuid(c.Body, "exerciseId");
                var entry = c.C.Entries.TryGetValue(id, out var e) && e.Entry.Kind == "exercise" ? e.Entry : throw new ApiException(404, "unknown exercise");
                return c.S.AddResult(c.Me, "exercise", "exerciseId", id, entry.Track.Value, c.Body);
            }),
            ["CreateGeneralTrackResult"] = U(c =>
            {
                var track = Track(c, Api.ReqGuid(c.Body, "generalTrackId"));
                return c.S.AddResult(c.Me, "generalTrack", "generalTrackId", track.Id, track.Id, c.Body);
            }),
            ["CreateChallengeEntryResult"] = U(c =>
            {
                var id = Api.ReqGuid(c.Body, "challengeEntryId");
                var entry = c.C.Challenges.SelectMany(x => x.Entries).FirstOrDefault(e => e.Id == id) ?? throw new ApiException(404, "unknown challenge entry");
                return c.S.AddResult(c.Me, "challengeEntry", "challengeEntryId", id, entry.Track, c.Body);
            }),
            ["CreateLevelEntryResult"] = U(c =>
            {
                var id = Api.ReqGuid(c.Body, "levelEntryId");
                var entry = c.C.Songs.LevelEntries.FirstOrDefault(e => e.Id == id) ?? throw new ApiException(404, "unknown level entry");
                return c.S.AddResult(c.Me, "levelEntry", "levelEntryId", id, entry.Track, c.Body);
            }),
            ["CreateExplanationResult"] = U(c =>
            {
                var id = c.QGuid("explanationId");
                if (!c.C.Entries.TryGetValue(id, out var e) || e.Entry.Kind != "explanation")
                {
                    throw new ApiException(404, "unknown explanation");
                }
                if (c.OptQGuid("operationId") is Guid operation)
                {
                    c.Me.ExplanationOperations.Add(operation);
                }
                c.Me.FinishedExplanations.Add(id);
                return null;
            }),
            ["GetExerciseIdsWithAccomplishments"] = U(c => c.S.IdsWithAccomplishments(c.Me, "exercise", "exerciseId", Api.GuidList(c.Body))),
            ["GetGeneralTrackIdsWithAccomplishments"] = U(c => c.S.IdsWithAccomplishments(c.Me, "generalTrack", "generalTrackId", Api.GuidList(c.Body))),
            ["FindLevelEntryIdsWithAccomplishments"] = U(c => c.S.IdsWithAccomplishments(c.Me, "levelEntry", "levelEntryId", c.C.Songs.LevelEntries.Select(l => l.Id))),
            ["GetExplanationIdsWithFinishedInfos"] = U(c => Api.GuidList(c.Body).Distinct().Where(id => c.C.Entries.ContainsKey(id))
                .Select(id => new { explanationId = id, explanationFinished = c.Me.FinishedExplanations.Contains(id) }).ToList()),
            ["FindLevelEntriesByInstrumentGroupId"] = U(c =>
            {
                var group = c.C.Instruments.InstrumentGroups.FirstOrDefault(g => g.Id == c.QGuid("instrumentGroupId")) ?? throw new ApiException(404, "unknown instrument group");
                return c.C.Songs.LevelEntries.Where(l => c.C.Tracks[l.Track].InstrumentGroup == group.InternalName).OrderBy(l => l.LevelEntryNumber).Select(c.C.LevelEntry).ToList();
            }),

            // ---- learn path ----
            ["GetMyLearnPathNodes"] = U(c => c.C.PathFor(c.Q("campaignPathMarker"), c.Group) is PathData path ? c.C.PathNodes(path) : new List<List<object>>()),
            ["GetLessonById"] = U(c => c.C.Lesson(Lesson(c, c.QGuid("lessonId")))),
            ["GetLessonProgress"] = U(c => c.S.LessonProgress(c.Me, Lesson(c, c.QGuid("lessonId")))),
            ["GetProgressForAllLessons"] = U(c =>
            {
                var marker = c.Q("campaignPathMarker");
                return c.C.LearnPath.Paths.Where(p => (marker == null || p.Marker == marker) && Content.InGroup(p.InstrumentGroup, c.Group))
                    .SelectMany(p => p.Lessons).Distinct().Select(id => c.S.LessonProgress(c.Me, c.C.Lessons[id])).ToList();
            }),
            ["GetTutorialEntry"] = U(c =>
            {
                var name = c.ReqQ("tutorialInternalName");
                var t = c.C.LearnPath.Tutorials.FirstOrDefault(x => x.InternalName == name) ?? throw new ApiException(404, $"unknown tutorial {name}");
                return new { id = t.Id, internalName = t.InternalName, imageUrl = c.C.FileUrl(t.Image), localizedName = t.LocalizedName, localizedVideoUrl = c.C.FileUrl(t.Video) };
            }),

            // ---- challenges and leaderboards ----
            // No (such) active challenge is answered with 204, which the app's challenge page expects.
            ["FindMostRecentActiveChallengeByInstrumentGroup"] = U(c =>
                Content.InGroup(c.C.App.WeeklyChallenge.InstrumentGroup, c.Group) ? new { challenge = c.C.Challenge(Store.Now), serverNow = Store.Now } : null),
            ["FindChallengeById"] = U(c =>
                c.C.Challenges.FirstOrDefault(x => x.Id == c.QGuid("challengeId")) is ChallengeData found ? new { challenge = c.C.Challenge(found, Store.Now), serverNow = Store.Now } : null),
            ["GetAllChallengesWithRankInfo"] = U(c =>
            {
                var user = c.S.Resolve(c.ReqQ("userIdentifier"), c.Me) ?? throw new ApiException(404, "unknown user");
                var group = c.Q("instrumentGroupInternalName");
                return c.C.Challenges.Where(x => Content.InGroup(x.InstrumentGroup, group)).Select(x => c.S.ChallengeWithRank(user, x))
                    .Take(c.QInt("limit") ?? int.MaxValue).ToList();
            }),
            ["GetChallengeEntryRanks"] = U(c => Challenge(c).Entries.Select(e => c.S.EntryRank(c.Me, e.Id)).ToList()),
            ["FindChallengeEntryIdsWithAccomplishments"] = U(c => c.S.IdsWithAccomplishments(c.Me, "challengeEntry", "challengeEntryId", Challenge(c).Entries.Select(e => e.Id))),
            ["GetLeaderboardForChallenge"] = U(c =>
            {
                var challenge = Challenge(c);
                return c.S.ChallengeScores(challenge).Select(x => new
                {
                    userId = x.User.Id, userIdentityIdentifier = x.User.IdentityIdentifier, userNickname = x.User.Nickname, userPictureUrl = x.User.Picture,
                    challengeId = challenge.Id, challengeScore = x.Score,
                }).ToList();
            }),
            ["GetLeaderboardForChallengeEntry"] = U(c => Leaderboard(c, "challengeEntry", "challengeEntryId", id => c.C.Challenges.Any(x => x.Entries.Any(e => e.Id == id)))),
            ["GetLeaderboardForExercise"] = U(c => Leaderboard(c, "exercise", "exerciseId", id => c.C.Entries.TryGetValue(id, out var e) && e.Entry.Kind == "exercise")),
            ["GetLeaderboardForGeneralTrack"] = U(c => Leaderboard(c, "generalTrack", "generalTrackId", id => c.C.Tracks.ContainsKey(id))),
            ["GetLeaderboardForLevelEntry"] = U(c => Leaderboard(c, "levelEntry", "levelEntryId", id => c.C.Songs.LevelEntries.Any(l => l.Id == id))),

            // ---- stats ----
            ["GetUserStats"] = U(c => c.S.Stats(c.S.Users.GetValueOrDefault(c.QGuid("userId")) ?? throw new ApiException(404, "unknown user"))),
            ["GetPlayedSecondsOfLastDays"] = U(c =>
            {
                var days = c.QInt("days") ?? throw new ApiException(400, "days is missing");
                if (days < 1 || days > 366)
                {
                    throw new ApiException(400, "days is out of range");
                }
                TimeZoneInfo zone;
                try
                {
                    zone = TimeZoneInfo.FindSystemTimeZoneById(c.Q("timeZoneId") ?? c.Me.TimeZone ?? "UTC");
                }
                catch (Exception)
                {
                    throw new ApiException(400, "unknown time zone");
                }
                return c.S.PlayedSecondsOfLastDays(c.Me, days, zone);
            }),

            // ---- follows and user search ----
            ["SearchUsers"] = U(c =>
            {
                var term = c.ReqQ("searchTerm").Trim();
                return c.S.Users.Values.Where(u => u != c.Me && term.Length > 0 && u.Nickname.Contains(term, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(u => u.Nickname, StringComparer.OrdinalIgnoreCase).Take(50)
                    .Select(u => new { id = u.Id, nickname = u.Nickname, picture = u.Picture, identityIdentifier = u.IdentityIdentifier }).ToList();
            }),
            ["FollowUsers"] = U(c =>
            {
                var source = c.ReqQ("fellowshipSource");
                var result = new List<object>();
                foreach (var id in Api.GuidList(c.Body).Distinct())
                {
                    if (id == c.Me.Id || !c.S.Users.ContainsKey(id))
                    {
                        throw new ApiException(id == c.Me.Id ? 400 : 404, id == c.Me.Id ? "a user can't follow themselves" : $"unknown user {id}");
                    }
                    var follow = c.S.Follows.FirstOrDefault(f => f.Follower == c.Me.Id && f.Leader == id);
                    if (follow == null)
                    {
                        c.S.Follows.Add(follow = new FollowRec(c.Me.Id, id, source, Store.Now));
                    }
                    result.Add(c.S.FellowshipJson(follow));
                }
                return result;
            }),
            ["UnfollowUsers"] = U(c =>
            {
                var ids = Api.GuidList(c.Body).ToHashSet();
                c.S.Follows.RemoveAll(f => f.Follower == c.Me.Id && ids.Contains(f.Leader));
                return null;
            }),
            ["DoIFollow"] = U(c => Holder(c.S.DoesFollow(c.Me.Id, c.QGuid("leaderId")))),
            ["GetMyFollowers"] = U(c => c.S.Follows.Where(f => f.Leader == c.Me.Id).OrderByDescending(f => f.CreatedAt).Take(c.QInt("limit") ?? int.MaxValue)
                .Select(f => c.S.UserJson(c.S.Users[f.Follower])).ToList()),
            ["GetMyLeaders"] = U(c => c.S.Follows.Where(f => f.Follower == c.Me.Id).OrderByDescending(f => f.CreatedAt).Take(c.QInt("limit") ?? int.MaxValue)
                .Select(f => c.S.UserJson(c.S.Users[f.Leader])).ToList()),
            ["GetFollowersAndLeadersInfo"] = U(c =>
            {
                var user = c.S.Resolve(c.ReqQ("userIdentifier"), c.Me) ?? throw new ApiException(404, "unknown user");
                return new { numberOfFollowers = c.S.Follows.Count(f => f.Leader == user.Id), numberOfLeaders = c.S.Follows.Count(f => f.Follower == user.Id) };
            }),
            ["GetUsersForFellowshipRequests"] = U(c =>
            {
                var facebookIds = c.Body.ValueKind == JsonValueKind.Array
                    ? c.Body.EnumerateArray().Select(r => Api.OptString(r, "id")).Where(id => id != null).ToHashSet()
                    : throw new ApiException(400, "the body is not a list of fellowship requests");
                return c.S.Users.Values.Where(u => u != c.Me && u.FacebookId != null && facebookIds.Contains(u.FacebookId)).Select(c.S.UserJson).ToList();
            }),

            // ---- teacher chat ----
            ["IsTeacherAiChatEnabled"] = U(c => Holder(c.C.App.TeacherAiChatEnabled)),
            ["SendTeacherChatMessage"] = U(c =>
            {
                var content = Api.ReqString(c.Body, "content");
                if (string.IsNullOrWhiteSpace(content))
                {
                    throw new ApiException(400, "the message is empty");
                }
                var message = new ChatMessage("msg_" + Guid.NewGuid().ToString("N"), c.Me.Id, "user", null, new List<string> { content }, Store.Now);
                c.S.ChatMessages.Add(message);
                return new { id = message.Id, role = message.Role, contents = message.Contents };
            }),
            ["RunAssistant"] = U(c =>
            {
                var last = c.S.ChatMessages.LastOrDefault(m => m.UserId == c.Me.Id);
                if (last == null || last.Role != "user")
                {
                    throw new ApiException(409, "there is no question to answer");
                }
                var run = new ChatRun { Id = "run_" + Guid.NewGuid().ToString("N"), UserId = c.Me.Id, Status = Store.StatusQueued, CreatedAt = Store.Now };
                c.S.ChatRuns[run.Id] = run;
                return new { id = run.Id, status = run.Status };
            }),
            ["CheckAssistantStatus"] = U(c =>
            {
                if (!c.S.ChatRuns.TryGetValue(c.ReqQ("runId"), out var run) || run.UserId != c.Me.Id)
                {
                    throw new ApiException(404, "unknown run");
                }
                // A run is picked up at the first check and answered at the next, as the assistant takes a while.
                if (run.Status == Store.StatusInProgress)
                {
                    c.S.CompleteRun(run);
                }
                else if (run.Status == Store.StatusQueued)
                {
                    run.Status = Store.StatusInProgress;
                }
                return new { id = run.Id, status = run.Status };
            }),
            ["GetTeacherChatMessages"] = U(c =>
            {
                var mine = c.S.ChatMessages.Where(m => m.UserId == c.Me.Id).ToList();
                var start = 0;
                if (c.Q("after") is string after)
                {
                    start = mine.FindIndex(m => m.Id == after) + 1;
                    if (start == 0)
                    {
                        throw new ApiException(404, "unknown message");
                    }
                }
                var limit = Math.Clamp(c.QInt("limit") ?? 20, 1, 100);
                var page = mine.Skip(start).Take(limit).ToList();
                return new { messages = page.Select(c.S.ChatMessageJson).ToList(), hasMore = start + page.Count < mine.Count, lastId = page.LastOrDefault()?.Id };
            }),
            ["ReportTeacherChatClosed"] = U(c =>
            {
                c.S.ChatReports.Add((c.Me.Id, c.ReqQ("lastMessageId"), c.QBool("chatWasConsideredHelpful") ?? throw new ApiException(400, "chatWasConsideredHelpful is missing")));
                return null;
            }),

            // ---- support ----
            ["CreateZendeskTicket"] = U(c =>
            {
                var email = Api.ReqString(c.Body, "email");
                Api.ReqInt(c.Body, "kind");
                // The ticket is only kept in the store's Tickets list and logged to the console;
                // no ticket is created in Zendesk.
                c.S.Tickets.Add((c.Me.Id, c.Body.Clone()));
                Console.WriteLine($"support ticket {c.S.Tickets.Count} from {email}: {Api.OptString(c.Body, "subject")}");
                return null;
            }),
        };

        // ---- helpers ----

        private static object RefreshAnonymous(Call c)
        {
            var user = c.S.ReadJwt(c.ReqQ("jwt"), true, out var problem);
            if (user == null || !user.IsAnonymous || user.AnonymousRefreshToken == null || user.AnonymousRefreshToken != c.Q("anonymousRefreshToken"))
            {
                throw new ApiException(401, problem ?? "the refresh token is not valid");
            }
            user.AnonymousRefreshToken = Store.NewSecret();
            var (jwt, expiration) = c.S.IssueJwt(user);
            return new { configurationAndUser = c.S.ConfigurationAndUser(user, false), jwt, jwtExpiration = expiration, anonymousRefreshToken = user.AnonymousRefreshToken };
        }

        private static object PasswordlessResult(Call c, UserRec user, bool created)
        {
            user.Touch(Store.Now);
            var (jwt, expiration) = c.S.IssueJwt(user);
            return new { configurationAndUser = c.S.ConfigurationAndUser(user, created), jwt, jwtExpiration = expiration, passwordlessRefreshToken = user.PasswordlessRefreshToken };
        }

        private static object FacebookResult(Call c, UserRec user, bool created)
        {
            var (jwt, expiration) = c.S.IssueJwt(user);
            return new { configurationAndUser = c.S.ConfigurationAndUser(user, created), jwt, jwtExpiration = expiration };
        }

        /// <summary>A new account, or the anonymous account whose token the request carries (anonymousJwt) taking the new sign-in.</summary>
        private static UserRec ConvertOrCreate(Call c, string provider, string identityKey, string nickname)
        {
            var anonymous = Api.OptString(c.Body, "anonymousJwt") is string token ? c.S.ReadJwt(token, true, out _) : null;
            if (anonymous != null && anonymous.IsAnonymous)
            {
                c.S.ChangeSignIn(anonymous, provider, identityKey);
                if (!string.IsNullOrWhiteSpace(nickname) && !c.S.NicknameTaken(nickname, anonymous))
                {
                    anonymous.Nickname = nickname.Trim();
                }
                return anonymous;
            }
            return c.S.CreateUser(provider, identityKey, nickname, Api.OptString(c.Body, "iso639KeyLanguageCode") ?? c.Language, Api.OptString(c.Body, "timeZone"));
        }

        /// <summary>The onboarding answers every sign-up body carries.</summary>
        private static void Onboarding(UserRec user, JsonElement body)
        {
            user.Iso639 = Api.OptString(body, "iso639KeyLanguageCode") ?? user.Iso639;
            user.TimeZone = Api.OptString(body, "timeZone") ?? user.TimeZone;
            user.Referrer = Api.OptString(body, "referrer") ?? user.Referrer;
            user.Goal = Api.OptString(body, "goal") ?? user.Goal;
            user.Experience = Api.OptString(body, "experience") ?? user.Experience;
            user.RemindAt = Api.OptDate(body, "remindAt") ?? user.RemindAt;
            user.InstrumentAvailableDuringOnboarding = Api.OptBool(body, "instrumentAvailableDuringOnboarding") ?? user.InstrumentAvailableDuringOnboarding;
            user.Touch(Store.Now);
        }

        private static void Self(Call c, Guid userId)
        {
            if (userId != c.Me.Id)
            {
                throw new ApiException(c.S.Users.ContainsKey(userId) ? 403 : 404, "only the signed-in user can be changed");
            }
        }

        private static string NormalizeEmail(string email)
        {
            email = email.Trim().ToLowerInvariant();
            var at = email.IndexOf('@');
            if (at < 1 || at == email.Length - 1 || email.Contains(' '))
            {
                throw new ApiException(400, "not an email address");
            }
            return email;
        }

        /// <summary>The "sub" of a JWT-shaped token, or null for any other token.</summary>
        private static string JwtSubject(string token)
        {
            var parts = token.Split('.');
            try
            {
                var payload = parts[1].Replace('-', '+').Replace('_', '/');
                payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                return parts.Length == 3 ? Api.OptString(JsonDocument.Parse(Convert.FromBase64String(payload)).RootElement, "sub") : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The Facebook account an access token stands for, in place of asking Facebook: "fb|{id}|{name}|{email}" names
        /// it outright (name and email optional), any other token is an account of its own, its id derived from the token.
        /// Empty tokens and tokens starting with "invalid" or "expired" are refused as Facebook refuses a bad token.
        /// </summary>
        public static (string Id, string Name, string Email)? FacebookIdentity(string token)
        {
            if (string.IsNullOrWhiteSpace(token) || token.StartsWith("invalid", StringComparison.OrdinalIgnoreCase) || token.StartsWith("expired", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            if (token.StartsWith("fb|", StringComparison.Ordinal))
            {
                var parts = token.Split('|');
                return string.IsNullOrEmpty(parts[1]) ? null
                    : (parts[1], parts.Length > 2 && parts[2] != "" ? parts[2] : "Facebook User", parts.Length > 3 && parts[3] != "" ? parts[3] : null);
            }
            var id = (BitConverter.ToUInt64(SHA256.HashData(Encoding.UTF8.GetBytes(token)), 0) % 1_000_000_000_000_000UL).ToString();
            return (id, "Facebook User " + id[^4..], null);
        }

        private static object FacebookError() => new
        {
            errorMessage = "Invalid OAuth access token.", errorType = "OAuthException", errorCode = 190, errorFacebookTraceId = Guid.NewGuid().ToString("N"),
            httpStatusCode = 400, tokenExpiredOrInvalid = true,
        };

        private static object FacebookAuthError() => new
        {
            tokenExpiredOrInvalid = true, facebookErrorCode = 190, facebookErrorMessage = "Invalid OAuth access token.", facebookErrorType = "OAuthException",
            facebookErrorTraceId = Guid.NewGuid().ToString("N"),
        };

        private static object FacebookDelegation(Call c, Func<(string Id, string Name, string Email), object> result) =>
            FacebookIdentity(c.Q("facebookAccessToken")) is { } fb ? new { result = result(fb) } : new { error = FacebookError() };

        private static object PictureUrls(Call c)
        {
            var key = $"{c.Me.Id:N}/{Guid.NewGuid():N}.jpg";
            c.S.PictureSlots[key] = c.Me.Id;
            return new { pictureWriteUri = c.C.Url($"pictures/{key}?sig={c.S.Sign("picture:" + key)}"), pictureReadUri = c.C.Url($"pictures/{key}") };
        }

        private static bool AddFavourite(List<Guid> favourites, Guid id)
        {
            if (favourites.Contains(id))
            {
                return false;
            }
            favourites.Add(id);
            return true;
        }

        private static List<object> Onboarding(Call c, string variant) =>
            c.C.Songs.OnboardingSongs[variant].Select(id => c.C.Tracks[id]).Where(t => Content.InGroup(t.InstrumentGroup, c.Group)).Select(c.C.Track).ToList();

        private static List<object> PlaylistGroups(Call c, Func<PlaylistData, bool> filter) => c.C.Songs.PlaylistGroups.Select(g => (object)new
        {
            id = g.Id, internalName = g.InternalName, localizedName = g.LocalizedName,
            playlists = c.C.Songs.Playlists.Where(p => p.PlaylistGroup == g.InternalName && filter(p)).Select(c.C.Playlist).ToList(),
        }).ToList();

        private static TrackData Track(Call c, Guid id) => c.C.Tracks.GetValueOrDefault(id) ?? throw new ApiException(404, $"unknown general track {id}");

        private static TrackGroupData TrackGroup(Call c, Guid id) => c.C.Songs.TrackGroups.FirstOrDefault(g => g.Id == id) ?? throw new ApiException(404, $"unknown general track group {id}");

        private static LessonData Lesson(Call c, Guid id) => c.C.Lessons.GetValueOrDefault(id) ?? throw new ApiException(404, $"unknown lesson {id}");

        private static ChallengeData Challenge(Call c) =>
            c.C.Challenges.FirstOrDefault(x => x.Id == c.QGuid("challengeId")) ?? throw new ApiException(404, "unknown challenge");

        private static List<object> Leaderboard(Call c, string kind, string idName, Func<Guid, bool> exists)
        {
            var id = c.QGuid(idName);
            return exists(id) ? c.S.Leaderboard(kind, id) : throw new ApiException(404, $"unknown {kind} {id}");
        }
    }
}
