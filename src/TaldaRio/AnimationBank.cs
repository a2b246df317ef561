using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>
	/// Named group of animations gathered from the AnimBundles under it, registered with the game's
	/// animation manager.
	/// </summary>
	public class AnimationBank : MonoBehaviour
	{
		public string Key;

		private readonly Dictionary<string, AnimBundle.AnimationDefinition> animations = new Dictionary<string, AnimBundle.AnimationDefinition>();

		/// <summary>Gathers the animations; false when there are none.</summary>
		public bool Init()
		{
			animations.Clear();
			foreach (AnimBundle bundle in GetComponentsInChildren<AnimBundle>(true))
			{
				foreach (AnimBundle.AnimationDefinition def in bundle.GetAnimations())
				{
					animations[def.Key] = def;
				}
			}
			return animations.Count > 0;
		}

		public AnimBundle.AnimationDefinition GetAnimation(string key)
		{
			AnimBundle.AnimationDefinition def;
			return animations.TryGetValue(key, out def) ? def : null;
		}

		public bool HasAnimation(string key)
		{
			return animations.ContainsKey(key);
		}
	}
}
