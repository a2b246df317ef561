using System.Collections.Generic;

namespace TaldaRio
{
	public class NodeActionSequence : NodeAction
	{
		private readonly List<NodeAction> actions = new List<NodeAction>();
		private int current;

		public NodeActionSequence(params NodeAction[] actions)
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
			current = 0;
			if (actions.Count > 0)
			{
				actions[0].Start(target);
			}
		}

		public override void Step(float dt)
		{
			// An action that ends lets the next one start in the same frame, so instant actions
			// (invokes, zero delays) do not cost a frame each.
			while (current < actions.Count)
			{
				actions[current].Step(dt);
				if (!actions[current].IsDone)
				{
					return;
				}
				dt = 0;
				if (++current < actions.Count)
				{
					actions[current].Start(Target);
				}
			}
			Finish();
		}
	}
}
