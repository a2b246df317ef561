/*
 * Runs several node actions at once on one target: Start starts each child, and each Step advances
 * only the unfinished ones, finishing the group when all are done.
 */
using System.Collections.Generic;

namespace TaldaRio
{
	public class NodeActionParallel : NodeAction
	{
		private readonly List<NodeAction> actions = new List<NodeAction>();

		public NodeActionParallel(params NodeAction[] actions)
		{
			this.actions.AddRange(actions);
		}

		public void Add(params NodeAction[] actions)
		{
			this.actions.AddRange(actions);
		}

		public override void Start(Node target)
		{
			base.Start(target);
			foreach (NodeAction action in actions)
			{
				action.Start(target);
			}
		}

		public override void Step(float dt)
		{
			// An empty group finishes on its first Step.
			bool done = true;
			foreach (NodeAction action in actions)
			{
				if (!action.IsDone)
				{
					action.Step(dt);
					done &= action.IsDone;
				}
			}
			if (done)
			{
				Finish();
			}
		}
	}
}
