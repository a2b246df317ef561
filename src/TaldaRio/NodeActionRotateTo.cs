using UnityEngine;

namespace TaldaRio
{
	/// <summary>World when global, else local; by the shorter way.</summary>
	public class NodeActionRotateTo : NodeAction
	{
		private readonly float to;
		private readonly bool global;
		private Vector3 from;
		private float delta;

		public NodeActionRotateTo(float time, float angle, bool global = false, Interpolator interpolator = null)
			: base(time, interpolator)
		{
			to = angle;
			this.global = global;
		}

		public override void Start(Node target)
		{
			base.Start(target);
			from = global ? Subject.eulerAngles : Subject.localEulerAngles;
			delta = ((to - from.z) % 360 + 540) % 360 - 180;
		}

		protected override void Apply(float k)
		{
			Vector3 e = new Vector3(from.x, from.y, from.z + delta * k);
			if (global)
			{
				Subject.eulerAngles = e;
			}
			else
			{
				Subject.localEulerAngles = e;
			}
		}
	}
}
