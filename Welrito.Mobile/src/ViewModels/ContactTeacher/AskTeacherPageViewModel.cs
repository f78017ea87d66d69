/*
 * Drives a three-step form for sending a question to a teacher: pick a problem category, write a
 * message, then confirm an email address. A private step value turns on one of three area flags,
 * and IsValid reports whether the current step may advance. ContinueCommand moves one step forward
 * per call, and back navigation moves one step back until the first step is reached. On the last
 * step it creates a ticket through the injected ticket manager, tracks the event, shows a toast,
 * waits, and then calls GoBackAsync. Initialize reads the teacher model passed in by the previous
 * page to set the title and avatar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Contacts.TicketManager;
using Welrito.Mobile.CanvasComponents;
using NLog;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.ContactTeacher
{
	public class AskTeacherPageViewModel : PrismViewModelBase, IInitialize
	{
		/// <summary>
		/// Steps of the form, in the order ContinueCommand walks through them.
		/// </summary>
		private enum State
		{
			SelectCategory,
			WriteMessage,
			WriteEmail
		}
		
		public const string CurrentTeacherNavParamKey = "CurrentTeacherNavParamKey";

		/// <summary>
		/// Starts at SelectCategory, the first enum member, which is why the constructor sets
		/// ShowCategoryArea itself.
		/// </summary>
		private State _currentState;

		private readonly IToastMessenger _toastMessenger;

		private readonly IZendeskTicketManager _zendeskTicketManager;

		/// <summary>
		/// Write-only. Assigning the current value returns early, so no flags or notifications
		/// fire. Each real change turns on exactly one area flag and re-raises IsValid and
		/// IsInLastStep, since both depend on the step.
		/// </summary>
		private State CurrentState
		{
			set
			{
				if (value == _currentState) return;
				_currentState = value;
				
				switch (_currentState)
				{
					case State.SelectCategory:
						ShowCategoryArea = true;
						ShowMessageArea = false;
						ShowEmailArea = false;
						break;
					case State.WriteMessage:
						ShowCategoryArea = false;
						ShowMessageArea = true;
						ShowEmailArea = false;
						break;
					case State.WriteEmail:
						ShowCategoryArea = false;
						ShowMessageArea = false;
						ShowEmailArea = true;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
				RaisePropertyChanged(nameof(IsValid));
				RaisePropertyChanged(nameof(IsInLastStep));
			}
		}

		/// <summary>
		/// Stays null until ChooseCategoryCommand runs, which keeps IsValid false on the first
		/// step.
		/// </summary>
		private QuestionChoiceModel? _selectedProblem;

		public IReadOnlyList<QuestionChoiceModel> AskTeacherModels { get; }

		private string? _image;

		public string Image
		{
			get => _image;
			set => SetProperty(ref _image, value);
		}

		private string? _message;

		public string? Message
		{
			get => _message;
			set
			{
				// SetProperty returns true only on an actual change, so IsValid is re-raised only
				// for real edits.
				if (SetProperty(ref _message, value))
				{
					RaisePropertyChanged(nameof(IsValid));
				}
			}
		}

		/// <summary>
		/// Evaluated per step. For example, a message of "   " is whitespace, so WriteMessage stays
		/// invalid. On WriteEmail the address must be non-null and produce no error text.
		/// </summary>
		public bool IsValid => _currentState switch
		{
			State.SelectCategory => _selectedProblem != null,
			State.WriteMessage => !string.IsNullOrWhiteSpace(_message),
			State.WriteEmail => EmailAddress != null && string.IsNullOrWhiteSpace(EmailAddressErrorMessage),
			_ => throw new ArgumentOutOfRangeException()
		};

		private readonly EmailValidator _emailValidator = new EmailValidator();

		private string? _emailAddress;

		public string? EmailAddress
		{
			get => _emailAddress;
			set
			{
				if (SetProperty(ref _emailAddress, value))
				{
					// The error text is derived from the address, so it is re-raised together with
					// IsValid.
					RaisePropertyChanged(nameof(EmailAddressErrorMessage));
					RaisePropertyChanged(nameof(IsValid));
				}
			}
		}

		/// <summary>
		/// A null address yields no error text, so nothing shows before input, but IsValid still
		/// rejects null. Empty or whitespace gives the required message. Otherwise the validator
		/// chooses between no error and the not-valid message.
		/// </summary>
		public string? EmailAddressErrorMessage
		{
			get
			{
				if (EmailAddress == null) return null;
				if (string.IsNullOrWhiteSpace(EmailAddress))
					return ResxHelper.Localize("EmailRequiredErrorMessage");
				return _emailValidator.IsValidEmail(EmailAddress) ?
					null : ResxHelper.Localize("EmailNotValidErrorMessage");
			}
		}

		public AskTeacherPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
			IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, 
			IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
			Logger logger,
			IToastMessenger toastMessenger, IZendeskTicketManager zendeskTicketManager, IEnvironmentProvider environmentProvider) :
			base(navigationService, pageDialogService, deviceService,
				behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
		{
			_toastMessenger = toastMessenger;
			_zendeskTicketManager = zendeskTicketManager;

			// The three specific categories go through Shuffle first, and the catch-all choice is
			// appended afterwards so it always sits last.
			var list = new List<QuestionChoiceModel>
			{
				new QuestionChoiceModel
				{
					Value = "ContactTeacherProblemNeedInstrument",
					Name = ResxHelper.Localize("ContactTeacherProblemNeedInstrument")
				},
				new QuestionChoiceModel
				{
					Value = "ContactTeacherProblemWithApp",
					Name = ResxHelper.Localize("ContactTeacherProblemWithApp")
				},
				new QuestionChoiceModel
				{
					Value = "ContactTeacherProblemWithInstrument",
					Name = ResxHelper.Localize("ContactTeacherProblemWithInstrument")
				}
			}.Shuffle().ToList();
			list.Add(new QuestionChoiceModel
			{
				Value = "ContactTeacherProblemAny",
				Name = ResxHelper.Localize("ContactTeacherProblemAny")
			});

			AskTeacherModels = list;

			// Goes through the property so the error text and IsValid notifications fire for the
			// prefilled address.
			if (!string.IsNullOrWhiteSpace(App.User?.Email))
			{
				EmailAddress = App.User.Email;
			}

			// Set directly because the CurrentState setter would return early for SelectCategory,
			// the value the field already holds.
			ShowCategoryArea = true;
		}

		public void Initialize(INavigationParameters parameters)
		{
			// Without this parameter, Title and Image keep their defaults.
			if (!parameters.TryGetValue<TeacherModel>(CurrentTeacherNavParamKey, out var currentTeacherModel)) return;

			Title = currentTeacherModel.Name;
			Image = currentTeacherModel.Image;
		}

		private BusinessAwareDelegateCommand<QuestionChoiceModel>? _chooseCategoryCommand;

		public BusinessAwareDelegateCommand<QuestionChoiceModel> ChooseCategoryCommand =>
			_chooseCategoryCommand ??= new BusinessAwareDelegateCommand<QuestionChoiceModel>(this, GetCommandName(), model =>
			{
				// Tapping the already selected choice does nothing, so it is not tracked twice.
				if (_selectedProblem == model) return;

				// Leaves only the tapped item marked Selected and clears the rest.
				foreach (var askTeacherModel in AskTeacherModels)
				{
					askTeacherModel.Selected = askTeacherModel == model;
				}

				_selectedProblem = model;
				
				Track(new Dictionary<string, object>
				{
					{"problem", _selectedProblem?.Value}
				}, "ContactTeacherProblemSelected");

				RaisePropertyChanged(nameof(IsValid));
			});
		
		/// <summary>
		/// True only on the email step, letting the view tell the final step apart.
		/// </summary>
		public bool IsInLastStep => _currentState == State.WriteEmail;

		private bool _showCategoryArea;
		public bool ShowCategoryArea
		{
			get => _showCategoryArea;
			set => SetProperty(ref _showCategoryArea, value);
		}

		private bool _showMessageArea;
		public bool ShowMessageArea
		{
			get => _showMessageArea;
			set => SetProperty(ref _showMessageArea, value);
		}

		private bool _showEmailArea;
		public bool ShowEmailArea
		{
			get => _showEmailArea;
			set => SetProperty(ref _showEmailArea, value);
		}

		private BusinessAwareDelegateCommand? _continueCommand;

		public BusinessAwareDelegateCommand ContinueCommand =>
			_continueCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
			{
				// An invalid step neither advances nor sends.
				if (!IsValid) return;
				switch (_currentState)
				{
					case State.SelectCategory:
						CurrentState = State.WriteMessage;
						break;
					case State.WriteMessage:
						CurrentState = State.WriteEmail;
						break;
					case State.WriteEmail:
						// The step is not changed here; sending happens from WriteEmail each time
						// the command passes validation.
						await SendMessageAsync();
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			});
		
		private async Task SendMessageAsync()
		{
			// The null-forgiving reads below rely on this guard and the earlier step. The message
			// step required non-whitespace text, and IsValid on WriteEmail requires a non-null
			// address.
			if (!IsValid) return;
			
			var subject = ResxHelper.Localize("ContactTeacherMessageSubject");
			var body = Message!;
			var problem = _selectedProblem?.Value;
			var email = EmailAddress!;

			await _zendeskTicketManager.CreateContactTeacherTicketAsync(email, problem, subject, body).ConfigureAwait(true);
			
			Track("teacher_contacted");
			
			_toastMessenger.LongAlert(ResxHelper.Localize("AskTeacherMessageSentToast"));
			
			// Keeps the page open for 4000 ms while the long toast is shown, before GoBackAsync
			// runs.
			await Task.Delay(4000).ConfigureAwait(true);
			await GoBackAsync().ConfigureAwait(true);
		}

		/// <summary>
		/// Hardware or navigation back returns to the previous step. Only on SelectCategory does it
		/// fall through to the base behavior.
		/// </summary>
		protected override Task DefaultGoBackAsync()
		{
			switch (_currentState)
			{
				// go to previous step
				case State.WriteMessage:
					CurrentState = State.SelectCategory;
					return Task.CompletedTask;
				case State.WriteEmail:
					CurrentState = State.WriteMessage;
					return Task.CompletedTask;
			}
			return base.DefaultGoBackAsync();
		}
	}
}
