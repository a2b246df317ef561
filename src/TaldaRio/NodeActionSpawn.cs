/*
 * The parallel group of node actions under another name.
 */
namespace TaldaRio
{
	public class NodeActionSpawn : NodeActionParallel
	{
		public NodeActionSpawn(params NodeAction[] actions) : base(actions)
		{
		}
	}
}
