using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>A set of animations: each child holding an AnimationInstance is one, keyed by the child's name and played as a copy.</summary>
	public class AnimBundle : MonoBehaviour
	{
		public class AnimationDefinition
		{
			public string Key;
			public GameObject Prefab;

			public AnimationDefinition(string key, GameObject prefab)
			{
				Key = key;
				Prefab = prefab;
			}
		}

		public List<AnimationDefinition> GetAnimations()
		{
			List<AnimationDefinition> list = new List<AnimationDefinition>();
			foreach (Transform child in transform)
			{
				if (child.GetComponent<AnimationInstance>() != null)
				{
					list.Add(new AnimationDefinition(child.name, child.gameObject));
				}
			}
			return list;
		}
	}
}
