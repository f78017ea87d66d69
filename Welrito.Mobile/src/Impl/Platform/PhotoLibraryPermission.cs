/*
 * Defines a MAUI permission for photo library access that, on Android, asks for external storage
 * read and write permissions.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Media;

namespace Welrito.Mobile.Impl.Platform;

public class PhotoLibraryPermission : Permissions.BasePlatformPermission
{
    /// <summary>
    /// Each tuple flags its permission as runtime, so it is requested from the user.
    /// </summary>
    public override (string androidPermission, bool isRuntime)[] RequiredPermissions =>
        new List<(string androidPermission, bool isRuntime)>
        {
            (Android.Manifest.Permission.ReadExternalStorage, true),
            (Android.Manifest.Permission.WriteExternalStorage, true)
        }.ToArray();
}
