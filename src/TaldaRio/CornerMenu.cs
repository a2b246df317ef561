namespace TaldaRio
{
	/// <summary>The corner menu that ICornerMenuButtons belong to.</summary>
	public class CornerMenu : Node
	{
	}
}
