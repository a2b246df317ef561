// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): type names that src/ signatures mention; no ads.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdSize { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
