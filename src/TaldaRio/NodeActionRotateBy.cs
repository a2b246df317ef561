/*
 * Rotates the subject about z by a fixed angle relative to its rotation at Start, scaled by k;
 * angles past 360 give extra turns.
 */
using UnityEngine;

namespace TaldaRio
{
	/// <summary>More than a turn allowed.</summary>
	public class NodeActionRotateBy : NodeAction
	{
		private readonly float angle;
		private Quaternion from;

		public NodeActionRotateBy(float time, float angle, Interpolator interpolator = null) : base(time, interpolator)
		{
			this.angle = angle;
		}

		public override void Start(Node target)
		{
			base.Start(target);
			from = Subject.localRotation;
		}

		protected override void Apply(float k)
		{
			Subject.localRotation = from * Quaternion.Euler(0, 0, angle * k);
		}
	}
}
