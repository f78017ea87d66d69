// Stand-in for Microsoft.AppCenter's AppCenter class (not served; the service is retired): the
// install id is made once and kept in a file on this machine; nothing is sent anywhere.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NLog;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly Logger Logger = LogManager.GetLogger("Microsoft.AppCenter");
        private static readonly object Gate = new object();
        private static Guid? _installId;

        internal static string UserId { get; private set; }

        /// <summary>Starts the given services (Analytics, Crashes); the secret is not used, as nothing is sent.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
            if (services != null && services.Contains(typeof(Crashes.Crashes)))
            {
                Crashes.Crashes.OnStart();
            }

            Logger.Info("AppCenter started with {0}", string.Join(", ", (services ?? Array.Empty<Type>()).Select(s => s.Name)));
        }

        public static Task<Guid?> GetInstallIdAsync()
        {
            lock (Gate)
            {
                if (_installId == null)
                {
                    var file = InstallIdFile();
                    if (File.Exists(file) && Guid.TryParse(File.ReadAllText(file).Trim(), out var kept))
                    {
                        _installId = kept;
                    }
                    else
                    {
                        _installId = Guid.NewGuid();
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        File.WriteAllText(file, _installId.ToString());
                    }
                }

                return Task.FromResult(_installId);
            }
        }

        /// <summary>
        /// Unlike the SDK, which attaches the user id to the logs it sends, this only keeps the id
        /// in UserId and writes it to the debug log.
        /// </summary>
        public static void SetUserId(string userId)
        {
            UserId = userId;
            Logger.Debug("AppCenter user id set to {0}", userId);
        }

        private static string InstallIdFile()
        {
            var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            if (string.IsNullOrEmpty(root))
            {
                root = AppContext.BaseDirectory;
            }

            return Path.Combine(root, "Microsoft.AppCenter", "InstallId");
        }
    }
}
