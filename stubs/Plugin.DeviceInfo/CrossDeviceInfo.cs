// Stand-in for Xam.Plugin.DeviceInfo (Plugin.DeviceInfo): only CrossDeviceInfo.Current.Id, which
// our code reads. The id is made once per machine and kept in a file, so it stays the same across
// runs, as a device id does.
using System;
using System.IO;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Id { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        private static readonly Lazy<IDeviceInfo> Implementation = new Lazy<IDeviceInfo>(() => new DeviceInfoImplementation());

        public static IDeviceInfo Current => Implementation.Value;

        private class DeviceInfoImplementation : IDeviceInfo
        {
            private readonly Lazy<string> _id = new Lazy<string>(ReadOrCreateId);

            public string Id => _id.Value;

            private static string ReadOrCreateId()
            {
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                    Environment.SpecialFolderOption.Create);
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.GetTempPath();
                }

                var file = Path.Combine(folder, "Welrito", "device-id");
                if (File.Exists(file))
                {
                    var stored = File.ReadAllText(file).Trim();
                    if (stored.Length > 0)
                    {
                        return stored;
                    }
                }

                var id = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, id);
                return id;
            }
        }
    }
}
