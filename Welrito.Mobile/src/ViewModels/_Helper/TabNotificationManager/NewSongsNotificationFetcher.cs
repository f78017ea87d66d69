/*
 * Decides whether to flag new songs, which is the case once a Friday has come since the last-seen
 * date kept in local storage. Hiding the notifications stores today as last seen and publishes
 * false on BrowseSongsNotificationChangedEvent.
 */
using System;
using Welrito.Common.NowProvider;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.PubSubEventManagement;

namespace Welrito.Mobile.ViewModels._Helper.TabNotificationManager
{
    public class NewSongsNotificationFetcher : INewSongsNotificationFetcher
    {
        private const string LastSeenKey = "LastSeenKey";

        private readonly IMobileStorage _localStorage;
        private readonly INowProvider _nowProvider;
        private readonly IPubSubEventManager _pubSubEventManager;

        public NewSongsNotificationFetcher(IMobileStorageFactory mobileStorageFactory, INowProvider nowProvider, IPubSubEventManager pubSubEventManager)
        {
            _nowProvider = nowProvider;
            _pubSubEventManager = pubSubEventManager;
            _localStorage = mobileStorageFactory.LocalStorage;
        }

        public bool IsNewSongsExist()
        {
            DateTime now = _nowProvider.Now().Date;
            var lastSeen = _localStorage.GetDateTime(LastSeenKey);
            if (lastSeen == null)
            {
                // The first call returns false but seeds last seen seven days back. Any seven-day
                // span holds a Friday, so later calls return true until the notifications are
                // hidden.
                _localStorage.SetDateTime(LastSeenKey, now.AddDays(-7));
                return false;
            }
            else
            {
                return HasPassedOneFriday(lastSeen.Value, now);
            }
        }

        public void HideNotifications()
        {
            _localStorage.SetDateTime(LastSeenKey, _nowProvider.Now().Date);
            _pubSubEventManager.PublishEvent<BrowseSongsNotificationChangedEvent, bool>(false);
        }

        private DateTime GetCurrentFriday(DateTime currentDate)
        {
            // DayOfWeek.Friday is 5. If today is another day, we calculate to the next Friday.
            int daysUntilFriday = (5 - (int)currentDate.DayOfWeek + 7) % 7;
           
            // Example: on Wednesday the offset is (5 - 3 + 7) % 7 = 2, giving Friday. On a Friday
            // it is 0, so the same day is returned.
            return currentDate.AddDays(daysUntilFriday);
        }

        private bool HasPassedOneFriday(DateTime lastSeen, DateTime currentDate)
        {
            // Starting the day after last seen keeps a Friday that is itself the last-seen day
            // from counting. Last seen Friday the 5th means the next qualifying Friday is the
            // 12th.
            var nextFriday = lastSeen.AddDays(1);
            var friday = GetCurrentFriday(nextFriday);
            return currentDate.Date >= friday.Date;
        }
    }
}
