namespace TaldaRio
{
	/// <summary>Starts its actions at once on the same node (a parallel group).</summary>
	public class NodeActionSpawn : NodeActionParallel
	{
		public NodeActionSpawn(params NodeAction[] actions) : base(actions)
		{
		}
	}
}
