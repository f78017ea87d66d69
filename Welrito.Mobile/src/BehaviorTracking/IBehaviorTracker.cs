/*
 * Analytics contract: set up once with Initialize, then log named events. Events can carry
 * properties, groups, an explicit timestamp and an out-of-session flag. The contract also sets
 * user-level context (user id, current instrument, referrer) and logs revenue.
 */
using System;
using System.Collections.Generic;

namespace Welrito.Mobile.BehaviorTracking
{
	public interface IBehaviorTracker
	{
		void Initialize();
		void LogEvent(string eventType);
		void LogEvent(string eventType, IDictionary<string, object> eventProperties);
		void LogEvent(string eventType, IDictionary<string, object> eventProperties, bool outOfSession);

		void LogEvent(string eventType, IDictionary<string, object> eventProperties,
			IDictionary<string, object> groups);

		void LogEvent(string eventType, IDictionary<string, object> eventProperties,
			IDictionary<string, object> groups, bool outOfSession);

		void LogEvent(string eventType, IDictionary<string, object> eventProperties,
			IDictionary<string, object> groups, long timestamp, bool outOfSession);

		void SetUserId(string userId);
		void SetInstrument(Guid? currentInstrumentId, string currentInstrumentInternalName);
		void SetReferrer(string referrer);
		void LogRevenue(RevenueLogInfo revenueLogInfo);
	}
}
