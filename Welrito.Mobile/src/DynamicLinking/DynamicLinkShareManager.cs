/*
 * Creates an invite deep link to the current user's profile page and hands it to the platform
 * share UI. SendInviteLinkAsync does all its work on the main thread. It URL-encodes the user's
 * picture, nickname, id and identity identifier into a navigation path, asks the injected link
 * manager for a link whose preview uses the title, text and a fixed image, then shares that link.
 */
using System;
using System.Threading.Tasks;
using Welrito.Common;
using Xamarin.Essentials;

namespace Welrito.Mobile.DynamicLinking
{
    public class DynamicLinkShareManager: IDynamicLinkShareManager
    {
        private readonly IDynamicLinkManager _dynamicLinkManager;
        private const string SiteImageUrl = "https://www.app-site.example/img/windPreviewEN.jpg";

        public DynamicLinkShareManager(IDynamicLinkManager dynamicLinkManager)
        {
            _dynamicLinkManager = dynamicLinkManager;
        }
        public Task SendInviteLinkAsync(string title, string text)
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // If App.User is null, all four values passed to the encoder are null.
                var encodedProfileImagePath = SafeUrlEncoder.SafeDataUrlEncode(App.User?.Picture);
                var encodedUsername = SafeUrlEncoder.SafeDataUrlEncode(App.User?.Nickname);
                string? encodedId = SafeUrlEncoder.SafeDataUrlEncode(App.User?.Id.ToString());
                string? encodedPersonId = SafeUrlEncoder.SafeDataUrlEncode(App.User?.IdentityIdentifier);
                // The navigation path is built by plain concatenation, so each value is encoded
                // first; the version bounds admit any app version from 0.0 to 999.999.
                var uri = await _dynamicLinkManager
                    .CreateDeepLinkAsync(new DynamicLinkPayload("invite", new Dictionary<string, string>
                        {
                            {"navigation-path", "ProfilePage?ImagePathNavigationParamKey="+encodedProfileImagePath+"&UsernameNavigationParamKey="+encodedUsername+"&IdNavigationParamKey="+encodedId+"&IdentityIdentifierNavigationParamKey="+encodedPersonId},
                            {"min-app-version", "0.0"},
                            {"max-app-version", "999.999"},
                        }),
                        new DynamicLinkPreStorePageInfo(title, text, new(SiteImageUrl), text)).ConfigureAwait(true);
                // iOS shares through the link manager with the link appended to the text; other
                // platforms use the Essentials share sheet, with the text as both subject and
                // body.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await _dynamicLinkManager.ShareLinkOnIosAsync(title,
                        $"{text} {uri}", uri, SiteImageUrl);
                }
                else
                {
                    await Share.RequestAsync(new ShareTextRequest()
                    {
                        Subject = text, 
                        Title = title,
                        Text = text,
                        Uri = uri.ToString(),
                    }).ConfigureAwait(true);
                }
                
            });
        }
    }
}
