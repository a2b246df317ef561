namespace TaldaRio
{
	/// <summary>
	/// Providing method for purchasing products.
	/// </summary>
	/// <typeparam name="TProduct">The type of the product.</typeparam>
	public interface IPaymentSystem<TPaymentSystem, TProduct> where TPaymentSystem : IPaymentSystem<TPaymentSystem, TProduct> where TProduct : IProduct<TPaymentSystem, TProduct>
	{
		/// <summary>
		/// Begin the purchasing process.
		/// </summary>
		/// <param name="product">Product to purchase.</param>
		/// <param name="callback">Callback delegate.</param>
		void BeginPurchase(TProduct product, OnPurchaseFinishedDelegate callback);
	}

	/// <summary>
	/// Called when the purchasing process is completed.
	/// </summary>
	/// <param name="result">Result of the purchasing.</param>
	/// <param name="receipt">The PaymentReceipt or null.</param>
	public delegate void OnPurchaseFinishedDelegate(string result, PaymentReceipt receipt);

	/// <summary>
	/// Called when a payment has been processed.
	/// </summary>
	/// <param name="result">Result of the payment.</param>
	public delegate void PaymentProcessedHandler(string result);
}
