/*
 * Fades the same components to alpha 0 by passing 0 as the target to NodeActionFadeIn.
 */
namespace TaldaRio
{
	public class NodeActionFadeOut : NodeActionFadeIn
	{
		public NodeActionFadeOut(float time) : base(time, 0)
		{
		}
	}
}
