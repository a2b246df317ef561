/*
 * Runs a callback once on its first step and finishes at once, ignoring duration.
 */
using System;

namespace TaldaRio
{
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
