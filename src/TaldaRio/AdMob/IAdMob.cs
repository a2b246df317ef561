namespace TaldaRio.AdMob
{
	/// <summary>
	/// An interface for controlling ads.
	/// </summary>
	public interface AdControl
	{
		#region Delegates
		/// <summary>
		/// The delegate to be invoked when an ad is opened.
		/// </summary>
		event System.Action OnOpen;

		/// <summary>
		/// The delegate to be invoked when an ad is closed.
		/// </summary>
		event System.Action OnClose;
		#endregion

		#region Methods
		/// <summary>
		/// Triggers the ad to be displayed immediately.
		/// </summary>
		void Show();

		/// <summary>
		/// Destroys the ad.
		/// </summary>
		void Destroy();

		/// <summary>
		/// Determines if the ad is displayed or not.
		/// </summary>
		/// <returns><c>true</c> if the ad is currently displayed otherwise <c>false</c>.</returns>
		bool IsShowing();
		#endregion
	}

	/// <summary>
	/// An interface for streamed ads, e.g. interstitials and rewarded videos.
	/// </summary>
	public interface StreamedAdControl : AdControl
	{
		#region Methods
		/// <summary>
		/// Determines if the ad was streamed from the ad provider's server or not.
		/// </summary>
		/// <returns><c>true</c> if the ad is streamed otherwise <c>false</c>.</returns>
		bool IsLoaded();
		#endregion
	}
}
