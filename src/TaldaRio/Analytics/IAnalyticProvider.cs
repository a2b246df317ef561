using TaldaRio.Extensions;
using Sfs2X.Entities.Data;

namespace TaldaRio.Analytics
{
	/// <summary>
	/// Interface for all analysis script instances
	/// </summary>
	public interface IAnalyticProvider
	{
		/// <summary>
		/// Initialize the analysis instance with the central analysis handler.
		/// </summary>
		/// 
		/// <param name="handler">Central analysis handler instance.</param>
		/// 
		/// <returns>The initialized curren analysis provider instance.</returns>
		IAnalyticProvider Init(TalsavikAnalytics handler);
	}
}
