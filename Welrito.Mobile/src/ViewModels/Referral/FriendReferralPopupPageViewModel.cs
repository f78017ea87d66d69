/*
 * Backs a popup that shows how many of the five friend passes remain and sends the user on to the
 * redemption page. It reads the same stored count as FriendPassRedemptionPageViewModel. It marks
 * itself as shown in local storage when navigation initializes it. On Continue it closes, passing
 * back a parameter that names the next page.
 */
using System;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Referral;

public class FriendReferralPopupPageViewModel : PrismPopupViewModelBase, IInitialize
{
	public const string FriendReferralPopupPageAlreadyShownKey = "FriendReferralPopupPageAlreadyShownKey";
	private ICommand? _continueCommand;

	public int FriendReferralUsed { get; }

	public string FriedReferralRemainingDescription { get; }

	/// <summary>
	/// Closing passes NextPageParamKey set to FriendPassRedemptionPage back to the page underneath
	/// rather than navigating to the redemption page itself.
	/// </summary>
	public ICommand ContinueCommand => _continueCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(),
		() =>
			GoBackAsync(new NavigationParameters
				{ { "NextPageParamKey", "FriendPassRedemptionPage" } }));

	public FriendReferralPopupPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
		IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
		IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
		IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService,
		behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(),
		environmentProvider)
	{
		FriendReferralUsed = Math.Min(5, MobileStorageFactory.LocalStorage.GetInt(FriendPassRedemptionPageViewModel.FriendReferralUsedKey) ?? 0);
		// Uses the same clamp as the redemption page, so a missing key gives 5 remaining and a
		// stored 7 gives 0; the text is computed once and does not follow later changes to the
		// count.
		FriedReferralRemainingDescription = ResxHelper.Localize("FriendReferralDescription2", 5 - FriendReferralUsed);
	}

	public void Initialize(INavigationParameters parameters)
	{
		// The flag is set as soon as the popup is initialized, so it counts as shown even if the
		// user never taps Continue.
		MobileStorageFactory.LocalStorage.SetBool(FriendReferralPopupPageAlreadyShownKey, true);
	}
}
