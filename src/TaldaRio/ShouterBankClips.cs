using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>The clips of one shout key (the interfaces beside it are in ShouterBank.cs).</summary>
	public class ShouterBank
	{
		public string Key;
		public List<AudioClip> Clips = new List<AudioClip>();
		public float Volume = 1f;

		public ShouterBank(string key, IEnumerable<AudioClip> clips)
		{
			Key = key;
			Clips.AddRange(clips);
		}

		public bool HasClips
		{
			get { return Clips.Count > 0; }
		}

		/// <summary>A random clip when index is negative; null when out of range.</summary>
		public AudioClip GetClip(int index = -1)
		{
			if (index < 0 && HasClips)
			{
				index = Random.Range(0, Clips.Count);
			}
			return index >= 0 && index < Clips.Count ? Clips[index] : null;
		}
	}
}
