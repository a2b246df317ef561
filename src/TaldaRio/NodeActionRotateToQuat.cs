/*
 * Moves the subject's local rotation from its value at Start toward a target quaternion,
 * spherically when slerp is set and linearly otherwise; both are unclamped, so k outside 0..1
 * extrapolates past the ends.
 */
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Local; spherically when slerp.</summary>
	public class NodeActionRotateToQuat : NodeAction
	{
		private readonly Quaternion to;
		private readonly bool slerp;
		private Quaternion from;

		public NodeActionRotateToQuat(float time, Quaternion rotation, bool global = false, bool slerp = false, Interpolator interpolator = null)
			: base(time, interpolator)
		{
			to = rotation;
			this.slerp = slerp;
		}

		public override void Start(Node target)
		{
			base.Start(target);
			from = Subject.localRotation;
		}

		protected override void Apply(float k)
		{
			Subject.localRotation = slerp ? Quaternion.SlerpUnclamped(from, to, k) : Quaternion.LerpUnclamped(from, to, k);
		}
	}
}
