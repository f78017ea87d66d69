/*
 * Drives a chat screen with an AI teacher. It loads the saved conversation page by page, posts
 * each user message, starts an assistant run on the server and polls its status until it
 * completes, then fetches and shows the reply. Initialize must run first: it builds the teacher
 * author and the typing indicator, and it starts the history load that sending waits for. Messages
 * is the shared state, holding history, user and assistant messages and network notices, and every
 * addition to it is dispatched to the main thread. Leaving the page may ask whether the chat
 * helped and report the answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.Helper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.Chat;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;
using Syncfusion.XForms.Chat;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;

namespace Welrito.Mobile.ViewModels.ContactTeacher {
  public class TeacherAiPageViewModel : PrismViewModelBase, IInitialize{
    public const string TeacherModelKey = "TeacherModelKey";
    /// <summary>
    /// Pause between network checks and between status polls of an assistant run.
    /// </summary>
    private const int DelayInMs = 500;
    /// <summary>
    /// Used as the page size when fetching the reply after the last user message, and as the number
    /// of opening messages added to the threshold for the helpful question.
    /// </summary>
    private const int NumberOfStartMessages = 2;
    /// <summary>
    /// Together with NumberOfStartMessages this gives a threshold of 1 + 2 = 3 text messages before
    /// the helpful question appears on leaving.
    /// </summary>
    private const int MinNumberOfActualMessagesToShowChatClosedPopup = 1;
    
    private readonly IWebRequestManager _webRequestManager;
    private readonly IUserProvider _userProvider;

    /// <summary>
    /// Set by Initialize. SendMessageAsync awaits it and starts a new load in its place if it
    /// faulted.
    /// </summary>
    private Task _initializationTask;

    private Author _teacher;
    private bool _isAssistantTyping = false;
    private ICommand? _clearTextCommand;
    private ICommand? _sendMessageCommand;

    public Author CurrentUser { get; }
    public ChatTypingIndicator TypingIndicator { get; private set; }
    
    public bool IsAssistantTyping {
      get => _isAssistantTyping;
      private set => SetProperty(ref _isAssistantTyping, value);
    }
    
    public ICommand? ClearTextCommand {
      get => _clearTextCommand;
      set => SetProperty(ref _clearTextCommand, value);
    }
    
    /// <summary>
    /// Blank or whitespace text leaves the event unhandled and sends nothing. Other text marks the
    /// event handled and is sent with the initialization check on.
    /// </summary>
    public ICommand SendMessageCommand => _sendMessageCommand ??= new TrackableDelegateCommand<object>(this, GetCommandName(), (obj) => {
      if (obj is SendMessageEventArgs args && !string.IsNullOrWhiteSpace(args.Message.Text)) {
        args.Handled = true;
        return SendMessageAsync(args.Message.Text, true);
      }

      return Task.CompletedTask;
    });
    
    public ObservableRangeCollection<object> Messages { get; } = new ObservableRangeCollection<object>();

    public TeacherAiPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
      IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
      IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
      IWebRequestManager webRequestManager, IUserProvider userProvider,
      IEnvironmentProvider environmentProvider) : base(navigationService,
      pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider) {
      _webRequestManager = webRequestManager;
      _userProvider = userProvider;
      
      // Users without a picture get the bundled placeholder avatar.
      var user = userProvider.GetUser();
      CurrentUser = new Author {
        Name = user.Nickname,
        Avatar = string.IsNullOrWhiteSpace(user.Picture) ? "userplaceholder.png" : user.Picture
      };
    }
    
    public void Initialize(INavigationParameters parameters) {
      // Without a teacher model the page logs an error and goes back, leaving _teacher,
      // TypingIndicator and _initializationTask unset.
      if (parameters.TryGetValue(TeacherModelKey, out TeacherModel teacherModel)) {
        _teacher = new Author() {
          Name = ResxHelper.Localize("TeacherAiViolinTitle"),
          Avatar = teacherModel.Image
        };
        TypingIndicator = new ChatTypingIndicator {
          Text = ResxHelper.Localize("TeacherAiThinking", _teacher.Name),
          Authors = new List<Author> { _teacher },
          AvatarViewType = AvatarViewType.Image
        };
        // TypingIndicator's private setter raises no change notification, so the binding is
        // refreshed here.
        RaisePropertyChanged(nameof(TypingIndicator));
        Title = _teacher.Name;
        
        // Not awaited, so the history loads in the background while the page shows.
        _initializationTask = InitializeServiceAsync();
      }
      else {
        Logger.Error("not passing teacher. not valid");
        DefaultGoBackAsync().ConfigureAwait(false);
      }
    }
    
    /// <summary>
    /// Loads the whole history in pages of 20 and waits while offline before each request. While
    /// HasMore is set, the next page is requested with the previous page's LastId as the cursor,
    /// and an empty page ends the loop. For example, pages of 20, 20 and 5 with HasMore true, true,
    /// false give 45 messages. With no history, the localized welcome text is sent as the user's
    /// first message, which also starts an assistant run.
    /// </summary>
    private async Task InitializeServiceAsync() {
      NotifyBusyStart(false);
      try {
        string? lastId = null;
        List<TextIdMessage> messages = new();
        while (true) {
          while (!CheckNetworkAccess(false)) {
            await Task.Delay(DelayInMs, RequestsCancellationToken).ConfigureAwait(false);
          }

          var result = await GetMessagesAsync(lastId, 20).ConfigureAwait(false);
          if (result.Messages.Count > 0) {
            foreach (var message in result.Messages) {
              // Assistant messages are shown as the teacher and every other role as the current
              // user. A message with several content parts is joined with newlines.
              if (message.Role == "assistant") {
                messages.Add(new IncomingMessage(message.Id, _teacher, message.Contents.JoinString("\n")));
              }
              else {
                messages.Add(new UserMessage(message.Id, message.Contents.JoinString("\n"),
                  _userProvider.GetUser().Picture));
              }
            }

            if (result.HasMore) {
              lastId = result.LastId;
              continue;
            }
          }

          break;
        }

        if (messages.Count != 0) {
          DeviceService.BeginInvokeOnMainThread(() => {
            // All loaded messages are added in one call instead of one by one.
            Messages.AddRange(messages, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
          });
        }
        else {
          await SendMessageAsync(ResxHelper.Localize("TeacherAiWelcomeMessage"), false).ConfigureAwait(false);
        }
      } finally {
        // Busy state ends on the main thread even when loading throws.
        DeviceService.BeginInvokeOnMainThread(NotifyBusyEnd);
      }
    }
    
    /// <summary>
    /// Runs the send steps in order: post the user message, start a run, wait for it, show the
    /// reply. It stops early when the run yields nothing. An AggregateException is reduced to the
    /// first HttpRequestException in its chain, or to its innermost exception, and rethrown out of
    /// this method.
    /// </summary>
    private async Task SendMessageAsync(string text, bool initializationCheck = true) {
      try {
        NotifyBusyStart(false);
        // Throws HttpRequestException when offline, so the retry dialog below appears before
        // anything is sent.
        CheckNetworkAccess(true);

        // The welcome message is sent from inside the initialization task and passes false here.
        // Otherwise that task would await itself and never finish. A failed initialization is
        // started again.
        if (initializationCheck && _initializationTask.Status != TaskStatus.RanToCompletion) {
          if (_initializationTask.IsFaulted) {
            _initializationTask = InitializeServiceAsync();
          }

          await _initializationTask.ConfigureAwait(false);
        }
        
        if (!await SendCurrentUserMessageAsync(text).ConfigureAwait(false)) {
          return;
        }
        
        var assistantResponse = await RunAssistantAsync().ConfigureAwait(false);

        if (assistantResponse is null) {
          return;
        }
        
        await AssistantReplyAsync(assistantResponse.Id).ConfigureAwait(false);
      }
      catch (AggregateException e) {
        var currentException = e as Exception;
        while (currentException?.InnerException != null && currentException is not HttpRequestException) {
          currentException = currentException.InnerException;
        }

        throw currentException!;
      }
      catch (HttpRequestException e) {
        Logger.Error(e, "error when sending messages");
        // Accepting the no-connection dialog calls this method again with the same text. This
        // repeats for as long as the user keeps choosing retry.
        if (await MainThreadService.InvokeOnMainThreadAsync<bool>(() => {
              return DisplayAlertAsync(
                ResxHelper.Localize("ApplicationNoInternetConnectionMessage"),
                ResxHelper.Localize("ApplicationNoInternetConnectionTitle"),
                ResxHelper.Localize("ApplicationNoInternetConnectionRetryButtonTitle"),
                ResxHelper.Localize("ApplicationNoInternetConnectionCancleButtonTitle")
              );

            })
            .ConfigureAwait(false)) {
          await SendMessageAsync(text).ConfigureAwait(false);
        }
      }
      catch (OperationCanceledException){}
      catch (Exception e) {
        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
          "Something went wrong in send message", e);
      } finally {
        // Typing indicator and busy state are reset on the main thread whatever the outcome.
        DeviceService.BeginInvokeOnMainThread(() => {
          IsAssistantTyping = false;
          NotifyBusyEnd();
        });
      }
    }
    
    /// <summary>
    /// The text is posted to the server first. Only then is it added to Messages, under the
    /// server-assigned Id, which AssistantReplyAsync later uses as its paging cursor. It throws
    /// when offline and returns true once the request completes.
    /// </summary>
    private async Task<bool> SendCurrentUserMessageAsync(string text) {
      CheckNetworkAccess(true);
      var messageResponse = await _webRequestManager
        .FetchUncached(this, (client, cancellationToken) => client
          .SendTeacherChatMessageAsync(new TeacherChatMessageRequest(text), cancellationToken))
        .FetchAndGetOrRethrowAsync(this).ConfigureAwait(false);
      DeviceService.BeginInvokeOnMainThread(() => {
        Messages.Add(new UserMessage(messageResponse.Id, text, _userProvider.GetUser().Picture));
        // Clears the entry field through the command the view assigns, if any.
        ClearTextCommand?.Execute(null);
      });
      return true;
    }
    
    /// <summary>
    /// Waits for network, starts a run, then polls its status every DelayInMs. Returns the started
    /// run on Completed and null otherwise.
    /// </summary>
    private async Task<TeacherChatAssistantResponse?> RunAssistantAsync() {
      while (!CheckNetworkAccess(false)) {
        await Task.Delay(DelayInMs, RequestsCancellationToken).ConfigureAwait(false);
      }

      // Shows the typing indicator while the run is pending. SendMessageAsync clears it when it
      // finishes.
      IsAssistantTyping = true;
      var assistantResponse = await _webRequestManager
        .FetchUncached(this, (client, cancellationToken) => client.RunAssistantAsync(cancellationToken))
        .FetchAndGetOrRethrowAsync(this).ConfigureAwait(false);
      while (true) {
        // When offline, an iteration skips the status request and simply loops again after the
        // delay.
        await Task.Delay(DelayInMs, RequestsCancellationToken).ConfigureAwait(false);
        if (CheckNetworkAccess(false)) {
          var checkResponse = await _webRequestManager
            .FetchUncached(this, (client, cancellationToken) =>
              client.CheckAssistantStatusAsync(assistantResponse.Id, cancellationToken))
            .FetchAndGetOrRethrowAsync(this).ConfigureAwait(false);
          // Queued and InProgress keep polling. Completed returns the run. Every other status leaves
          // the switch and hits the break below, ending with null and no reply shown.
          switch ((TeacherChatAssistantStatus)checkResponse.Status) {
            case TeacherChatAssistantStatus.Queued:
              continue;
            case TeacherChatAssistantStatus.InProgress:
              continue;
            case TeacherChatAssistantStatus.RequiresAction:
              break;
            case TeacherChatAssistantStatus.Cancelling:
              break;
            case TeacherChatAssistantStatus.Cancelled:
              break;
            case TeacherChatAssistantStatus.Completed:
              return assistantResponse;
            case TeacherChatAssistantStatus.Expired:
              break;
            case TeacherChatAssistantStatus.Failed:
              break;
          }

          break;
        }
      }
      return null;
    }
    
    /// <summary>
    /// Fetches up to NumberOfStartMessages messages after the latest user message and shows the
    /// first assistant message of this run. Only its first content part is shown. A missing or
    /// blank reply is just logged.
    /// </summary>
    private async Task AssistantReplyAsync(string assistantId) {
      while (!CheckNetworkAccess(false)) {
        await Task.Delay(DelayInMs, RequestsCancellationToken).ConfigureAwait(false);
      }

      // Only the last TextIdMessage counts, so system notices are skipped. If that message came
      // from the assistant, nothing is fetched.
      if (Messages.LastOrDefault(x => x is TextIdMessage) is not UserMessage userMessage) {
        return;
      }

      var assistantReply = await GetMessagesAsync(userMessage.Id, NumberOfStartMessages).ConfigureAwait(false);
      // Matching RunId keeps messages from other runs out of the reply.
      var message = assistantReply?.Messages?.FirstOrDefault(x => x.Role == "assistant" && x.RunId == assistantId);
      string? reply = message?.Contents?.FirstOrDefault();

      if (message != null && !string.IsNullOrWhiteSpace(reply)) {
        DeviceService.BeginInvokeOnMainThread(() => {
          Messages.Add(new IncomingMessage(message.Id, _teacher, reply));
        });
      }
      else {
        Logger.Info("assistant reply is empty");
      }
    }
    
    /// <summary>
    /// Returns whether internet is available. With handleOwnException true it throws when offline
    /// instead. Notices alternate: offline adds a NoInternet notice unless one is already the
    /// latest system message, and coming back online adds an InternetBack notice only after a
    /// NoInternet one.
    /// </summary>
    private bool CheckNetworkAccess(bool handleOwnException) {
      if (handleOwnException && Connectivity.NetworkAccess != NetworkAccess.Internet) {
        throw new HttpRequestException("no internet");
      }

      if (Connectivity.NetworkAccess == NetworkAccess.Internet) {
        if (Messages.LastOrDefault(x => x is SystemMessage) is NoInternetSystemMessage)
        {
          DeviceService.BeginInvokeOnMainThread(() => {
            Messages.Add(new InternetBackSystemMessage());
          });
        }
        return true;
      }
      
      if (Messages.LastOrDefault(x => x is SystemMessage) is null or InternetBackSystemMessage) {
        DeviceService.BeginInvokeOnMainThread(() => {
          Messages.Add(new NoInternetSystemMessage());
        });
      }
      return false;
    }
    
    /// <summary>
    /// One page of at most limit chat messages after the given message id, or from the start when
    /// it is null.
    /// </summary>
    private Task<TeacherChatPaginatedMessages> GetMessagesAsync(string? after, int limit) {
      return _webRequestManager
        .FetchUncached(this, (client, cancellationToken) => client
          .GetTeacherChatMessagesAsync(after, limit, cancellationToken))
        .FetchAndGetOrRethrowAsync(this);
    }

    protected override Task SafeDestroyAsync() {
      _initializationTask.QuietDispose();
      TypingIndicator.QuietDispose();
      return base.SafeDestroyAsync();
    }

    /// <summary>
    /// Before leaving, asks whether the chat helped. It asks only when there are at least three
    /// text messages and the last message id differs from the one stored at the previous prompt.
    /// For example, four messages whose last id matches the stored one give no question.
    /// </summary>
    protected override async Task DefaultGoBackAsync() {
      var localStorage = MobileStorageFactory.LocalStorage;
      
      var lastHelpfulChatMessageId = localStorage.GetString("lastMessageIdOfLastHelpfulDialog");
      var messages = Messages.Where(obj => obj is TextIdMessage).Cast<TextIdMessage>().ToList();
      var actualMessagesCount = messages.Count;
      // The marker only stands in for an empty list. An empty list never reaches the prompt, since
      // its count is 0.
      var lastMessageId = messages.LastOrDefault()?.Id ?? "<nomessage>";

      bool hadEnoughActualMessage = actualMessagesCount >= MinNumberOfActualMessagesToShowChatClosedPopup + NumberOfStartMessages;
      bool hasNewMessageSinceLastHelpfulDialog = lastMessageId != lastHelpfulChatMessageId;
      if (hadEnoughActualMessage && hasNewMessageSinceLastHelpfulDialog) {
        var chatWasConsideredHelpful = await DisplayAlertAsync(
          ResxHelper.Localize("TeacherAiHelpfulQuestionTitle"),
          ResxHelper.Localize("TeacherAiHelpfulQuestionMessage"),
          ResxHelper.Localize("TeacherAiHelpfulQuestionYes"),
          ResxHelper.Localize("TeacherAiHelpfulQuestionNo")
        );
        // The id is stored before reporting, so a failed report does not bring the same question
        // back. The failure is logged and navigation continues.
        localStorage.SetString("lastMessageIdOfLastHelpfulDialog", lastMessageId);
        try
        {
          await AuthManager
            .ExecuteServiceAsync(async client => await client.ReportTeacherChatClosedAsync(lastMessageId, chatWasConsideredHelpful));
        } catch (Exception e) {
          Logger.Error(e, "Failed to report the chat close result. Suppressing.");
        }
      }
      
      await base.DefaultGoBackAsync();
    }
  }
}
