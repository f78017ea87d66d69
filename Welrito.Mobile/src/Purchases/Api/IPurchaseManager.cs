/*
 * In-app purchase contract: buy a product with a callback given the product, list product infos,
 * and pass uncommitted purchases to a handler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrito.Mobile.Purchases.Api
{
	public interface IPurchaseManager
	{
		Task<PurchaseResult> PurchaseProductAsync(
			PurchasableProduct product, Func<PurchasableProduct, Task> purchaseSuccessAction);

		Task<IEnumerable<ProductInfo>> GetProductInfosAsync();

		Task HandleUncommittedProductAsync(Func<PurchasableProduct, Task> uncommittedProductHandler);
	}
}
