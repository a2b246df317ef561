namespace TaldaRio.AdMob
{
	/// <summary>
	/// Enum for banner positions
	/// </summary>
	public enum BannerPosition
	{
		/// <summary>
		/// TOP is 0 and BOTTOM is 1, so an unset BannerPosition means TOP.
		/// </summary>
		TOP,						//< Position of ad on the top
		BOTTOM						//< Position of ad on the bottom
	}

	/// <summary>
	/// Ad callback for interstitial ads
	/// </summary>
	public delegate void AdLoadEventHandler(bool success, string error);
}
