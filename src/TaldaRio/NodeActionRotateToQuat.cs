using UnityEngine;

namespace TaldaRio
{
	/// <summary>World when global, else local; spherically when slerp.</summary>
	public class NodeActionRotateToQuat : NodeAction
	{
		private readonly Quaternion to;
		private readonly bool global;
		private readonly bool slerp;
		private Quaternion from;

		public NodeActionRotateToQuat(float time, Quaternion rotation, bool global = false, bool slerp = false, Interpolator interpolator = null)
			: base(time, interpolator)
		{
			to = rotation;
			this.global = global;
			this.slerp = slerp;
		}

		public override void Start(Node target)
		{
			base.Start(target);
			from = global ? Subject.rotation : Subject.localRotation;
		}

		protected override void Apply(float k)
		{
			Quaternion q = slerp ? Quaternion.SlerpUnclamped(from, to, k) : Quaternion.LerpUnclamped(from, to, k);
			if (global)
			{
				Subject.rotation = q;
			}
			else
			{
				Subject.localRotation = q;
			}
		}
	}
}
