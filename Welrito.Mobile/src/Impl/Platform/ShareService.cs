using Welrito.Mobile.Interfaces;
using Xamarin.Essentials;

namespace Welrito.Mobile.Impl.Platform;

/// <summary>
/// Shares through the system share sheet. The sheet does not tell whether the user picked a
/// target, so a share that opened the sheet counts as done.
/// </summary>
public class ShareService : IShareService
{
	#region Implementation

	public async Task<bool> ShareAsync(string text, string uri)
	{
		await Share.RequestAsync(new ShareTextRequest { Text = text, Uri = uri }).ConfigureAwait(false);
		return true;
	}

	#endregion
}
