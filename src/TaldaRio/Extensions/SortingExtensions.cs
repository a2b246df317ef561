/*
 * Reads and writes the sorting order and layer of an object's Renderer; with no renderer the order
 * reads as 0, the layer as "Default", and writes are ignored. The Component overloads defer to
 * their GameObject. IncSortingOrderRecursively shifts a whole hierarchy by one amount, and
 * GetBounds and GetSize measure what an object draws, preferring its tk2d sprite.
 */
using UnityEngine;

namespace TaldaRio.Extensions
{
	/// <summary>Sorting layer/order of the object's Renderer, and drawn size.</summary>
	public static class SortingExtensions
	{
		public static int GetSortingOrder(this GameObject go)
		{
			Renderer renderer = go.GetComponent<Renderer>();
			return renderer ? renderer.sortingOrder : 0;
		}

		public static int GetSortingOrder(this Component c)
		{
			return c.gameObject.GetSortingOrder();
		}

		public static void SetSortingOrder(this GameObject go, int order)
		{
			Renderer renderer = go.GetComponent<Renderer>();
			if (renderer) renderer.sortingOrder = order;
		}

		public static string GetSortingLayer(this GameObject go)
		{
			Renderer renderer = go.GetComponent<Renderer>();
			return renderer ? renderer.sortingLayerName : "Default";
		}

		public static string GetSortingLayer(this Component c)
		{
			return c.gameObject.GetSortingLayer();
		}

		public static void SetSortingLayer(this GameObject go, string layerName)
		{
			Renderer renderer = go.GetComponent<Renderer>();
			if (renderer) renderer.sortingLayerName = layerName;
		}

		public static void IncSortingOrderRecursively(this GameObject go, int inc)
		{
			// Visits every descendant depth-first, inactive ones too, so relative order holds:
			// orders 2 and 5 with inc 10 become 12 and 15. An object with no renderer is skipped,
			// but its children still shift.
			go.SetSortingOrder(go.GetSortingOrder() + inc);
			foreach (Transform child in go.transform)
			{
				child.gameObject.IncSortingOrderRecursively(inc);
			}
		}

		public static void IncSortingOrderRecursively(this Component c, int inc)
		{
			c.gameObject.IncSortingOrderRecursively(inc);
		}

		/// <summary>Local bounds of what the object draws (its sprite, else its renderer's size).</summary>
		public static Bounds GetBounds(this Transform t)
		{
			tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
			// A sprite's own bounds come first, since they describe what it draws.
			if (sprite) return sprite.GetBounds();
			Renderer renderer = t.GetComponent<Renderer>();
			// renderer.bounds is a world-space box, so only its size is kept, centred at zero;
			// with no renderer the box is empty.
			return new Bounds(Vector3.zero, renderer ? renderer.bounds.size : Vector3.zero);
		}

		public static Vector3 GetSize(this GameObject go)
		{
			return go.transform.GetBounds().size;
		}

		/// <summary>Shows or hides the sprite without deactivating its object.</summary>
		public static void SetVisible(this tk2dBaseSprite sprite, bool visible)
		{
			Renderer renderer = sprite.GetComponent<Renderer>();
			// Turning off only the renderer leaves the object's scripts and children running,
			// unlike SetActive(false).
			if (renderer) renderer.enabled = visible;
		}
	}
}
