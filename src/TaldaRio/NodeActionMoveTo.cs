/*
 * Tweens x and y from the subject's position at Start to a fixed point, in world or local space,
 * with optional easing.
 */
using UnityEngine;

namespace TaldaRio
{
	/// <summary>World when global, else local; z is kept.</summary>
	public class NodeActionMoveTo : NodeAction
	{
		private readonly Vector2 to;
		private readonly bool global;
		private Vector3 from;

		public NodeActionMoveTo(float time, Vector2 position, bool global = false, Interpolator interpolator = null)
			: base(time, interpolator)
		{
			to = position;
			this.global = global;
		}

		public override void Start(Node target)
		{
			base.Start(target);
			from = global ? Subject.position : Subject.localPosition;
		}

		protected override void Apply(float k)
		{
			// Going from (0, 0) to (200, 100) at k 0.25 gives (50, 25); z keeps its starting
			// value.
			Vector3 p = new Vector3(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, from.z);
			if (global)
			{
				Subject.position = p;
			}
			else
			{
				Subject.localPosition = p;
			}
		}
	}
}
