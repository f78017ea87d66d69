// Stand-in for Plugin.DeviceOrientation: only UnlockOrientation, the one call our code makes.
// This machine has no screen to rotate and nothing here locks it, so unlocking has nothing to undo.
using Plugin.DeviceOrientation.Abstractions;

namespace Plugin.DeviceOrientation.Abstractions
{
    public interface IDeviceOrientation
    {
        void UnlockOrientation();
    }
}

namespace Plugin.DeviceOrientation
{
    public static class CrossDeviceOrientation
    {
        public static IDeviceOrientation Current { get; } = new DeviceOrientationImplementation();

        private class DeviceOrientationImplementation : IDeviceOrientation
        {
            public void UnlockOrientation()
            {
            }
        }
    }
}
