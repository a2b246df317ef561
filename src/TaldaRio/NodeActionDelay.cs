/*
 * Waits its time and then finishes without changing anything, since it keeps the base Apply.
 */
namespace TaldaRio
{
	public class NodeActionDelay : NodeAction
	{
		public NodeActionDelay(float time) : base(time)
		{
		}
	}
}
