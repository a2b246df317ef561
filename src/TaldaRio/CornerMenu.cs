/*
 * A Node subtype that adds no members of its own.
 */
namespace TaldaRio
{
	public class CornerMenu : Node
	{
	}
}
