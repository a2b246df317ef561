using Billing;

namespace TaldaRio
{
	/// <summary>Payment through the platform's app store: "paid" with a receipt, or "cancelled".</summary>
	public class AppStorePaymentSystem : IPaymentSystem<AppStorePaymentSystem, StoreProduct>
	{
		public const string RESULT_PAID = "paid";
		public const string RESULT_CANCELLED = "cancelled";

		public void BeginPurchase(StoreProduct product, OnPurchaseFinishedDelegate callback)
		{
			AppStore.Purchase(product.ProductId, (paid, receipt) =>
			{
				callback(paid ? RESULT_PAID : RESULT_CANCELLED,
					paid ? new PaymentReceipt(product.ProductId, product.PaymentMethod, receipt) : null);
			});
		}
	}
}
