namespace TaldaRio
{
	public class NodeActionDelay : NodeAction
	{
		public NodeActionDelay(float time) : base(time)
		{
		}

		public override void Step(float dt)
		{
			Tween(dt);
		}
	}
}
