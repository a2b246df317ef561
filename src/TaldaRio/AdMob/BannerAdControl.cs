namespace TaldaRio.AdMob
{
	/// <summary>
	/// An interface for banners, e.g. top and bottom banners.
	/// </summary>
	public interface BannerAdControl : AdControl
	{
		/// <summary>
		/// Hides the banner.
		/// </summary>
		void Hide();
	}
}
