using UnityEngine;

namespace TaldaRio
{
	/// <summary>One slice of a Roulette: its index on the wheel and the value it gives.</summary>
	public class RouletteSlice : MonoBehaviour
	{
		public long Value;

		public int SliceId { get; private set; }
		public Roulette Roulette { get; private set; }

		public virtual void Init(Roulette roulette, int id)
		{
			Roulette = roulette;
			SliceId = id;
		}
	}
}
