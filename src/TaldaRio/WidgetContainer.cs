/*
 * Computes a world-space box around the container and all its descendants. Grow walks the
 * transform tree and merges each node's scaled bounds, centred on its position and ignoring
 * rotation.
 */
using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
	public class WidgetContainer : Node
	{
		/// <summary>Covers the container and its descendants (hidden ones too).</summary>
		public Bounds GetMaxBounds()
		{
			Vector3 min = Vector3.zero, max = Vector3.zero;
			// The flag keeps the zero starting vectors out of the min/max, which would otherwise
			// stretch the box toward the origin.
			bool any = false;
			Grow(transform, ref min, ref max, ref any);
			// If no node has a size, the result is a zero-size box at the container's position.
			return any ? new Bounds((min + max) * 0.5f, max - min) : new Bounds(transform.position, Vector3.zero);
		}

		private static void Grow(Transform t, ref Vector3 min, ref Vector3 max, ref bool any)
		{
			Vector3 size = Vector3.Scale(t.GetBounds().size, t.lossyScale);
			if (size != Vector3.zero)
			{
				// Abs undoes negative scale, which would flip the size's sign.
				Vector3 half = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
				Vector3 lo = t.position - half, hi = t.position + half;
				min = any ? new Vector3(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y), Mathf.Min(min.z, lo.z)) : lo;
				max = any ? new Vector3(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y), Mathf.Max(max.z, hi.z)) : hi;
				any = true;
			}
			foreach (Transform child in t)
			{
				Grow(child, ref min, ref max, ref any);
			}
		}
	}
}
