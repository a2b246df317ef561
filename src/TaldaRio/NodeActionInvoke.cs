using System;

namespace TaldaRio
{
	/// <summary>Calls a method once and finishes.</summary>
	public class NodeActionInvoke : NodeAction
	{
		private readonly Action action;

		public NodeActionInvoke(Action action)
		{
			this.action = action;
		}

		public override void Step(float dt)
		{
			action();
			Finish();
		}
	}
}
