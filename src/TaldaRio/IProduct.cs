/*
 * Declares an empty generic interface over a payment system type and a product type.
 */
namespace TaldaRio
{
	public interface IProduct<TPaymentSystem, TProduct>
	{
	}
}
