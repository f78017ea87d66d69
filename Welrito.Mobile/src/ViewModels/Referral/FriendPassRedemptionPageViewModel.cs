/*
 * Tracks how many friend passes the user has shared, up to five, and lets them share a referral
 * link. The count lives in local storage under FriendReferralUsedKey. The constructor loads it,
 * and ShareCommand fetches the link from the server, pulls out its code and opens the share sheet.
 * After a completed share it increments and saves the count, which refreshes the remaining-count
 * text.
 */
using System;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using Azure;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.Referral;

public class FriendPassRedemptionPageViewModel : PrismViewModelBase
{
	public const string FriendReferralUsedKey = "FriendReferralUsedKey";
	private readonly IWebRequestManager _webRequestManager;
	private readonly IShareService _shareService;
	private int _friendReferralUsed;
	private ICommand? _shareCommand;

	public int FriendReferralUsed
	{
		get => _friendReferralUsed;
		private set
		{
			// SetProperty returns true only when the value actually changes, so the dependent
			// remaining text is re-announced only then; without this, bindings to
			// FriendReferralRemainingDescription would show a stale number.
			if (SetProperty(ref _friendReferralUsed, value))
			{
				RaisePropertyChanged(nameof(FriendReferralRemainingDescription));
			}
		}
	}

	/// <summary>
	/// Remaining is 5 minus used; because used is clamped to 0..5 on load and stops at 5 on share,
	/// this stays in 0..5, e.g. 2 used gives 3.
	/// </summary>
	public string FriendReferralRemainingDescription =>
		ResxHelper.Localize("FriendPassRedemptionRemaining1", 5 - FriendReferralUsed);

	public string FriendReferralExpiresOn { get; }

	public ICommand ShareCommand => _shareCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(),
		async () =>
		{
			// The URL is requested from the server on every tap; on failure the default handlers
			// report the localized unexpected-error message, and a result without a value is
			// treated by the check below as nothing to share.
			var urlHolder = await _webRequestManager.FetchUncached(this,
					(client, ct) => client.GetFriendReferralUrlAsync(ct))
				.WithDefaultFailureHandlers(this, ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
					"Failed to get friend referral url")
				.FetchAsync()
				.ConfigureAwait(true);

			// A blank or relative URL ends the command silently, with no share and no change to
			// the count.
			if (string.IsNullOrWhiteSpace(urlHolder?.Value?.Value) ||
				!Uri.TryCreate(urlHolder.Value.Value, UriKind.Absolute, out var referralUrl))
			{
				return;
			}

			// The share text needs the code query parameter, e.g. a URL ending in ?code=ABC yields
			// ABC; without it the command stops.
			var referralCode = HttpUtility.ParseQueryString(referralUrl.Query)["code"];

			if (string.IsNullOrWhiteSpace(referralCode))
			{
				return;
			}

			// A false result from ShareAsync is logged as a cancelled share and leaves the count
			// unchanged.
			if (!await _shareService.ShareAsync(
					    ResxHelper.Localize("FriendPassRedemptionShareDescription", referralCode,
						    referralUrl.ToString()),
					    referralUrl.ToString())
				    .ConfigureAwait(true))
			{
				BehaviorTracker.LogEvent("FriendPassShareCancelled");
				return;
			}

			BehaviorTracker.LogEvent("FriendPassShared");

			// The count stops at five, so shares beyond that are still tracked but no longer
			// counted.
			if (FriendReferralUsed >= 5)
			{
				return;
			}

			// The pre-increment goes through the setter, so the UI text updates and the new value
			// is the one saved, e.g. 2 becomes 3 and the text then shows 2 remaining.
			MobileStorageFactory.LocalStorage.SetInt(FriendReferralUsedKey, ++FriendReferralUsed);
		});

	public FriendPassRedemptionPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
		IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
		IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
		IWebRequestManager webRequestManager, IShareService shareService,
		IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService,
		behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(),
		environmentProvider)
	{
		_webRequestManager = webRequestManager;
		_shareService = shareService;
		// Math.Min clamps a stored value above five and a missing key counts as zero, e.g. a
		// stored 7 loads as 5.
		FriendReferralUsed = Math.Min(5, MobileStorageFactory.LocalStorage.GetInt(FriendReferralUsedKey) ?? 0);
		// The expiry is today plus 90 days at page creation, formatted as day, short month and
		// year in the current culture; it does not come from the server.
		FriendReferralExpiresOn =
			ResxHelper.Localize("FriendPassRedemptionRemaining2", DateTime.Now.AddDays(90)
				.ToString("dd MMM yyyy", System.Globalization.CultureInfo.CurrentCulture));
	}
}
