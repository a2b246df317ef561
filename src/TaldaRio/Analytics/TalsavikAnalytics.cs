namespace TaldaRio.Analytics
{
	/// <summary>The central analytics handler (named by IAnalyticProvider).</summary>
	public class TalsavikAnalytics
	{
	}
}
