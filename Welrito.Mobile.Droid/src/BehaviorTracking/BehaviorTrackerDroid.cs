/*
 * Implements the Android side of behavior tracking by overriding the base tracker's protected
 * hooks and forwarding each one to the shared `Amplitude.Instance` binding. Event, revenue and
 * group dictionaries pass through `ConvertToJsonObject` to become `JSONObject`s. User properties
 * are instead collected into an `Identify` builder with typed setters. The class keeps no state of
 * its own. Every hook acts on the singleton that `SetupAmplitude` initializes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Org.Json;
using Welrito.Common.GracefulExecution;
using Welrito.Mobile.AmplitudeBindings.Droid;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tracking.FunnelTracking.Appsflyer;
using Welrito.Mobile.Tracking.FunnelTracking.Firebase;

namespace Welrito.Mobile.Droid.BehaviorTracking
{
	/// <summary>
	/// Forwards tracking calls to the Amplitude Android binding, turning dictionaries into JSON
	/// objects.
	/// </summary>
	public class BehaviorTrackerDroid : BehaviorTrackerBase
	{
		/// <summary>
		/// Only hands the injected services to the base class; this subclass adds no fields.
		/// </summary>
		public BehaviorTrackerDroid(IFirebaseTracker firebaseTracker, IAppSettingsProvider appSettingsProvider, IAppsflyerTracker appsflyerTracker, IGracefulExecutor gracefulExecutor)
			: base(firebaseTracker, appSettingsProvider, appsflyerTracker, gracefulExecutor)
		{
		}

		protected override void SetupAmplitude()
		{
			// The token comes from the static `App.Settings`, not from the injected
			// `appSettingsProvider`.
			var token = App.Settings.AmplitudeToken;
			// Foreground tracking and session events depend on the application instance, so
			// initialization needs the activity.
			Amplitude.Instance.Initialize(
					MainActivity.Activity, token)
				.EnableForegroundTracking(MainActivity.Activity.Application)
				.TrackSessionEvents(true);
		}

		protected override void LogEventInternal(string eventType)
		{
			Amplitude.Instance.LogEvent(eventType);
		}

		protected override void LogEventInternal(string eventType, IDictionary<string, object> eventProperties)
		{
			Amplitude.Instance.LogEvent(eventType, ConvertToJsonObject(eventProperties));
		}

		protected override void LogEventInternal(string eventType, IDictionary<string, object> eventProperties, bool outOfSession)
		{
			Amplitude.Instance.LogEvent(eventType, ConvertToJsonObject(eventProperties), outOfSession);
		}

		protected override void LogEventInternal(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups)
		{
			// Event properties and groups are converted separately, giving the binding two
			// independent `JSONObject`s.
			Amplitude.Instance.LogEvent(eventType, ConvertToJsonObject(eventProperties), ConvertToJsonObject(groups));
		}

		protected override void LogEventInternal(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups, bool outOfSession)
		{
			Amplitude.Instance.LogEvent(eventType, ConvertToJsonObject(eventProperties), ConvertToJsonObject(groups), outOfSession);
		}

		protected override void LogEventInternal(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups, long timestamp, bool outOfSession)
		{
			// The timestamp and `outOfSession` flag are passed through unchanged. This overload
			// differs from the previous one only by the explicit timestamp.
			Amplitude.Instance.LogEvent(eventType, ConvertToJsonObject(eventProperties), ConvertToJsonObject(groups), timestamp, outOfSession);
		}

		protected override Task SetPlatformUserAsync(User user)
		{
			// The Amplitude user identity is the string form of `user.Id`. The binding call is
			// synchronous, so the method returns an already completed task.
			Amplitude.Instance.SetUserId(user.Id.ToString());
			return Task.CompletedTask;
	  }

		protected override void PlatformLogout()
		{
			// Setting the user id to null detaches events logged after logout from the previous
			// user.
			Amplitude.Instance.SetUserId(null);
		}

    protected override void LogRevenueInternal(RevenueLogInfo revenueLogInfo)
    {
      // The `Revenue` object is filled field by field and sent in a single `LogRevenueV2` call at
      // the end.
      var androidRevenueLogInfo = new Revenue();
      
			androidRevenueLogInfo.SetPrice(revenueLogInfo.Price);

      // Optional fields are set only when present, so null is never passed to the binding.
      if (revenueLogInfo.ProductId != null)
      {
        androidRevenueLogInfo.SetProductId(revenueLogInfo.ProductId);
      }

      // Price and quantity are always set, unlike the optional fields around them, so every
      // revenue event carries both.
      androidRevenueLogInfo.SetQuantity(revenueLogInfo.Quantity);

      if (revenueLogInfo.RevenueType != null)
      {
        androidRevenueLogInfo.SetRevenueType(revenueLogInfo.RevenueType);
      }

      // Properties are attached only when there is at least one entry; a null dictionary would
      // throw here.
      if (revenueLogInfo.EventProperties.Count != 0)
      {
        androidRevenueLogInfo.SetEventProperties(ConvertToJsonObject(revenueLogInfo.EventProperties));
      }
      
      Amplitude.Instance.LogRevenueV2(androidRevenueLogInfo);
		}

    protected override void SetPlatformUserProperties(IDictionary<string, object> userProperties)
    {
      // One `Identify` builder gathers every property. All of them then reach Amplitude in the
      // single `Identify` call below, not one call per key.
      var identifyObject = new Identify();

      foreach (var userProperty in userProperties)
      {
        var key = userProperty.Key;

        // Null values are skipped, so a null does not unset an existing user property.
        if (userProperty.Value == null)
        {
          continue;
        }

        var value = userProperty.Value;

        // Each case picks the matching typed Set overload; other types are sent as their string
        // form.
        switch (value)
        {
          case bool val:
            identifyObject.Set(key, val);
            break;
          case bool[] val:
            identifyObject.Set(key, val);
            break;
          case double val:
            identifyObject.Set(key, val);
            break;
          case double[] val:
            identifyObject.Set(key, val);
            break;
          // Boxed values match only their exact runtime type, so there is no widening between
          // cases. A boxed int lands here, never in the long or double case. A boxed short such as
          // 5 matches no case and reaches `default`, where it is sent as the string "5".
          case int val:
            identifyObject.Set(key, val);
            break;
          case int[] val:
            identifyObject.Set(key, val);
            break;
          case float val:
            identifyObject.Set(key, val);
            break;
          case float[] val:
            identifyObject.Set(key, val);
            break;
          case long val:
            identifyObject.Set(key, val);
            break;
          case long[] val:
            identifyObject.Set(key, val);
            break;
          case string val:
            identifyObject.Set(key, val);
            break;
          case string[] val:
            identifyObject.Set(key, val);
            break;
          default:
            // Values of any type not listed above, including collections other than the listed
            // arrays, are sent as whatever their `ToString()` returns.
            identifyObject.Set(key, userProperty.Value?.ToString());
            break;
        }
      }

      Amplitude.Instance.Identify(identifyObject);
    }

    /// <summary>
    /// Shared by all event overloads with dictionaries and by revenue logging, so every dictionary
    /// sent to the binding goes through this one conversion.
    /// </summary>
    private static JSONObject ConvertToJsonObject(IDictionary<string, object> dict)
    {
      // The cast relies on the dictionary also implementing the non-generic IDictionary, otherwise
      // it throws.
      return new JSONObject((System.Collections.IDictionary) dict);
    }
  }
}
