/*
 * Three status bar behavior options, Ignore, RespectButtons and Respect, numbered 0 to 2 in that
 * order.
 */
namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
}
