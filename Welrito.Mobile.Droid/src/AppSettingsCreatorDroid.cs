using System.IO;
using Newtonsoft.Json;

namespace Welrito.Mobile.Droid
{
    /// <summary>
    /// Builds the app's settings from AppSettings.json in the app's assets.
    /// </summary>
    public static class AppSettingsCreatorDroid
    {
        private const string SettingsAsset = "AppSettings.json";

        public static AppSettings.AppSettings Create()
        {
            using (var reader = new StreamReader(Android.App.Application.Context.Assets.Open(SettingsAsset)))
            {
                return JsonConvert.DeserializeObject<AppSettings.AppSettings>(reader.ReadToEnd());
            }
        }
    }
}
