/*
 * A product request for the payment system: product id plus the chosen payment method.
 */
namespace TaldaRio
{
	public class StoreProduct : IProduct<AppStorePaymentSystem, StoreProduct>
	{
		public string ProductId { get; private set; }
		public string PaymentMethod { get; private set; }

		public StoreProduct(string productId, string paymentMethod)
		{
			ProductId = productId;
			PaymentMethod = paymentMethod;
		}
	}
}
