/*
 * After base setup, writes the slice's Value as a grouped number, e.g. 1500 as "1,500", and tints
 * the first sprite with a subclass's colour.
 */
using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
	public abstract class DailyBonuRouletteSlice : RouletteSlice
	{
		protected tk2dTextMesh labelSlice;

		public override void Init(Roulette roulette, int id)
		{
			base.Init(roulette, id);
			labelSlice = GetComponentInChildren<tk2dTextMesh>(true);
			labelSlice.text = Value.ToStringLocale();
			tk2dBaseSprite sprite = GetComponentInChildren<tk2dBaseSprite>(true);
			if (sprite != null)
			{
				sprite.color = GetSliceColor();
			}
		}

		protected abstract Color GetSliceColor();
	}
}
