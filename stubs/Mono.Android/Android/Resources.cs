// Stand-in for Mono.Android's resource access (Android.Content.Res.Resources, AssetManager) and the
// framework ids (Android.Resource, Android.Manifest). The app's assets are the files under
// "Assets/" beside the program (or $WELRITO_ANDROID_ASSETS); its resources are the files under
// "Resources/<type>/" (or $WELRITO_ANDROID_RESOURCES), e.g. Resources/raw/prebeats_64bpm.mp3.
// Ids come from the resource designer class (_Microsoft.Android.Resource.Designer.Resource);
// a resource found only as a file gets an id when first looked up.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Android.Content.Res
{
    /// <summary>
    /// AssetManager reads files under its Root, and Resources keeps ids and (type, name) pairs in
    /// two shared dictionaries, filled once, before the first id lookup, from the int fields of
    /// each loaded designer class. GetIdentifier numbers resources found only as files from
    /// 0x7f200001 upward, and the id lookups throw NotFoundException for unknown ids.
    /// </summary>
    public class AssetManager : Java.Lang.Object
    {
        public static string Root => Environment.GetEnvironmentVariable("WELRITO_ANDROID_ASSETS")
            ?? Path.Combine(AppContext.BaseDirectory, "Assets");

        public Stream Open(string fileName)
        {
            var path = Path.Combine(Root, fileName.Replace('\\', '/'));
            if (!File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }

            return File.OpenRead(path);
        }

        public string[] List(string path)
        {
            var dir = Path.Combine(Root, path ?? string.Empty);
            return Directory.Exists(dir) ? Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).ToArray() : new string[0];
        }
    }

    public class Resources : Java.Lang.Object
    {
        private static readonly ConcurrentDictionary<int, (string type, string name)> ById = new ConcurrentDictionary<int, (string, string)>();
        private static readonly ConcurrentDictionary<string, int> ByName = new ConcurrentDictionary<string, int>();
        private static int _nextId = 0x7f200000;
        private static bool _designerRead;

        /// <summary>
        /// Finds the app's resources like any other instance here, unlike Android, where the system
        /// resources hold only framework ones.
        /// </summary>
        public static Resources System { get; } = new Resources();

        /// <summary>The package name of this app (a setting: $WELRITO_ANDROID_PACKAGE).</summary>
        public static string PackageNameSetting => Environment.GetEnvironmentVariable("WELRITO_ANDROID_PACKAGE") ?? "com.taltatra.welrito";

        public static string Root => Environment.GetEnvironmentVariable("WELRITO_ANDROID_RESOURCES")
            ?? Path.Combine(AppContext.BaseDirectory, "Resources");

        public AssetManager Assets { get; } = new AssetManager();

        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();

        /// <summary>The id of a resource, 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // defPackage is ignored and name is not parsed for a "package:type/" prefix, unlike
            // Android, which also accepts a fully qualified name.
            ReadDesigner();
            if (ByName.TryGetValue(defType + "/" + name, out var id))
            {
                return id;
            }

            if (FindFile(defType, name) == null)
            {
                return 0;
            }

            return ByName.GetOrAdd(defType + "/" + name, key =>
            {
                var newId = global::System.Threading.Interlocked.Increment(ref _nextId);
                ById[newId] = (defType, name);
                return newId;
            });
        }

        public string GetResourceEntryName(int id)
        {
            ReadDesigner();
            return ById.TryGetValue(id, out var entry) ? entry.name : throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        public Stream OpenRawResource(int id)
        {
            ReadDesigner();
            if (!ById.TryGetValue(id, out var entry))
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            }

            var path = FindFile(entry.type, entry.name) ?? throw new NotFoundException($"Resource {entry.type}/{entry.name} has no file under {Root}");
            return File.OpenRead(path);
        }

        /// <summary>The file of a resource named by an android.resource:// uri, or null.</summary>
        public static string FindFileForUri(string uri)
        {
            var parts = uri.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length >= 3 ? FindFile(parts[parts.Length - 2], parts[parts.Length - 1]) : null;
        }

        public Graphics.Drawables.Drawable GetDrawable(int id)
        {
            ReadDesigner();
            // Gives a ResourceDrawable that draws nothing, while Android loads the resource's
            // image.
            return ById.ContainsKey(id) ? new Graphics.Drawables.ResourceDrawable(id) : throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        internal static string FindFile(string type, string name)
        {
            var dir = Path.Combine(Root, type);
            if (!Directory.Exists(dir))
            {
                return null;
            }

            return Directory.EnumerateFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        private static void ReadDesigner()
        {
            if (_designerRead)
            {
                return;
            }

            _designerRead = true;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var designer = assembly.GetType("_Microsoft.Android.Resource.Designer.Resource", false);
                if (designer == null)
                {
                    continue;
                }

                foreach (var nested in designer.GetNestedTypes())
                {
                    var type = nested.Name.ToLowerInvariant();
                    foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        var id = (int)field.GetValue(null);
                        ById[id] = (type, field.Name);
                        ByName[type + "/" + field.Name] = id;
                    }
                }
            }
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }
    }
}

namespace Android
{
    /// <summary>Framework resource ids.</summary>
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int StateEnabled = 16842910;
        }

        public sealed class Id
        {
            public const int Background = 16908288;
            public const int Progress = 16908301;
        }
    }

    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
        }
    }
}

namespace Java.IO
{
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message)
            : base(message)
        {
        }
    }
}
