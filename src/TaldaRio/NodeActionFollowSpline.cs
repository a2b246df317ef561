/*
 * Moves the subject along a BSpline by mapping action progress onto a range of spline times,
 * optionally turning it to face along the curve.
 */
using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Moves along a spline between two spline times, facing along it when orient is set.</summary>
	public class NodeActionFollowSpline : NodeAction
	{
		private readonly BSpline spline;
		private readonly bool orient;
		private readonly float fromTime;
		private readonly float toTime;

		public float CurrentTime { get; private set; }

		public NodeActionFollowSpline(float time, BSpline spline, bool orient, float fromTime, float toTime) : base(time)
		{
			this.spline = spline;
			this.orient = orient;
			this.fromTime = fromTime;
			this.toTime = toTime;
		}

		protected override void Apply(float k)
		{
			// Going from 0.2 to 0.8 at k 0.5 gives spline time 0.5.
			CurrentTime = fromTime + (toTime - fromTime) * k;
			Vector3 p = spline.GetPoint(CurrentTime);
			// Spline points are used as local positions, so they are in the parent's space.
			Subject.localPosition = p;
			if (orient)
			{
				Subject.LookAt2D(p + spline.GetDirection(CurrentTime));
			}
		}
	}
}
