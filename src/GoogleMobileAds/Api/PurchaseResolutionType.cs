/*
 * Outcomes for a custom purchase. Failure is listed first, so the default value zero means
 * Failure.
 */
namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
