/*
 * Shortcuts on components, transforms and audio sources that route through their GameObject or use
 * Unity's bool test for destroyed objects.
 */
using UnityEngine;

namespace TaldaRio.Extensions
{
	public static class GameObjectExtensions
	{
		public static T GetOrAddComponent<T>(this GameObject go) where T : Component
		{
			T component = go.GetComponent<T>();
			// Unity's bool test decides rather than ??, which would pass an engine null through as
			// a component.
			return component ? component : go.AddComponent<T>();
		}

		public static T GetOrAddComponent<T>(this Component c) where T : Component
		{
			return c.gameObject.GetOrAddComponent<T>();
		}

		public static void SetActive(this Component c, bool active)
		{
			c.gameObject.SetActive(active);
		}

		public static bool IsActive(this Component c)
		{
			// Only the object's own flag; it stays true under an inactive parent.
			return c.gameObject.activeSelf;
		}

		public static GameObject GetGameObjectSafe(this Component c)
		{
			return c ? c.gameObject : null;
		}

		/// <summary>Turns about z so the right axis points at target (parent space).</summary>
		public static void LookAt2D(this Transform t, Vector3 target)
		{
			Vector3 dir = target - t.localPosition;
			// Atan2(y, x) is the angle from +x, so a target straight above gives 90 degrees; both
			// positions are in parent space.
			t.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
		}

		public static bool isPlayingSafe(this AudioSource source)
		{
			return source && source.isPlaying;
		}

		public static float NormalizedTime(this AudioSource source)
		{
			// Fraction played, 0..1; 0 with no source, no clip or a zero-length clip, which also
			// avoids dividing by zero.
			return source && source.clip && source.clip.length > 0 ? source.time / source.clip.length : 0f;
		}
	}
}
