/*
 * Keeps an ordered list of subscription referrers in local mobile storage under one key.
 * AddReferrer appends an entry, GetReferrersList reads the whole list back, and ClearReferrers
 * removes the key; the purchase flow reads the list and then clears it.
 */
using System.Collections.Generic;
using Welrito.Mobile.MobileStorage;

namespace Welrito.Mobile.Purchases.SubscriptionStartedReferrers
{
    public class SubscriptionStartedReferrerManager : ISubscriptionStartedReferrerManager
    {
        /// <summary>
        /// The key is the text SubscriptionStartedReferrers, so renaming that namespace would
        /// change which stored list is read.
        /// </summary>
        private const string StorageKey = nameof(SubscriptionStartedReferrers);
        
        private readonly IMobileStorageFactory _mobileStorageFactory;

        public SubscriptionStartedReferrerManager(IMobileStorageFactory mobileStorageFactory)
        {
            _mobileStorageFactory = mobileStorageFactory;
        }

        public void AddReferrer(SubscriptionStartedReferrer referrer) => _mobileStorageFactory.LocalStorage.AddToList(StorageKey, referrer);

        public IList<SubscriptionStartedReferrer> GetReferrersList() => _mobileStorageFactory.LocalStorage.GetList<SubscriptionStartedReferrer>(StorageKey);

        public void ClearReferrers() => _mobileStorageFactory.LocalStorage.Remove(StorageKey);
    }
}
