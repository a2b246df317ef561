// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): type names that src/ signatures mention; no ads.
namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdSize { }
    public class AdFailedToLoadEventArgs { }
    public class CustomNativeEventArgs { }
}
