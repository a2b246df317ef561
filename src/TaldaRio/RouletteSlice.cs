/*
 * A roulette slice keeping its value and the index Init gives it.
 */
using UnityEngine;

namespace TaldaRio
{
	public class RouletteSlice : MonoBehaviour
	{
		public long Value;

		public int SliceId { get; private set; }

		public virtual void Init(Roulette roulette, int id)
		{
			SliceId = id;
		}
	}
}
