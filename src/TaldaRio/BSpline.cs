/*
 * Evaluates a uniform cubic B-spline whose control points are the children's local positions, read
 * once in Awake in child order. Segment turns time 0..1 into a segment index and a fraction, which
 * GetPoint and GetDirection share. Curves are numbered from 1, so curve c spans (c-1)/CurveCount
 * to c/CurveCount.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Uniform cubic B-spline through its children's local positions; time runs 0..1, curve c ends at c / CurveCount.</summary>
	public class BSpline : MonoBehaviour
	{
		private readonly List<Vector3> points = new List<Vector3>();

		void Awake()
		{
			points.Clear();
			foreach (Transform child in transform)
			{
				points.Add(child.localPosition);
			}
		}

		public int CurveCount
		{
			get { return Mathf.Max(1, points.Count - 3); }
		}

		public Pair<float, float> GetCurveTime(int curve)
		{
			return new Pair<float, float>(Mathf.Clamp01((curve - 1) / (float)CurveCount), Mathf.Clamp01(curve / (float)CurveCount));
		}

		/// <summary>The curve a time starts (first) or ends.</summary>
		public int FitCurve(float time, bool first)
		{
			float u = time * CurveCount;
			// The 0.0001 nudge settles boundary times: with 4 curves, time 0.25 starts curve 2 but
			// ends curve 1.
			return Mathf.Clamp(first ? Mathf.FloorToInt(u + 0.0001f) + 1 : Mathf.CeilToInt(u - 0.0001f), 0, CurveCount);
		}

		public Vector3 GetPoint(float time)
		{
			float f;
			int i = Segment(time, out f);
			float g = 1 - f;
			// At f = 0 the weights are 1, 4, 1 and 0 over 6, giving (p0 + 4p1 + p2) / 6.
			return (points[i] * (g * g * g) + points[i + 1] * (3 * f * f * f - 6 * f * f + 4)
				+ points[i + 2] * (-3 * f * f * f + 3 * f * f + 3 * f + 1) + points[i + 3] * (f * f * f)) / 6f;
		}

		public Vector3 GetDirection(float time)
		{
			float f;
			int i = Segment(time, out f);
			float g = 1 - f;
			// This is the derivative of the point weights without the division by 6, which
			// normalizing cancels.
			Vector3 d = points[i] * (-3 * g * g) + points[i + 1] * (9 * f * f - 12 * f)
				+ points[i + 2] * (-9 * f * f + 6 * f + 3) + points[i + 3] * (3 * f * f);
			return d.normalized;
		}

		int Segment(float time, out float f)
		{
			float u = Mathf.Clamp01(time) * CurveCount;
			// Time 1 gives u = CurveCount; the Min keeps it on the last segment with f = 1.
			int i = Mathf.Min(Mathf.FloorToInt(u), CurveCount - 1);
			f = u - i;
			return i;
		}
	}
}
