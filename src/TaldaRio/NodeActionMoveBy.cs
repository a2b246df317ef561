/*
 * Moves the local position by a fixed offset from where the subject stood at Start.
 */
using UnityEngine;

namespace TaldaRio
{
	public class NodeActionMoveBy : NodeAction
	{
		private readonly Vector2 delta;
		private Vector3 from;

		public NodeActionMoveBy(float time, Vector2 delta) : base(time)
		{
			this.delta = delta;
		}

		public override void Start(Node target)
		{
			base.Start(target);
			from = Subject.localPosition;
		}

		protected override void Apply(float k)
		{
			// A delta of (100, 0) from (10, 5) at k 0.5 gives (60, 5); z stays.
			Subject.localPosition = new Vector3(from.x + delta.x * k, from.y + delta.y * k, from.z);
		}
	}
}
