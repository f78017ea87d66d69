// Stand-in for the Welrito app's server: the content it serves (instruments, songs, playlists, the learn path,
// the weekly challenge, accomplishments, configuration), read from the data files in data/, and turned into the
// JSON shapes that Welrito.Mobile.RestClient's models read. Files (MusicXML, images) are served from data/files; audio is rendered
// from each song's MusicXML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace Welrito.Backend
{
    public sealed record GroupData(Guid Id, string InternalName, string DefaultName, Dictionary<string, string> LocalizedNames, string PictureIdentifier, string ImageIdentifier, int Ordinal);
    public sealed record InstrumentData(Guid Id, string Name, string DefaultName, Dictionary<string, string> LocalizedNames, string PictureIdentifier, string InstrumentGroup, int Ordinal, int Transposition);
    public sealed record InstrumentsFile(List<GroupData> InstrumentGroups, List<InstrumentData> Instruments);

    public sealed record DifficultyData(string InternalName, string LocalizedName, int Level, double RelativeDifficulty, string Color, string TextColor, string DotColor);
    public sealed record TrackData(Guid Id, string InstrumentGroup, string LocalizedName, string ComposerName, int AssessmentBpm, int BeatDurationNumerator, int BeatDurationDenominator,
        bool IsPremium, int PlayType, string MusicXml, string Difficulty, float? MinDetectFrequency, float? MaxDetectFrequency, double IntonationSensitivity, double RhythmSensitivity,
        double StabilitySensitivity, string Image, List<string> Genres);
    public sealed record TrackGroupData(Guid Id, string InstrumentGroup, string LocalizedName, string ComposerName, string Image, List<Guid> Tracks);
    public sealed record PlaylistGroupData(Guid Id, string InternalName, string LocalizedName);
    public sealed record PlaylistData(Guid Id, string PlaylistGroup, string InternalName, string LocalizedName, string Image, string FeatureImage, List<Guid> Tracks, List<Guid> TrackGroups);
    public sealed record LevelEntryData(Guid Id, Guid Track, int LevelEntryNumber);
    public sealed record SongsFile(List<DifficultyData> Difficulties, List<TrackData> Tracks, List<TrackGroupData> TrackGroups, List<PlaylistGroupData> PlaylistGroups,
        List<PlaylistData> Playlists, Dictionary<string, List<Guid>> OnboardingSongs, List<LevelEntryData> LevelEntries);

    public sealed record CategoryData(Guid Id, string InternalName, string Image);
    public sealed record PathData(string Marker, string InstrumentGroup, List<Guid> Lessons);
    public sealed record ExplanationEntryData(Guid Id, int Type, bool AutoContinue, string Image, string Html, string Video);
    public sealed record EntryData(Guid Id, string Kind, string Discriminator, string LocalizedName, string Image, Guid? Track, List<ExplanationEntryData> Entries);
    public sealed record LessonData(Guid Id, string InstrumentGroup, string LocalizedName, string Description, string Category, string EdgeLabel, bool IsPremium,
        bool IsAlwaysAccessible, string Image, List<EntryData> Entries);
    public sealed record TutorialData(Guid Id, string InternalName, string LocalizedName, string Image, string Video);
    public sealed record LearnPathFile(List<CategoryData> Categories, List<PathData> Paths, List<LessonData> Lessons, List<TutorialData> Tutorials);

    public sealed record AccomplishmentData(Guid Id, string InternalName, string LocalizedName, string IconIdentifier, double ScoreThreshold);
    public sealed record ChallengeEntryData(Guid Id, Guid Track);
    public sealed record ChallengeData(Guid Id, string LocalizedName, string InstrumentGroup, string Image, List<ChallengeEntryData> Entries,
        DateTimeOffset? ValidFrom = null, DateTimeOffset? ValidTo = null);
    public sealed record AppStoreData(Guid Id, string Platform, string AppName, string InstrumentGroup, string AppStoreUrl, string ReviewUrl);
    public sealed record OfferData(string InternalName, string LocalizedName, string Image, string SmallImage);
    public sealed record AppFile(JsonObject Configuration, List<AccomplishmentData> Accomplishments, ChallengeData WeeklyChallenge, List<ChallengeData> PastChallenges,
        List<AppStoreData> AppStoreInstances,
        OfferData SpecialOffer, List<string> PremiumProducts, bool TeacherAiChatEnabled, bool PreferredLearningMethodQuestionShown, string ForteCollaborationUrl,
        string FriendReferralUrl, int MaxEnergy);

    public sealed class Content
    {
        /// <summary>The fixed row version of content rows (the models read it as base64 bytes).</summary>
        public static readonly byte[] Timestamp = { 0, 0, 0, 0, 0, 0, 7, 209 };

        public InstrumentsFile Instruments { get; private set; }
        public SongsFile Songs { get; private set; }
        public LearnPathFile LearnPath { get; private set; }
        public AppFile App { get; private set; }
        public Dictionary<Guid, TrackData> Tracks { get; private set; }
        public Dictionary<Guid, LessonData> Lessons { get; private set; }
        public Dictionary<Guid, (LessonData Lesson, EntryData Entry)> Entries { get; private set; }
        public string FilesDirectory { get; private set; }
        private string _baseUrl;
        private readonly Dictionary<string, byte[]> _audio = new Dictionary<string, byte[]>();

        /// <summary>The folder that holds data/: the project folder, found upwards from the program's own folder.</summary>
        public static string FindRoot()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "data", "songs.json")))
                {
                    return dir.FullName;
                }
            }
            return Directory.GetCurrentDirectory();
        }

        public static Content Load(string dataDirectory, string baseUrl)
        {
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };
            T Read<T>(string name) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dataDirectory, name)), options);
            var content = new Content
            {
                Instruments = Read<InstrumentsFile>("instruments.json"),
                Songs = Read<SongsFile>("songs.json"),
                LearnPath = Read<LearnPathFile>("learnpath.json"),
                App = Read<AppFile>("app.json"),
                FilesDirectory = Path.Combine(dataDirectory, "files"),
                _baseUrl = baseUrl.TrimEnd('/'),
            };
            content.Tracks = content.Songs.Tracks.ToDictionary(t => t.Id);
            content.Lessons = content.LearnPath.Lessons.ToDictionary(l => l.Id);
            content.Entries = content.LearnPath.Lessons.SelectMany(l => l.Entries.Select(e => (l, e))).ToDictionary(x => x.e.Id, x => (x.l, x.e));
            return content;
        }

        public string Url(string relative) => relative == null ? null : relative.Contains("://") ? relative : $"{_baseUrl}/{relative.TrimStart('/')}";
        public string FileUrl(string relative) => relative == null ? null : Url("files/" + relative);

        /// <summary>A stable id for rows the data files don't number (localizations, edge labels).</summary>
        public static Guid DerivedId(string text) => new Guid(MD5.HashData(Encoding.UTF8.GetBytes(text)));

        public static string Localize(Dictionary<string, string> names, string fallback, string language) =>
            language != null && names != null && names.TryGetValue(language, out var name) ? name : fallback;

        public GroupData Group(string internalName) =>
            Instruments.InstrumentGroups.FirstOrDefault(g => string.Equals(g.InternalName, internalName, StringComparison.OrdinalIgnoreCase));

        public DifficultyData Difficulty(TrackData track) => Songs.Difficulties.First(d => d.InternalName == track.Difficulty);

        /// <summary>True when the content row belongs to the instrument group the app names (no group named: all).</summary>
        public static bool InGroup(string rowGroup, string group) => group == null || string.Equals(rowGroup, group, StringComparison.OrdinalIgnoreCase);

        public object PublicGroup(GroupData g, string language) => new
        {
            id = g.Id, internalName = g.InternalName, localizedName = Localize(g.LocalizedNames, g.DefaultName, language),
            pictureIdentifier = g.PictureIdentifier, imageIdentifier = g.ImageIdentifier, ordinal = g.Ordinal,
        };

        public object InstrumentGroup(GroupData g) => new
        {
            id = g.Id, internalName = g.InternalName, defaultName = g.DefaultName,
            localizations = (g.LocalizedNames ?? new Dictionary<string, string>()).Select(l => new
            {
                id = DerivedId(g.Id + l.Key), instrumentGroupId = g.Id, iso639Key = l.Key, localizedName = l.Value, timestamp = Timestamp,
            }).ToList(),
            pictureIdentifier = g.PictureIdentifier, timestamp = Timestamp, imageIdentifier = g.ImageIdentifier, ordinal = g.Ordinal,
        };

        public object PublicInstrument(InstrumentData i, string language) => new
        {
            id = i.Id, name = i.Name, pictureIdentifier = i.PictureIdentifier, instrumentGroup = PublicGroup(Group(i.InstrumentGroup), language),
            localizedName = Localize(i.LocalizedNames, i.DefaultName, language), ordinal = i.Ordinal, transposition = i.Transposition,
        };

        public string MusicXmlUrl(TrackData t) => FileUrl($"musicxml/{t.MusicXml}.musicxml");
        public string MusicXml(TrackData t) => File.ReadAllText(Path.Combine(FilesDirectory, "musicxml", t.MusicXml + ".musicxml"));
        public string AudioUrl(TrackData t, string kind) => FileUrl($"audio/{t.Id:D}-{kind}.wav");

        public object Track(TrackData t)
        {
            var d = Difficulty(t);
            return new
            {
                id = t.Id, localizedName = t.LocalizedName, composerName = t.ComposerName, assessmentBpm = t.AssessmentBpm,
                beatDurationNumerator = t.BeatDurationNumerator, beatDurationDenominator = t.BeatDurationDenominator, isPremium = t.IsPremium,
                playType = t.PlayType, musicXmlUrl = MusicXmlUrl(t), soloTrackUrl = AudioUrl(t, "solo"), backingTrackUrl = AudioUrl(t, "backing"),
                minDetectFrequency = t.MinDetectFrequency, maxDetectFrequency = t.MaxDetectFrequency,
                difficultyCategoryInternalName = d.InternalName, difficultyCategoryLocalizedName = d.LocalizedName, difficultyCategoryLevel = d.Level,
                intonationSensitivity = t.IntonationSensitivity, rhythmSensitivity = t.RhythmSensitivity, stabilitySensitivity = t.StabilitySensitivity,
                imageUrl = FileUrl(t.Image),
            };
        }

        public object TrackGroup(TrackGroupData g)
        {
            var tracks = g.Tracks.Select(id => Tracks[id]).ToList();
            return new
            {
                id = g.Id, localizedName = g.LocalizedName, composerName = g.ComposerName, audioUrl = AudioUrl(tracks[0], "solo"), imageUrl = FileUrl(g.Image),
                entries = tracks.Select(t =>
                {
                    var d = Difficulty(t);
                    return new
                    {
                        generalTrackId = t.Id, assessmentBpm = t.AssessmentBpm, beatDurationNumerator = t.BeatDurationNumerator,
                        beatDurationDenominator = t.BeatDurationDenominator, playType = t.PlayType, musicXmlUrl = MusicXmlUrl(t),
                        soloTrackUrl = AudioUrl(t, "solo"), backingTrackUrl = AudioUrl(t, "backing"), difficultyCategoryInternalName = d.InternalName,
                        difficultyCategoryLocalizedName = d.LocalizedName, difficultyCategoryLevel = d.Level, difficultyCategoryColor = d.Color,
                        intonationSensitivity = t.IntonationSensitivity, rhythmSensitivity = t.RhythmSensitivity, stabilitySensitivity = t.StabilitySensitivity,
                        difficultyCategoryTextColor = d.TextColor, difficultyCategoryDotColor = d.DotColor,
                    };
                }).ToList(),
            };
        }

        public object Playlist(PlaylistData p) => new
        {
            id = p.Id, internalName = p.InternalName, localizedName = p.LocalizedName, imageUrl = FileUrl(p.Image), featureImageUrl = FileUrl(p.FeatureImage),
        };

        public IEnumerable<TrackData> PlaylistTracks(PlaylistData p, string group) => p.Tracks.Select(id => Tracks[id]).Where(t => InGroup(t.InstrumentGroup, group));

        public object LevelEntry(LevelEntryData e) => new { id = e.Id, generalTrack = Track(Tracks[e.Track]), levelEntryNumber = e.LevelEntryNumber };

        public object Accomplishment(AccomplishmentData a) => a == null ? null : new
        {
            id = a.Id, internalName = a.InternalName, localizedName = a.LocalizedName, iconIdentifier = a.IconIdentifier, scoreThreshold = a.ScoreThreshold,
        };

        /// <summary>The highest accomplishment a score reaches, or null below the lowest threshold.</summary>
        public AccomplishmentData AccomplishmentFor(double score) =>
            App.Accomplishments.Where(a => score >= a.ScoreThreshold).OrderByDescending(a => a.ScoreThreshold).FirstOrDefault();

        public int AccomplishmentLevel(AccomplishmentData a) => a == null ? 0 : App.Accomplishments.OrderBy(x => x.ScoreThreshold).ToList().IndexOf(a) + 1;

        public object LessonEntry(LessonData lesson, EntryData e, int ordinal)
        {
            if (e.Kind == "exercise")
            {
                return new
                {
                    exercise = new
                    {
                        id = e.Id, ordinal, lessonId = lesson.Id, discriminator = e.Discriminator, localizedName = e.LocalizedName,
                        localizedImageUrl = FileUrl(e.Image), generalTrack = Track(Tracks[e.Track.Value]),
                    },
                };
            }
            return new
            {
                explanation = new
                {
                    id = e.Id, ordinal, lessonId = lesson.Id, discriminator = e.Discriminator ?? "explanation", localizedName = e.LocalizedName,
                    localizedImageUrl = FileUrl(e.Image),
                    entries = e.Entries.Select(x => new
                    {
                        id = x.Id, localizedImageUrl = FileUrl(x.Image), localizedExplanationHtml = x.Html, localizedVideoUrl = FileUrl(x.Video),
                        type = x.Type, autoContinue = x.AutoContinue,
                    }).ToList(),
                },
            };
        }

        public PathData PathFor(string marker, string group) =>
            LearnPath.Paths.FirstOrDefault(p => (marker == null || p.Marker == marker) && InGroup(p.InstrumentGroup, group));

        public Guid? ParentLesson(Guid lessonId)
        {
            var path = LearnPath.Paths.FirstOrDefault(p => p.Lessons.Contains(lessonId));
            var index = path?.Lessons.IndexOf(lessonId) ?? 0;
            return index > 0 ? path.Lessons[index - 1] : null;
        }

        public object Lesson(LessonData l)
        {
            var group = Group(l.InstrumentGroup);
            var category = LearnPath.Categories.First(c => c.InternalName == l.Category);
            return new
            {
                id = l.Id, internalName = l.LocalizedName.ToLowerInvariant().Replace(' ', '-'), localizedName = l.LocalizedName, instrumentGroupId = group.Id, instrumentGroupInternalName = group.InternalName,
                parentId = ParentLesson(l.Id),
                edgeLabel = new
                {
                    id = DerivedId("edge:" + l.EdgeLabel), internalName = l.EdgeLabel.ToLowerInvariant(), defaultName = l.EdgeLabel,
                    localizations = new object[0], timestamp = Timestamp,
                },
                entries = l.Entries.Select((e, i) => LessonEntry(l, e, i + 1)).ToList(),
                category = new { id = category.Id, internalName = category.InternalName, imageUrl = FileUrl(category.Image), timestamp = Timestamp },
                isPremium = l.IsPremium, isAlwaysAccessible = l.IsAlwaysAccessible, localizedDescription = l.Description, imageUrl = FileUrl(l.Image),
            };
        }

        /// <summary>The learn path as rows of three nodes, the lesson in the middle and empty nodes beside it.</summary>
        public List<List<object>> PathNodes(PathData path)
        {
            object Empty(int ordinal) => new { isEmpty = true, isLesson = false, isAlwaysAccessible = false, isPremium = false, id = Guid.Empty, ordinal, isCampaignAchievement = false, isExam = false, nodeName = "" };
            var rows = new List<List<object>>();
            for (var i = 0; i < path.Lessons.Count; i++)
            {
                var l = Lessons[path.Lessons[i]];
                var node = new
                {
                    isEmpty = false, parentId = i > 0 ? path.Lessons[i - 1] : (Guid?)null, isLesson = true, isAlwaysAccessible = l.IsAlwaysAccessible,
                    text = l.LocalizedName, imageUrl = FileUrl(l.Image), isPremium = l.IsPremium, id = l.Id, edgeLabel = l.EdgeLabel, ordinal = i + 1,
                    isCampaignAchievement = i == path.Lessons.Count - 1, isExam = l.Category == "Exam", nodeName = l.LocalizedName,
                    nodeDescription = l.Description, nodeImageUrl = FileUrl(l.Image),
                };
                rows.Add(new List<object> { Empty(0), node, Empty(2) });
            }
            return rows;
        }

        /// <summary>The weekly challenge runs from Monday 00:00 UTC of the current week for seven days.</summary>
        public (DateTimeOffset From, DateTimeOffset To) ChallengeWeek(DateTimeOffset now)
        {
            var monday = now.UtcDateTime.Date.AddDays(-(((int)now.UtcDateTime.DayOfWeek + 6) % 7));
            var from = new DateTimeOffset(monday, TimeSpan.Zero);
            return (from, from.AddDays(7));
        }

        /// <summary>The weekly challenge, then the past ones (fixed dates), newest first.</summary>
        public IEnumerable<ChallengeData> Challenges => new[] { App.WeeklyChallenge }.Concat((App.PastChallenges ?? new List<ChallengeData>()).OrderByDescending(c => c.ValidTo));

        public object Challenge(DateTimeOffset now) => Challenge(App.WeeklyChallenge, now);

        public object Challenge(ChallengeData c, DateTimeOffset now)
        {
            var (from, to) = c.ValidFrom is DateTimeOffset validFrom ? (validFrom, c.ValidTo.Value) : ChallengeWeek(now);
            return new
            {
                id = c.Id, localizedName = c.LocalizedName, instrumentGroupInternalName = c.InstrumentGroup, validFrom = from, validTo = to,
                entries = c.Entries.Select(e => new { id = e.Id, generalTrack = Track(Tracks[e.Track]) }).ToList(), imageUrl = FileUrl(c.Image),
            };
        }

        public object AppStoreInstance(AppStoreData a) => new { id = a.Id, appStoreUrl = a.AppStoreUrl, reviewUrl = a.ReviewUrl };

        /// <summary>A file from data/files; "name_c_150.png" (the app's compressed-image names) is served from "name.png".</summary>
        public string FindFile(string relative)
        {
            var full = Path.GetFullPath(Path.Combine(FilesDirectory, relative));
            if (!full.StartsWith(Path.GetFullPath(FilesDirectory) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            {
                return null;
            }
            if (File.Exists(full))
            {
                return full;
            }
            var name = Path.GetFileNameWithoutExtension(full);
            var marker = name.LastIndexOf("_c_", StringComparison.Ordinal);
            if (marker < 0)
            {
                return null;
            }
            var original = Path.Combine(Path.GetDirectoryName(full), name.Substring(0, marker) + Path.GetExtension(full));
            return File.Exists(original) ? original : null;
        }

        /// <summary>
        /// A song's audio as a mono 16-bit WAV: "solo" plays the MusicXML melody as sine tones at the song's
        /// assessment tempo, "backing" plays a click on every beat for the same length.
        /// </summary>
        public byte[] Audio(Guid trackId, string kind)
        {
            if (!Tracks.TryGetValue(trackId, out var track) || (kind != "solo" && kind != "backing"))
            {
                return null;
            }
            lock (_audio)
            {
                var key = trackId + kind;
                if (!_audio.TryGetValue(key, out var wav))
                {
                    _audio[key] = wav = RenderWav(track, kind == "solo");
                }
                return wav;
            }
        }

        private byte[] RenderWav(TrackData track, bool melody)
        {
            const int rate = 11025;
            var xml = XDocument.Load(Path.Combine(FilesDirectory, "musicxml", track.MusicXml + ".musicxml"));
            var part = xml.Root.Elements("part").First();
            var divisions = 1.0;
            var secondsPerQuarter = 60.0 / track.AssessmentBpm;
            var notes = new List<(double Start, double Length, double Frequency)>();
            var position = 0.0;
            foreach (var note in part.Elements("measure").SelectMany(m => m.Elements()))
            {
                if (note.Name == "attributes" && note.Element("divisions") != null)
                {
                    divisions = double.Parse(note.Element("divisions").Value, System.Globalization.CultureInfo.InvariantCulture);
                }
                if (note.Name != "note" || note.Element("chord") != null)
                {
                    continue;
                }
                var length = double.Parse(note.Element("duration").Value, System.Globalization.CultureInfo.InvariantCulture) / divisions * secondsPerQuarter;
                var pitch = note.Element("pitch");
                if (pitch != null)
                {
                    var step = "C D EF G A B".IndexOf(pitch.Element("step").Value[0]);
                    var alter = (int?)pitch.Element("alter") ?? 0;
                    var midi = 12 * ((int)pitch.Element("octave") + 1) + step + alter;
                    notes.Add((position, length, 440.0 * Math.Pow(2, (midi - 69) / 12.0)));
                }
                position += length;
            }
            var samples = new short[(int)(position * rate) + 1];
            if (melody)
            {
                foreach (var (start, length, frequency) in notes)
                {
                    var first = (int)(start * rate);
                    var count = (int)(length * rate * 0.95);
                    for (var i = 0; i < count && first + i < samples.Length; i++)
                    {
                        var envelope = Math.Min(1.0, Math.Min(i, count - i) / (0.01 * rate));
                        samples[first + i] = (short)(8000 * envelope * Math.Sin(2 * Math.PI * frequency * i / rate));
                    }
                }
            }
            else
            {
                for (var beat = 0.0; beat < position; beat += secondsPerQuarter)
                {
                    var first = (int)(beat * rate);
                    for (var i = 0; i < rate / 50 && first + i < samples.Length; i++)
                    {
                        samples[first + i] = (short)(6000 * (1 - i / (rate / 50.0)) * Math.Sin(2 * Math.PI * 1000 * i / rate));
                    }
                }
            }
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + samples.Length * 2);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(rate);
            writer.Write(rate * 2);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(samples.Length * 2);
            foreach (var s in samples)
            {
                writer.Write(s);
            }
            writer.Flush();
            return stream.ToArray();
        }
    }
}
