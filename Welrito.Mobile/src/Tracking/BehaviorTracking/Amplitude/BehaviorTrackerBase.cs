/*
 * Defines the shared base for behavior trackers: it validates tracking input and passes it to
 * abstract platform hooks that derived classes implement. Initialization calls SetupAmplitude
 * first and then records the app name as a user property. Every user-property write goes through
 * SetUserProperties, which checks initialization and applies key renames before calling the
 * platform hook. Each LogEvent overload checks the event type (and the sender, where one is given)
 * inside the graceful executor's delegate before calling the matching LogEventInternal overload.
 * User login and logout are also sent to AppCenter and the Appsflyer tracker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NLog;
using Welrito.Common.GracefulExecution;
using Welrito.Common.Loggers;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.FunnelTracking.Appsflyer;
using Welrito.Mobile.Tracking.FunnelTracking.Firebase;
using Microsoft.AppCenter;

namespace Welrito.Mobile.Tracking.BehaviorTracking.Amplitude
{
  public abstract class BehaviorTrackerBase : InitializeRequiredServices, IBehaviorTracker
  {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Property key under which the sender overloads of LogEvent store the sender name.
    /// </summary>
    public const string SenderNameKey = "sender";

    private readonly IGracefulExecutor _gracefulExecutor;
    private readonly IAppsflyerTracker _appsflyerTracker;
    protected readonly IFirebaseTracker FirebaseTracker;
    protected readonly IAppSettingsProvider AppSettingsProvider;

    /// <summary>
    /// SetupAmplitude runs before the first property write, so the platform is configured before
    /// SetPlatformUserProperties receives the app name.
    /// </summary>
    protected override void InternalInitialize()
    {
      SetupAmplitude();

      SetUserProperties(new Dictionary<string, object>
      {
        {"appname", AppSettingsProvider.GetAppSettings()?.AppStoreInstanceAppName}
      });
    }

    protected BehaviorTrackerBase(IFirebaseTracker firebaseTracker, IAppSettingsProvider appSettingsProvider, IAppsflyerTracker appsflyerTracker, IGracefulExecutor gracefulExecutor)
    {
      FirebaseTracker = firebaseTracker;
      AppSettingsProvider = appSettingsProvider;
      _appsflyerTracker = appsflyerTracker;
      _gracefulExecutor = gracefulExecutor;
    }
    
    protected abstract void SetupAmplitude();

    public void SetInstrument(string currentInstrumentGroupInternalName, Guid? currentInstrumentId, string currentInstrumentInternalName)
    {
      SetUserProperties(new Dictionary<string, object>
      {
        {"instrumentgroup", currentInstrumentGroupInternalName},
        {"instrumentId", currentInstrumentId},
        {"instrument", currentInstrumentInternalName},
      });
    }

    public void SetReferrer(string referrer)
    {
      SetUserProperties(new Dictionary<string, object>
      {
        {"referrer", referrer}
      });
    }

    protected abstract void SetPlatformUserProperties(IDictionary<string, object> userProperties);
    /// <summary>
    /// Every user-property path funnels here, so EnsureInitialized and the key renaming apply to
    /// all of them.
    /// </summary>
    public void SetUserProperties(IDictionary<string, object> userProperties)
    {
      EnsureInitialized();
      SetPlatformUserProperties(ApplyWorkarounds(userProperties));
    }

    /// <summary>
    /// Returns null for null input, the same instance when the new key is already present, and
    /// otherwise a new dictionary with renamed keys.
    /// </summary>
    private static IDictionary<string, object> ApplyWorkarounds(IDictionary<string, object> userProperties)
    {
      if (userProperties == null)
      {
        return null;
      }

      // If both the old and new keys were present, renaming would give two equal keys and
      // ToDictionary would throw, so the input is passed through unchanged.
      if(userProperties.ContainsKey("FirstLessonRedirectSplitTest"))
      {
        return userProperties;
      }

      // Example: {"LearnRedirectSplitTest": "A", "level": 2} becomes
      // {"FirstLessonRedirectSplitTest": "A", "level": 2}, and other keys are copied as they are.
      return userProperties
        .ToDictionary(entry =>
          {
            switch (entry.Key)
            {
              case "LearnRedirectSplitTest":
                return "FirstLessonRedirectSplitTest";
              default:
                return entry.Key;
            }
          },
          e => e.Value);
    }

    public void SetUserProperty(string key, object value)
    {
      SetUserProperties(new Dictionary<string, object>
      {
        {key, value}
      });
    }

    /// <summary>
    /// user must not be null, because user.Id is read first. This method is not wrapped in the
    /// graceful executor, so failures from these calls reach the caller.
    /// </summary>
    public async Task SetUserAsync(User user)
    {
      var idAsString = user.Id.ToString();
      bool isAnonymous = user.IsAnonymous;

      AppCenter.SetUserId(idAsString);
      _appsflyerTracker.Login(user.Id);
      // The "anonymous" property is written only after the platform user has been set.
      await SetPlatformUserAsync(user).ConfigureAwait(false);

      SetUserProperties(new Dictionary<string, object>
      {
        {"anonymous", isAnonymous}
      });
    }
    protected abstract Task SetPlatformUserAsync(User user);

    /// <summary>
    /// Rejects a null or empty sender, but a whitespace-only sender passes.
    /// </summary>
    private void CheckSenderName(string senderName)
    {
      EnsureInitialized();

      if (senderName == null)
      {
        throw new InvalidTrackingParameterException("sender name is null");
      }

      if (senderName.Length == 0)
      {
        throw new InvalidTrackingParameterException("sender name is empty");
      }

    }

    public void Logout()
    {
      _appsflyerTracker.Logout();
      PlatformLogout();
    }

    protected abstract void PlatformLogout();

    /// <summary>
    /// Rules: the event type must not be null or whitespace, must be at most 40 characters, and may
    /// contain only ASCII letters, digits and underscores. For example, "lesson_started" passes and
    /// "lesson-started" fails.
    /// </summary>
    private void CheckEventType(string eventType)
    {
      EnsureInitialized();

      string message = null;
      var args = new List<object>();

      try
      {
        if (string.IsNullOrWhiteSpace(eventType))
        {
          message = "event type is null or empty";
        }
        else if (eventType.Length > 40)
        {
          message = "event type too long ({0} > 40): \"{1}\"";
          args.Add(eventType.Length);
          args.Add(eventType);
        }
        else
        {
          if (!Regex.IsMatch(eventType, @"^[a-zA-Z0-9_]*$"))
          {
            message = "event type \"{0}\" consists of illegal char(s)";
            args.Add(eventType);
          }
        }
      }
      catch (Exception exc)
      {
        Logger.Error(exc, "failed to check event type {0} for validity, assuming validity", eventType);
      }

      // The throw sits outside the try, so the catch above never swallows a validation failure.
      if (message != null)
      {
        throw new InvalidTrackingParameterException(string.Format(message, args.ToArray()));
      }
    }

    protected abstract void LogEventInternal(string eventType);
    public void LogEvent(string eventType, string senderName)
    {
      // Checks and the platform call run inside the executor's delegate, so an
      // InvalidTrackingParameterException stops the call before LogEventInternal is reached.
      _gracefulExecutor.Execute(() =>
      {        
        CheckEventType(eventType);
        CheckSenderName(senderName);
        LogEventInternal(eventType, new Dictionary<string, object>
        {
          {SenderNameKey, senderName}
        });
      });
    }

    /// <summary>
    /// Overloads without a sender skip CheckSenderName and pass the event properties on unchanged.
    /// </summary>
    public void LogEvent(string eventType)
    {
      _gracefulExecutor.Execute(() =>
      {
        CheckEventType(eventType);
        LogEventInternal(eventType);
      });
    }

    public void LogEvent(string eventType, IDictionary<string, object> eventProperties)
    {
      _gracefulExecutor.Execute(() =>
      {
        CheckEventType(eventType);
        LogEventInternal(eventType, eventProperties);
      });
    }

    public void LogEvent(string eventType, string senderName, IDictionary<string, object> eventProperties)
    {
      _gracefulExecutor.Execute(() =>
      {
        CheckEventType(eventType);
        CheckSenderName(senderName);
        // Copies the caller's properties so that the caller's dictionary is not modified. A null
        // eventProperties makes this constructor throw ArgumentNullException.
        var dict = new Dictionary<string, object>(eventProperties);
        // The indexer overwrites any "sender" entry the caller supplied, so the validated sender
        // name always wins.
        dict[SenderNameKey] = senderName;
        LogEventInternal(eventType, dict);
      });
    }

    protected abstract void LogEventInternal(string eventType, IDictionary<string, object> eventProperties);

    protected abstract void LogEventInternal(string eventType, IDictionary<string, object> eventProperties, bool outOfSession);
    public void LogEvent(string eventType, IDictionary<string, object> eventProperties, bool outOfSession)
    {
      _gracefulExecutor.Execute(() =>
      {
        CheckEventType(eventType);
        LogEventInternal(eventType, eventProperties, outOfSession);
      });
    }

    protected abstract void LogEventInternal(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups);
    public void LogEvent(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups)
    {
      _gracefulExecutor.Execute(() =>
      {
        CheckEventType(eventType);
        LogEventInternal(eventType, eventProperties, groups);
      });
    }

    protected abstract void LogEventInternal(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups, bool outOfSession);
    public void LogEvent(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups, bool outOfSession)
    {
      _gracefulExecutor.Execute(() =>
      {
        CheckEventType(eventType);
        LogEventInternal(eventType, eventProperties, groups, outOfSession);
      });
    }

    protected abstract void LogEventInternal(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups, long timestamp, bool outOfSession);
    public void LogEvent(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups, long timestamp, bool outOfSession)
    {
      _gracefulExecutor.Execute(() =>
      {
        CheckEventType(eventType);
        LogEventInternal(eventType, eventProperties, groups, timestamp, outOfSession);
      });
    }

    protected abstract void LogRevenueInternal(RevenueLogInfo revenueLogInfo);
    /// <summary>
    /// Revenue is not validated here and goes straight to the platform hook inside the executor.
    /// </summary>
    public void LogRevenue(RevenueLogInfo revenueLogInfo)
    {
      _gracefulExecutor.Execute(() =>
      {
        LogRevenueInternal(revenueLogInfo);
      });
    }
  }
}
