/*
 * CustomTemplate is the only native ad format listed, so it is also the default value.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate,
    }
}
