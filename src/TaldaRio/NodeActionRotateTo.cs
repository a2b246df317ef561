/*
 * Turns the subject's local z angle to a target by the shortest signed step, found at Start and
 * scaled by k.
 */
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Local; by the shorter way.</summary>
	public class NodeActionRotateTo : NodeAction
	{
		private readonly float to;
		private Vector3 from;
		private float delta;

		public NodeActionRotateTo(float time, float angle, bool global) : base(time)
		{
			to = angle;
		}

		public override void Start(Node target)
		{
			base.Start(target);
			from = Subject.localEulerAngles;
			// Wraps the difference into -180..180: target 10 from 350 gives (-340 + 540) % 360 -
			// 180 = 20.
			delta = ((to - from.z) % 360 + 540) % 360 - 180;
		}

		protected override void Apply(float k)
		{
			Subject.localEulerAngles = new Vector3(from.x, from.y, from.z + delta * k);
		}
	}
}
