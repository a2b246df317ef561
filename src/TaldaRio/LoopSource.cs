/*
 * Bundles a key, a ShouterBank and the AudioSource playing for it; all three are fixed at
 * construction.
 */
using UnityEngine;

namespace TaldaRio
{
	public class LoopSource
	{
		public string Key { get; private set; }
		public ShouterBank Bank { get; private set; }
		public AudioSource Audio { get; private set; }

		public LoopSource(string key, ShouterBank bank, AudioSource audio)
		{
			Key = key;
			Bank = bank;
			Audio = audio;
		}
	}
}
