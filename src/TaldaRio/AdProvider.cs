namespace TaldaRio
{
	/// <summary>
	/// Delegate called when an ad provider is ready.
	/// </summary>
	public delegate void OnAdProviderReadyDelegate();

	/// <summary>
	/// An interface for external ad providers.
	/// </summary>
	public interface IAdProvider
	{
		/// <summary>
		/// Platform name for presentation.
		/// </summary>
		string ProviderName { get; }

		/// <summary>
		/// Delegate method called when the ad provider instance init is finished.
		/// </summary>
		event OnAdProviderReadyDelegate OnProviderReady;

		/// <summary>
		/// Start or initialize the provider instance.
		/// </summary>
		void Start();

		/// <summary>
		/// Callback invoked after login.
		/// </summary>
		/// <param name="firstLogin">Whether this is the first login.</param>
		void OnLoginCompleted(bool firstLogin);

		/// <summary>
		/// Method for showing the provider ad.
		/// </summary>
		/// <param name="zone">Zone required by some providers (Fyber).</param>
		/// <param name="reward">Is this ad giving the user a reward?.</param>
		/// <param name="shouldShowAd">A delegate to determine that the ad should whether be showed or not</param>
		/// <param name="callback">Callback with parameter to determine that the ad was showing successfull or not.</param>
		void ShowAd(string zone, bool reward, System.Func<bool> shouldShowAd, System.Action<bool> callback);

		/// <summary>
		/// Determines whether an ad is shown at the moment.
		/// </summary>
		/// <returns><c>true</c> if an ad is shown; otherwise, <c>false</c>.</returns>
		bool IsShowingAd();

		/// <summary>
		/// Notifies the provider that the ad has finished.
		/// </summary>
		/// 
		/// <param name="success">Whether the ad finished successfully.</param>
		void NotifyAdFinished(bool success);
	}

	/// <summary>
	/// Interface for controlled ad providers which generally have a banner ad system.
	/// </summary>
	public interface IHideableAdProvider : IAdProvider
	{
		/// <summary>
		/// Method for hiding all loaded ads manually.
		/// </summary>
		void HideAd();
	}
}
