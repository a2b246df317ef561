namespace TaldaRio.Async
{
	/// <summary>Button that acts while held: callers read Selected to repeat.</summary>
	public class PressedButton : Button
	{
	}
}
