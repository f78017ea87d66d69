// Stand-in for the Welrito app's server: its state, kept in memory (users, tokens, devices, results,
// favourites, follows, subscriptions, teacher chats, tickets, pictures), and what is computed from it
// (accomplishments, leaderboards, ranks, stats, lesson progress, premium state). Callers hold the store's lock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Welrito.Backend
{
    public sealed class Settings
    {
        public string Url { get; set; } = "https://127.0.0.1:5443";
        public string CertificateFile { get; set; } = ".cert/backend.crt";
        public string CertificateKeyFile { get; set; } = ".cert/backend.key";
        public string SigningKey { get; set; } = "welrito-backend-stand-in";
        public int JwtLifetimeSeconds { get; set; } = 3600;
        public int RefreshWindowDays { get; set; } = 30;
        public string LatestAppVersion { get; set; } = "0.0";
        public string MinimumAppVersion { get; set; } = "0.0";
        public string AppDownloadPath { get; set; } = "pages/download";
        public int PasswordlessCodeLifetimeSeconds { get; set; } = 600;
        public bool PasswordlessSignUp { get; set; } = true;
        public int MaxPictureBytes { get; set; } = 5 * 1024 * 1024;
    }

    /// <summary>An error answered with its status and a JSON body { "error": message }.</summary>
    public sealed class ApiException : Exception
    {
        public int Status { get; }
        public ApiException(int status, string message) : base(message) => Status = status;
    }

    public sealed class UserRec
    {
        public Guid Id;
        public string IdentityIdentifier, Provider, Nickname, Email, Picture, Iso639, Referrer, FacebookId, AppleUserId, TimeZone, Goal, Experience;
        public bool EmailVerified, HasNewsletter, IsAnonymous;
        public bool? AppleEmailAllowed, InstrumentAvailableDuringOnboarding;
        public DateTimeOffset CreatedAt, UpdatedAt, LastActivity;
        public DateTimeOffset? PremiumOverrideUntil, RemindAt, NoEnergyConsumptionUntil;
        public long Version = 1;
        public string AnonymousRefreshToken, PasswordlessRefreshToken;
        public int Energy;
        public DateTimeOffset EnergyUpdatedAt;
        public readonly List<Guid> FavouriteTracks = new List<Guid>();
        public readonly List<Guid> FavouriteTrackGroups = new List<Guid>();
        public readonly List<SubscriptionRec> Subscriptions = new List<SubscriptionRec>();
        public readonly HashSet<Guid> FinishedExplanations = new HashSet<Guid>();
        public readonly HashSet<Guid> ExplanationOperations = new HashSet<Guid>();

        public void Touch(DateTimeOffset now)
        {
            UpdatedAt = now;
            Version++;
        }
    }

    public sealed record SubscriptionRec(string PurchaseId, string PurchaseToken, string ProductId, DateTimeOffset TransactionDateUtc, int PurchaseSource, DateTimeOffset ExpirationAt);

    /// <summary>One stored result; Kind is exercise, generalTrack, challengeEntry or levelEntry.</summary>
    public sealed record ResultRec(Guid Id, Guid UserId, string Kind, Guid EntityId, Guid TrackId, int AssessedBpm, bool IsPracticeMode, double? IntonationScore,
        double? RhythmScore, double OverallScore, double? QualityScore, Guid? OperationId, int PlayedSeconds, bool FinishedSong, DateTimeOffset CreatedAt);

    public sealed record FollowRec(Guid Follower, Guid Leader, string Source, DateTimeOffset CreatedAt);

    public sealed class DeviceRec
    {
        public Guid Id, AppCenterId;
        public Guid? UserId;
        public string Platform, AppName, Iso639, PushToken, RegistrationId;
        public DateTimeOffset CreatedAt, UpdatedAt;
        public readonly HashSet<string> Tags = new HashSet<string>();
    }

    public sealed record ChatMessage(string Id, Guid UserId, string Role, string RunId, List<string> Contents, DateTimeOffset CreatedAt);

    public sealed class ChatRun
    {
        public string Id;
        public Guid UserId;
        public int Status;
        public DateTimeOffset CreatedAt;
    }

    public sealed class Store
    {
        public const int StatusQueued = 0, StatusInProgress = 1, StatusCompleted = 6;

        public readonly Settings Settings;
        public readonly Content Content;
        public readonly Dictionary<Guid, UserRec> Users = new Dictionary<Guid, UserRec>();
        public readonly Dictionary<Guid, DeviceRec> Devices = new Dictionary<Guid, DeviceRec>();
        public readonly List<ResultRec> Results = new List<ResultRec>();
        public readonly List<FollowRec> Follows = new List<FollowRec>();
        public readonly Dictionary<string, (int Code, DateTimeOffset Expires)> PasswordlessCodes = new Dictionary<string, (int, DateTimeOffset)>();
        public readonly List<ChatMessage> ChatMessages = new List<ChatMessage>();
        public readonly Dictionary<string, ChatRun> ChatRuns = new Dictionary<string, ChatRun>();
        public readonly List<(Guid UserId, string LastMessageId, bool Helpful)> ChatReports = new List<(Guid, string, bool)>();
        public readonly List<(Guid UserId, JsonElement Ticket)> Tickets = new List<(Guid, JsonElement)>();
        public readonly Dictionary<string, Guid> PictureSlots = new Dictionary<string, Guid>();
        public readonly Dictionary<string, (byte[] Bytes, string ContentType)> Pictures = new Dictionary<string, (byte[], string)>();
        private readonly byte[] _key;

        public Store(Settings settings, Content content)
        {
            Settings = settings;
            Content = content;
            _key = Encoding.UTF8.GetBytes(settings.SigningKey);
        }

        public static DateTimeOffset Now => DateTimeOffset.UtcNow;

        // ---- tokens: HS256 JWTs with sub (user id), prv (provider), iat, exp ----

        private static string B64(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        private static byte[] FromB64(string text)
        {
            var s = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }

        public string Sign(string text) => B64(HMACSHA256.HashData(_key, Encoding.UTF8.GetBytes(text)));

        public (string Jwt, DateTimeOffset Expiration) IssueJwt(UserRec user)
        {
            var now = Now;
            var expiration = now.AddSeconds(Settings.JwtLifetimeSeconds);
            var header = B64(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            var payload = B64(JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object>
            {
                ["sub"] = user.Id.ToString("D"), ["prv"] = user.Provider, ["iat"] = now.ToUnixTimeSeconds(), ["exp"] = expiration.ToUnixTimeSeconds(),
                ["jti"] = Guid.NewGuid().ToString("N"),
            }));
            return ($"{header}.{payload}.{Sign(header + "." + payload)}", expiration);
        }

        /// <summary>The user a token names, or why it names none: "invalid", "expired" or "unknown user".</summary>
        public UserRec ReadJwt(string jwt, bool allowExpired, out string problem)
        {
            problem = "invalid";
            var parts = (jwt ?? "").Split('.');
            if (parts.Length != 3 || !CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(Sign(parts[0] + "." + parts[1])), Encoding.UTF8.GetBytes(parts[2])))
            {
                return null;
            }
            JsonElement payload;
            try
            {
                payload = JsonDocument.Parse(FromB64(parts[1])).RootElement;
            }
            catch (Exception)
            {
                return null;
            }
            var expiration = DateTimeOffset.FromUnixTimeSeconds(payload.GetProperty("exp").GetInt64());
            if (expiration <= Now && !(allowExpired && expiration.AddDays(Settings.RefreshWindowDays) > Now))
            {
                problem = "expired";
                return null;
            }
            if (!Users.TryGetValue(Guid.Parse(payload.GetProperty("sub").GetString()), out var user))
            {
                problem = "unknown user";
                return null;
            }
            problem = null;
            return user;
        }

        public static string NewSecret() => B64(RandomNumberGenerator.GetBytes(32));

        // ---- users ----

        public UserRec CreateUser(string provider, string identityKey, string nickname, string language, string timeZone)
        {
            var now = Now;
            var user = new UserRec
            {
                Id = Guid.NewGuid(), Provider = provider, IdentityIdentifier = $"{IdentityPrefix(provider)}|{identityKey}", Iso639 = language, TimeZone = timeZone,
                CreatedAt = now, UpdatedAt = now, LastActivity = now, Energy = Content.App.MaxEnergy, EnergyUpdatedAt = now,
                IsAnonymous = provider == "anonymous",
            };
            user.Nickname = string.IsNullOrWhiteSpace(nickname) || NicknameTaken(nickname, null) ? SuggestNickname() : nickname.Trim();
            Users[user.Id] = user;
            Console.WriteLine($"user created: {user.IdentityIdentifier} ({user.Nickname})");
            return user;
        }

        public static string IdentityPrefix(string provider) => provider switch
        {
            "anonymous" => "anonymous", "facebook" => "facebook", "apple" => "apple", "passwordless" => "pwless", _ => "auth0",
        };

        /// <summary>Gives an account another sign-in (an anonymous account becoming a Facebook or Apple one keeps its results).</summary>
        public void ChangeSignIn(UserRec user, string provider, string identityKey)
        {
            user.Provider = provider;
            user.IdentityIdentifier = $"{IdentityPrefix(provider)}|{identityKey}";
            user.IsAnonymous = false;
            user.AnonymousRefreshToken = null;
            user.Touch(Now);
        }

        public bool NicknameTaken(string nickname, UserRec except) =>
            Users.Values.Any(u => u != except && string.Equals(u.Nickname, nickname?.Trim(), StringComparison.OrdinalIgnoreCase));

        public string SuggestNickname()
        {
            while (true)
            {
                var nickname = "Musician" + RandomNumberGenerator.GetInt32(1000, 100000);
                if (!NicknameTaken(nickname, null))
                {
                    return nickname;
                }
            }
        }

        public UserRec FindByIdentity(string identityIdentifier) => Users.Values.FirstOrDefault(u => u.IdentityIdentifier == identityIdentifier);

        /// <summary>"me", a user id or an identity identifier.</summary>
        public UserRec Resolve(string userIdentifier, UserRec me)
        {
            if (string.IsNullOrEmpty(userIdentifier) || userIdentifier == "me")
            {
                return me;
            }
            if (Guid.TryParse(userIdentifier, out var id))
            {
                return Users.GetValueOrDefault(id);
            }
            return FindByIdentity(userIdentifier);
        }

        public void DeleteUser(UserRec user)
        {
            Users.Remove(user.Id);
            Results.RemoveAll(r => r.UserId == user.Id);
            Follows.RemoveAll(f => f.Follower == user.Id || f.Leader == user.Id);
            ChatMessages.RemoveAll(m => m.UserId == user.Id);
            foreach (var device in Devices.Values.Where(d => d.UserId == user.Id))
            {
                device.UserId = null;
            }
            foreach (var run in ChatRuns.Where(r => r.Value.UserId == user.Id).Select(r => r.Key).ToList())
            {
                ChatRuns.Remove(run);
            }
            foreach (var slot in PictureSlots.Where(s => s.Value == user.Id).Select(s => s.Key).ToList())
            {
                PictureSlots.Remove(slot);
                Pictures.Remove(slot);
            }
            Console.WriteLine($"user deleted: {user.IdentityIdentifier}");
        }

        public object UserJson(UserRec u) => new
        {
            id = u.Id, identityIdentifier = u.IdentityIdentifier, nickname = u.Nickname, email = u.Email, emailVerified = u.EmailVerified, picture = u.Picture,
            createdAt = u.CreatedAt, updatedAt = u.UpdatedAt, lastActivity = u.LastActivity, authenticationProvider = u.Provider, hasNewsletter = u.HasNewsletter,
            premiumOverrideUntil = u.PremiumOverrideUntil, iso639KeyLanguageCode = u.Iso639, referrer = u.Referrer, facebookId = u.FacebookId,
            isAnonymous = u.IsAnonymous, timeZone = u.TimeZone, timestamp = BitConverter.GetBytes(u.Version).Reverse().ToArray(),
            appleEmailAllowed = u.AppleEmailAllowed, goal = u.Goal, experience = u.Experience, remindAt = u.RemindAt,
            instrumentAvailableDuringOnboarding = u.InstrumentAvailableDuringOnboarding, hasPlayed = Results.Any(r => r.UserId == u.Id),
        };

        public object ConfigurationAndUser(UserRec user, bool created) => new { user = UserJson(user), userCreated = created, configuration = Content.App.Configuration };

        // ---- premium ----

        public bool HasActiveSubscription(UserRec u) => u.Subscriptions.Any(s => s.ExpirationAt > Now);

        public bool IsPremium(UserRec u) => HasActiveSubscription(u) || u.PremiumOverrideUntil > Now;

        public object PremiumInfo(UserRec u) => new
        {
            now = Now, premiumOverrideUntil = u.PremiumOverrideUntil, isPremium = IsPremium(u), hasActiveSubscription = HasActiveSubscription(u),
        };

        // ---- results, accomplishments, leaderboards ----

        private IEnumerable<ResultRec> Counted(string kind, Guid entityId) => Results.Where(r => r.Kind == kind && r.EntityId == entityId && !r.IsPracticeMode);

        public double? Highscore(Guid userId, string kind, Guid entityId) =>
            Counted(kind, entityId).Where(r => r.UserId == userId).Select(r => (double?)r.OverallScore).Max();

        /// <summary>Stores a result and answers { result, newHighscore }; a repeated operation id answers the stored result again.</summary>
        public object AddResult(UserRec user, string kind, string idName, Guid entityId, Guid trackId, JsonElement body)
        {
            var operationId = Api.OptGuid(body, "operationId");
            var existing = operationId == null ? null : Results.FirstOrDefault(r => r.UserId == user.Id && r.OperationId == operationId);
            var newHighscore = false;
            if (existing == null)
            {
                var previous = Highscore(user.Id, kind, entityId);
                existing = new ResultRec(Guid.NewGuid(), user.Id, kind, entityId, trackId, Api.ReqInt(body, "assessedBpm"), Api.ReqBool(body, "isPracticeMode"),
                    Api.OptDouble(body, "intonationScore"), Api.OptDouble(body, "rhythmScore"), Api.ReqDouble(body, "overallScore"), Api.OptDouble(body, "qualityScore"),
                    operationId, Api.ReqInt(body, "playedSeconds"), Api.ReqBool(body, "finishedSong"), Now);
                Results.Add(existing);
                newHighscore = !existing.IsPracticeMode && (previous == null || existing.OverallScore > previous);
                user.LastActivity = Now;
            }
            var accomplishment = existing.IsPracticeMode ? null : Content.AccomplishmentFor(existing.OverallScore);
            return new
            {
                result = Api.Obj((idName, entityId), ("assessedBpm", existing.AssessedBpm), ("id", existing.Id), ("intonationScore", existing.IntonationScore),
                    ("rhythmScore", existing.RhythmScore), ("overallScore", existing.OverallScore), ("qualityScore", existing.QualityScore),
                    ("accomplishment", Content.Accomplishment(accomplishment))),
                newHighscore,
            };
        }

        /// <summary>{ idName, accomplishment, personalHighscore } for each of the ids the user has a counted result for.</summary>
        public List<object> IdsWithAccomplishments(UserRec user, string kind, string idName, IEnumerable<Guid> ids) =>
            ids.Distinct().Select(id => (id, score: Highscore(user.Id, kind, id))).Where(x => x.score != null)
               .Select(x => (object)Api.Obj((idName, x.id), ("accomplishment", Content.Accomplishment(Content.AccomplishmentFor(x.score.Value))), ("personalHighscore", x.score.Value)))
               .ToList();

        public List<object> Leaderboard(string kind, Guid entityId) =>
            Counted(kind, entityId).GroupBy(r => r.UserId).Where(g => Users.ContainsKey(g.Key))
                .Select(g => (user: Users[g.Key], score: g.Max(r => r.OverallScore))).OrderByDescending(x => x.score)
                .Select(x => (object)new
                {
                    entityId, userId = x.user.Id, userIdentityIdentifier = x.user.IdentityIdentifier, userNickname = x.user.Nickname,
                    userPictureUrl = x.user.Picture, highestOverallScore = x.score,
                }).ToList();

        /// <summary>Each participant's challenge score: the sum of their best scores over the challenge's entries.</summary>
        public List<(UserRec User, double Score)> ChallengeScores(ChallengeData challenge)
        {
            var entries = challenge.Entries.Select(e => e.Id).ToHashSet();
            return Results.Where(r => r.Kind == "challengeEntry" && entries.Contains(r.EntityId) && !r.IsPracticeMode && Users.ContainsKey(r.UserId))
                .GroupBy(r => r.UserId)
                .Select(g => (Users[g.Key], g.GroupBy(r => r.EntityId).Sum(e => e.Max(r => r.OverallScore))))
                .OrderByDescending(x => x.Item2).ToList();
        }

        public static int? Rank<T>(List<T> ordered, Func<T, double> score, Func<T, bool> isUser)
        {
            var mine = ordered.FirstOrDefault(isUser);
            return ordered.Any(isUser) ? 1 + ordered.Count(x => score(x) > score(mine)) : null;
        }

        public object ChallengeWithRank(UserRec user, ChallengeData challenge)
        {
            var scores = ChallengeScores(challenge);
            return new
            {
                challengeWithNow = new { challenge = Content.Challenge(challenge, Now), serverNow = Now },
                rank = Rank(scores, x => x.Score, x => x.User == user),
            };
        }

        public object EntryRank(UserRec user, Guid entryId)
        {
            var best = Counted("challengeEntry", entryId).GroupBy(r => r.UserId).Select(g => (id: g.Key, score: g.Max(r => r.OverallScore))).OrderByDescending(x => x.score).ToList();
            return new { challengeEntryId = entryId, rankInEntry = Rank(best, x => x.score, x => x.id == user.Id), numberOfParticipants = best.Count };
        }

        public object Stats(UserRec user)
        {
            var mine = Results.Where(r => r.UserId == user.Id).ToList();
            var entries = Content.Instruments.InstrumentGroups.ToDictionary(g => g.InternalName, g =>
            {
                var played = mine.Where(r => Content.Tracks[r.TrackId].InstrumentGroup == g.InternalName).ToList();
                var bestPerSong = played.Where(r => !r.IsPracticeMode).GroupBy(r => r.TrackId)
                    .Select(s => Content.AccomplishmentFor(s.Max(r => r.OverallScore))).Where(a => a != null).ToList();
                return (object)new
                {
                    numberOfPlayedResults = played.Count, numberOfAccomplishedSongs = bestPerSong.Count,
                    numbersOfAccomplishedSongsPerAccomplishment = Content.App.Accomplishments.ToDictionary(a => a.InternalName, a => bestPerSong.Count(b => b == a)),
                };
            });
            return new { userId = user.Id, statEntriesByInstrumentGroup = entries, playedSeconds = mine.Sum(r => r.PlayedSeconds) };
        }

        /// <summary>Played seconds per day in the given time zone, oldest day first and today last.</summary>
        public List<int> PlayedSecondsOfLastDays(UserRec user, int days, TimeZoneInfo zone)
        {
            var today = TimeZoneInfo.ConvertTime(Now, zone).Date;
            return Enumerable.Range(0, days).Select(i => today.AddDays(i - days + 1))
                .Select(day => Results.Where(r => r.UserId == user.Id && TimeZoneInfo.ConvertTime(r.CreatedAt, zone).Date == day).Sum(r => r.PlayedSeconds))
                .ToList();
        }

        /// <summary>Share of a lesson's entries done (exercises with an accomplishment, finished explanations) and stars: the lowest medal level once all are done.</summary>
        public object LessonProgress(UserRec user, LessonData lesson)
        {
            var levels = lesson.Entries.Where(e => e.Kind == "exercise")
                .Select(e => Content.AccomplishmentLevel(Content.AccomplishmentFor(Highscore(user.Id, "exercise", e.Id) ?? -1))).ToList();
            var done = levels.Count(l => l > 0) + lesson.Entries.Count(e => e.Kind != "exercise" && user.FinishedExplanations.Contains(e.Id));
            var progress = lesson.Entries.Count == 0 ? 0 : (double)done / lesson.Entries.Count;
            var stars = progress >= 1 ? (levels.Count == 0 ? Content.App.Accomplishments.Count : levels.Min()) : 0;
            return new { lessonId = lesson.Id, progressPercentage = progress, numberOfStars = stars };
        }

        // ---- follows ----

        public bool DoesFollow(Guid follower, Guid leader) => Follows.Any(f => f.Follower == follower && f.Leader == leader);

        public object FellowshipJson(FollowRec f) => new
        {
            createdAt = f.CreatedAt, follower = UserJson(Users[f.Follower]), leader = UserJson(Users[f.Leader]), fellowshipSource = f.Source,
            timestamp = BitConverter.GetBytes(f.CreatedAt.UtcTicks).Reverse().ToArray(),
        };

        // ---- energy (the older app's play energy; premium users and a no-consumption period don't lose it) ----

        public object EnergyInfo(UserRec u) => new
        {
            currentEnergy = u.Energy, maximumEnergy = Content.App.MaxEnergy, lastEnergyUpdate = u.EnergyUpdatedAt.UtcDateTime, now = Now.UtcDateTime,
            losesEnergy = !IsPremium(u) && !(u.NoEnergyConsumptionUntil > Now),
        };

        // ---- devices ----

        public DeviceRec Device(Guid appCenterId, string platform, string appName, string language)
        {
            if (!Devices.TryGetValue(appCenterId, out var device))
            {
                Devices[appCenterId] = device = new DeviceRec { Id = Guid.NewGuid(), AppCenterId = appCenterId, CreatedAt = Now };
            }
            device.Platform = platform ?? device.Platform ?? "android";
            device.AppName = appName ?? device.AppName;
            device.Iso639 = language ?? device.Iso639;
            device.UpdatedAt = Now;
            return device;
        }

        public AppStoreData AppStore(string platform, string appName)
        {
            var stores = Content.App.AppStoreInstances;
            return stores.FirstOrDefault(a => a.Platform == platform && a.AppName == appName)
                ?? stores.FirstOrDefault(a => a.Platform == (platform ?? "android"));
        }

        public object DeviceJson(DeviceRec d) => new
        {
            id = d.Id, appCenterId = d.AppCenterId, platform = d.Platform, user = d.UserId is Guid id && Users.TryGetValue(id, out var u) ? UserJson(u) : null,
            createdAt = d.CreatedAt, updatedAt = d.UpdatedAt, iso639KeyLanguageCode = d.Iso639,
            appStoreInstance = Content.AppStoreInstance(AppStore(d.Platform, d.AppName) ?? Content.App.AppStoreInstances[0]),
        };

        // ---- teacher chat ----

        public object ChatMessageJson(ChatMessage m) => new { id = m.Id, role = m.Role, runId = m.RunId, contents = m.Contents, createdAt = m.CreatedAt };

        /// <summary>Runs the stand-in teacher on the user's last message: it answers about a song the message names, or with practice advice.</summary>
        public void CompleteRun(ChatRun run)
        {
            var question = ChatMessages.Last(m => m.UserId == run.UserId && m.Role == "user").Contents.FirstOrDefault() ?? "";
            var track = Content.Songs.Tracks.FirstOrDefault(t => question.Contains(t.LocalizedName.Split(',')[0], StringComparison.OrdinalIgnoreCase));
            var answer = track != null
                ? $"{track.LocalizedName} by {track.ComposerName} is rated {Content.Difficulty(track).LocalizedName.ToLowerInvariant()}. " +
                  $"Start it slowly, below {track.AssessmentBpm} BPM, in practice mode, and raise the tempo once every note sounds clean."
                : $"Thanks for your question (\"{question.Trim()}\"). Practise a little every day: warm up with open strings or a scale, " +
                  "then play one song slowly in practice mode before you record a result.";
            ChatMessages.Add(new ChatMessage("msg_" + Guid.NewGuid().ToString("N"), run.UserId, "assistant", run.Id, new List<string> { answer }, Now));
            run.Status = StatusCompleted;
        }
    }
}
