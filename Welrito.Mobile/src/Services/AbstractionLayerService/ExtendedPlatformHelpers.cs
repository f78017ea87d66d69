using Microsoft.Maui.Networking;
using NLog;
using Welrito.Mobile.Impl.Platform;
using Welrito.Mobile.Services.AbstractionLayerService;
#if ANDROID
using WebKit;
using Uri = Android.Net.Uri;
#endif

namespace Welrito.Mobile.Services.AbstractionLayerService;

public partial class ExtendedPlatformHelpers : IExtendedPlatformHelpers
{
    public async Task HandleErrorEventAsync(Exception exception)
    {
        (await GetCurrentPageAsync())?.DisplayAlert("Technischer Fehler",
            "Bitte senden Sie das Entwickler-Team eine E-Mail, damit ihnen geholfen werden kann.", "Ok");
    }
    public (Color, Color) GetGreeting()
    {
        return (Color.FromRgb(36, 166, 246), Color.FromRgb(29,134,197)); 
    }
}
