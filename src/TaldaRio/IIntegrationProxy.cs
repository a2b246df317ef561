namespace TaldaRio
{
	/// <summary>
	/// Interface for all integration proxy classes.
	/// </summary>
	public interface IIntegrationProxy
	{
		/// <summary>
		/// The name of the proxy for presentation and report purpose.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The minimum required sdk's version for this integration.
		/// </summary>
		IntegrationVersions SdkVersions { get; }

		/// <summary>
		/// The version of the integration proxy unity package.
		/// </summary>
		SemVer UnityPackageVersion { get; }

		/// <summary>
		/// The version of the current integration Proxy.
		/// </summary>
		SemVer ProxyVersion { get; }
	}
}
