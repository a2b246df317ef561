/*
 * Gathers the animation definitions of the AnimBundles on this object and below it into one lookup
 * by key; GetAnimation only finds what the last Init call gathered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Named group of the animations of the AnimBundles under it.</summary>
	public class AnimationBank : MonoBehaviour
	{
		public string Key;

		private readonly Dictionary<string, AnimBundle.AnimationDefinition> animations = new Dictionary<string, AnimBundle.AnimationDefinition>();

		/// <summary>False when there are no animations.</summary>
		public bool Init()
		{
			animations.Clear();
			// The true argument includes inactive bundles.
			foreach (AnimBundle bundle in GetComponentsInChildren<AnimBundle>(true))
			{
				foreach (AnimBundle.AnimationDefinition def in bundle.GetAnimations())
				{
					// On a repeated key, the bundle found later replaces the earlier one.
					animations[def.Key] = def;
				}
			}
			return animations.Count > 0;
		}

		public AnimBundle.AnimationDefinition GetAnimation(string key)
		{
			AnimBundle.AnimationDefinition def;
			// Unknown keys, or any key before Init, give null.
			return animations.TryGetValue(key, out def) ? def : null;
		}
	}
}
