using UnityEngine;

namespace TaldaRio.Extensions
{
	/// <summary>Engine object helpers: components, activation, 2D facing, audio.</summary>
	public static class GameObjectExtensions
	{
		public static T GetOrAddComponent<T>(this GameObject go) where T : Component
		{
			T component = go.GetComponent<T>();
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
			return c.gameObject.activeSelf;
		}

		/// <summary>The component's GameObject, or null for a missing/destroyed component.</summary>
		public static GameObject GetGameObjectSafe(this Component c)
		{
			return c ? c.gameObject : null;
		}

		/// <summary>Turns the transform about z so its right axis points at target (parent space).</summary>
		public static void LookAt2D(this Transform t, Vector3 target)
		{
			Vector3 dir = target - t.localPosition;
			t.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
		}

		/// <summary>isPlaying that answers false for a missing source.</summary>
		public static bool isPlayingSafe(this AudioSource source)
		{
			return source && source.isPlaying;
		}

		/// <summary>Playback position as a fraction (0-1) of the clip's length.</summary>
		public static float NormalizedTime(this AudioSource source)
		{
			return source && source.clip && source.clip.length > 0 ? source.time / source.clip.length : 0f;
		}
	}
}
