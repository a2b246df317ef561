/*
 * Declares an empty analytics class with no members.
 */
namespace TaldaRio.Analytics
{
	public class TalsavikAnalytics
	{
	}
}
