/*
 * Decides whether two subscription restore records are equal by value over seven fields, and
 * builds the hash from those same fields so that equal records hash alike.
 */
namespace Welrito.Mobile.RestClient
{
	using SubscriptionRestoreInfo = Proxy.Models.SubscriptionRestoreInfo;
	using System.Collections.Generic;
	
	public class SubscriptionRestoreInfoComparer : IEqualityComparer<SubscriptionRestoreInfo>
	{
		public bool Equals(SubscriptionRestoreInfo x, SubscriptionRestoreInfo y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (ReferenceEquals(x, null)) return false;
			if (ReferenceEquals(y, null)) return false;
			// Records of different runtime types are unequal even when every compared field
			// matches, such as a subclass instance against a base one.
			if (x.GetType() != y.GetType()) return false;
			return x.Id == y.Id 
				&& x.TransactionDateUtc.Equals(y.TransactionDateUtc) 
				&& x.ProductId == y.ProductId 
				&& x.AutoRenewing == y.AutoRenewing 
				&& x.PurchaseToken == y.PurchaseToken 
				&& x.PurchaseState == y.PurchaseState 
				&& x.PurchaseSource == y.PurchaseSource;
		}

		public int GetHashCode(SubscriptionRestoreInfo obj)
		{
			return System.HashCode.Combine(obj.Id, obj.TransactionDateUtc, obj.ProductId, obj.AutoRenewing, obj.PurchaseToken, obj.PurchaseState, obj.PurchaseSource);
		}
	}
}
