/*
 * Scales the subject's local x and y from their values at Start toward one target value, each
 * interpolated linearly by k, while z stays as it was.
 */
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Scales x and y uniformly; z is kept.</summary>
	public class NodeActionScaleTo : NodeAction
	{
		private readonly float to;
		private Vector3 from;

		public NodeActionScaleTo(float time, float scale, Interpolator interpolator = null) : base(time, interpolator)
		{
			to = scale;
		}

		public override void Start(Node target)
		{
			base.Start(target);
			from = Subject.localScale;
		}

		protected override void Apply(float k)
		{
			Subject.localScale = new Vector3(from.x + (to - from.x) * k, from.y + (to - from.y) * k, from.z);
		}
	}
}
