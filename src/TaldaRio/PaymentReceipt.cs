/*
 * Read-only record of one purchase: product, payment method and the receipt data sent on to the
 * server.
 */
namespace TaldaRio
{
	/// <summary>The server checks the receipt before crediting.</summary>
	public class PaymentReceipt
	{
		public string ProductId { get; private set; }
		public string PaymentMethod { get; private set; }
		public string Data { get; private set; }

		public PaymentReceipt(string productId, string paymentMethod, string data)
		{
			ProductId = productId;
			PaymentMethod = paymentMethod;
			Data = data;
		}
	}
}
