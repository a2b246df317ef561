namespace TaldaRio
{
	/// <summary>A product sold through an IPaymentSystem.</summary>
	public interface IProduct<TPaymentSystem, TProduct>
	{
	}
}
