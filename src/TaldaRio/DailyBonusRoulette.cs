using System;
using System.Collections;
using System.Collections.Generic;

namespace TaldaRio
{
	/// <summary>Init lays out the prizes and spins SpinDelay seconds later, asking the server for the bonus.</summary>
	public class DailyBonusRoulette : Roulette
	{
		public float SpinDelay = 1.5f;

		private bool prizeReceived;

		public void Init(IEnumerable prizes)
		{
			List<long> values = new List<long>();
			foreach (object prize in prizes)
			{
				values.Add(Convert.ToInt64(prize));
			}
			CreateSlices(values);
			RunAction(new NodeActionDelay(SpinDelay).OnFinish(a => Spin()));
		}

		public override void Spin()
		{
			if (!IsSpinning && !prizeReceived)
			{
				base.Spin();
				gameClient.RequestDailyBonus();
			}
		}

		/// <summary>Stops on the slice whose prize is nearest the given one.</summary>
		public void StopAtPrize(long prize)
		{
			prizeReceived = true;
			int best = 0;
			for (int i = 1; i < Slices.Count; i++)
			{
				if (Math.Abs(Slices[i].Value - prize) < Math.Abs(Slices[best].Value - prize))
				{
					best = i;
				}
			}
			StopAt(best);
		}
	}
}
