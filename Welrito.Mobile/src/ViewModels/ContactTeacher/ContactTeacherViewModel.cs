/*
 * Shows the teacher for the current instrument group and routes a tap on the contact button to the
 * AI teacher, a subscription page, or the ask-teacher form. The constructor picks the teacher from
 * a fixed map by lower-cased instrument name, falling back to the first entry. InitializeAsync
 * subscribes to subscription-state events and fetches, in parallel, whether the AI chat is enabled
 * and whether the user is premium. Those results set the flag the command reads and the premium
 * badge. SafeDestroyAsync disposes the event subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.CanvasComponents;
using NLog;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.SplitTest.AiTeacherFreeSplitTest;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Essentials;

namespace Welrito.Mobile.ViewModels.ContactTeacher
{
	public class ContactTeacherViewModel : PrismViewModelBase, IInitializeAsync
	{
		private readonly ISubscriptionsStateManager _subscriptionsStateManager;
		private readonly IPubSubEventManager _pubSubEventManager;
		private readonly IWebRequestManager _webRequestManager;
		private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;

		/// <summary>
		/// Assigned in the constructor, either from the map or from the fallback entry.
		/// </summary>
		private readonly TeacherModel _currentTeacherModel;
		/// <summary>
		/// Keys are lower-case to match the ToLower applied to the instrument name.
		/// </summary>
		private readonly Dictionary<string, TeacherModel> _teachers = new Dictionary<string, TeacherModel>
		{
			{
				"saxophone", new TeacherModel
				{
					Name = ResxHelper.Localize("ContactTeacherButtonSubTitleSaxophone"),
					Image = "saxophone_teacher_avatar_circle.png"
				}
			},
			{
				"trumpet", new TeacherModel
				{
					Name = ResxHelper.Localize("ContactTeacherButtonSubTitleTrumpet"),
					Image = "trumpet_teacher_avatar_circle.png"
				}
			},
			{
				"clarinet", new TeacherModel
				{
					Name = ResxHelper.Localize("ContactTeacherButtonSubTitleClarinet"),
					Image = "clarinet_teacher_avatar_circle.png"
				}
			},
			{
				"recorder", new TeacherModel
				{
					Name = ResxHelper.Localize("ContactTeacherButtonSubTitleRecorder"),
					Image = "recorder_teacher_avatar_circle.png"
				}
			},
			{
				"flute", new TeacherModel
				{
					Name = ResxHelper.Localize("ContactTeacherButtonSubTitleFlute"),
					Image = "flute_teacher_avatar_circle.png"
				}
			},
			{
				"violin", new TeacherModel
				{
					Name = ResxHelper.Localize("ContactTeacherButtonSubTitleViolin"),
					Image = "violin_teacher_avatar_circle.png"
				}
			},
			{
				"trombone", new TeacherModel
				{
					Name = ResxHelper.Localize("ContactTeacherButtonSubTitleTrombone"),
					Image = "trombone_teacher_avatar_circle.png"
				}
			}
		};

		/// <summary>
		/// Read once at construction. Together with _isAiTeacherActive, it lets users reach the AI
		/// teacher without any subscription check.
		/// </summary>
		private readonly bool _isAiTeacherFree;
		
		private SubscriptionToken? _subscriptionToken;

		/// <summary>
		/// Stays false until InitializeAsync completes, so a tap before then takes the subscription
		/// branches.
		/// </summary>
		private bool _isAiTeacherActive;

		private ICommand? _contactTeacherCommand;

		/// <summary>
		/// If the AI teacher is active and free, this goes straight to TeacherAiPage. Otherwise,
		/// without an active subscription, non-premium users go to SimpleSubscriptionPage and
		/// premium users to TeacherAssistSubscriptionPage, each after a referrer is recorded. With
		/// a subscription, it opens TeacherAiPage when the AI is active, else AskTeacherPage.
		/// </summary>
		public ICommand ContactTeacherCommand => _contactTeacherCommand ??=
			new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
			{
				if (_isAiTeacherActive && _isAiTeacherFree)
				{
					var navigationParameters = new NavigationParameters();
					navigationParameters.Add("TeacherModelKey", _currentTeacherModel);
					await NavigateAsync("TeacherAiPage", navigationParameters).ConfigureAwait(true);
				}
				else
				{
					var hasPremiumSubscription = await _subscriptionsStateManager.HasActiveSubscriptionAsync(this).ConfigureAwait(true);

					if (!hasPremiumSubscription)
					{
						var isPremiumUser = await _subscriptionsStateManager.IsUserPremiumAsync(this).ConfigureAwait(true);
						if (!isPremiumUser)
						{
							// The referrer is recorded before navigating, so it is in place when
							// the subscription page opens.
							_subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.ContactTeacher);
						
							await NavigateAsync("SimpleSubscriptionPage").ConfigureAwait(true);
						}
						else
						{
							_subscriptionStartedReferrerManager.AddReferrer(SubscriptionStartedReferrer.TeacherAssist);
						
							await NavigateAsync("TeacherAssistSubscriptionPage").ConfigureAwait(true);
						}
					}
					else
					{
						if (_isAiTeacherActive)
						{
							var navigationParameters = new NavigationParameters();
							navigationParameters.Add("TeacherModelKey", _currentTeacherModel);
							await NavigateAsync("TeacherAiPage", navigationParameters).ConfigureAwait(true);
						}
						else
						{
							var navigationParameters = new NavigationParameters();
							// Uses the key constant that AskTeacherPageViewModel.Initialize reads;
							// a different key would leave that form without title and avatar.
							navigationParameters.Add(AskTeacherPageViewModel.CurrentTeacherNavParamKey, _currentTeacherModel);
							await NavigateAsync("AskTeacherPage", navigationParameters).ConfigureAwait(true);
						}
					}
				}
			});

		private string? _name;

		public string? Name
		{
			get => _name;
			set => SetProperty(ref _name, value);
		}

		private string? _image;

		public string? Image
		{
			get => _image;
			set => SetProperty(ref _image, value);
		}

		private bool _showContactTeacherPremiumBadge;

		public bool ShowContactTeacherPremiumBadge
		{
			get => _showContactTeacherPremiumBadge;
			set => SetProperty(ref _showContactTeacherPremiumBadge, value);
		}

		public ContactTeacherViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
			IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
			IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
			Logger logger,
			ICurrentInstrumentHelper currentInstrumentHelper, ISubscriptionsStateManager subscriptionsStateManager,
			IPubSubEventManager pubSubEventManager, IWebRequestManager webRequestManager,
			IAiTeacherFreeSplitTestManager aiTeacherFreeSplitTestManager,
			ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager, IEnvironmentProvider environmentProvider) :
			base(navigationService, pageDialogService, deviceService,
				behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
		{

			_subscriptionsStateManager = subscriptionsStateManager;
			_pubSubEventManager = pubSubEventManager;
			_webRequestManager = webRequestManager;
			_subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
			_isAiTeacherFree = aiTeacherFreeSplitTestManager.IsAiTeacherFree();

			var currentTeacherInstrument = currentInstrumentHelper.GetInstrumentGroupInternalName()?.ToLower();
			// For example, "Violin" becomes "violin" and matches. A null name or an unmapped one
			// such as "piano" falls back to the first entry the dictionary enumerates.
			if (currentTeacherInstrument == null || !_teachers.TryGetValue(currentTeacherInstrument, out _currentTeacherModel))
			{
				_currentTeacherModel = _teachers.First().Value;
			}

			Name = _currentTeacherModel.Name;
			Image = _currentTeacherModel.Image;
		}

		public async Task InitializeAsync(INavigationParameters? parameters)
		{
			// Subscribed before the awaits so changes during the fetches are caught. The badge
			// rule matches the one at the end of this method, but uses the event's value instead
			// of the premium query.
			_subscriptionToken = _pubSubEventManager.SubscribeTo<SubscriptionStateChangedEvent, bool>(hasSubscribed =>
			{
				MainThread.BeginInvokeOnMainThread(() =>
				{
					if (_isAiTeacherActive && _isAiTeacherFree)
					{
						ShowContactTeacherPremiumBadge = false;
					}
					else
					{
						ShowContactTeacherPremiumBadge = !hasSubscribed;
					}
				});
			});

			// Both requests start before awaiting, so they run concurrently.
			var teacherAiTask = _webRequestManager.FetchUncached(this,
					(client, ct) => client.IsTeacherAiChatEnabledAsync(ct))
				.FetchAndGetOrRethrowAsync(this);

			var isUserPremiumTask = _subscriptionsStateManager.IsUserPremiumAsync(this);

			// If either task faults, the exception propagates here, leaving _isAiTeacherActive
			// false and the badge unchanged.
			await Task.WhenAll(teacherAiTask, isUserPremiumTask).ConfigureAwait(true);
			
			// Reading Result does not block because WhenAll has already completed both tasks.
			_isAiTeacherActive = teacherAiTask.Result.Value;

			var isUserPremium = isUserPremiumTask.Result;
			// An active, free AI teacher hides the badge. Otherwise the badge shows only for
			// non-premium users.
			if (_isAiTeacherActive && _isAiTeacherFree)
			{
				ShowContactTeacherPremiumBadge = false;
			}
			else
			{
				ShowContactTeacherPremiumBadge = !isUserPremium;
			}
		}

		protected override Task SafeDestroyAsync()
		{
			// Disposing the token stops the event callback from updating this view model after it
			// is destroyed.
			_subscriptionToken.QuietDispose();

			return base.SafeDestroyAsync();
		}
	}
}
