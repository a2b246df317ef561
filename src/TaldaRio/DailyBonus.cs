using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace TaldaRio
{
	/// <summary>The server's "lobby.dailybonus" answer.</summary>
	public class DailyBonus
	{
		/// <summary>True when the server already granted today's bonus (no popup).</summary>
		public bool GrantBonus { get; private set; }
		/// <summary>Time (ms) from which the bonus can be collected.</summary>
		public long NextCollectedCoins { get; private set; }
		public int WheelPrize { get; private set; }
		public List<int> WheelData { get; private set; }
		public List<DailyBonusDayInfo> DayInfo { get; private set; }

		public DailyBonus(ISFSObject data)
		{
			GrantBonus = data.GetBool("grantBonus");
			NextCollectedCoins = data.GetLong("nextCollection");
			WheelPrize = data.GetInt("prize");
			WheelData = new List<int>();
			ISFSArray wheel = data.GetSFSArray("wheel");
			for (int i = 0; i < wheel.Size(); i++)
			{
				WheelData.Add(wheel.GetInt(i));
			}
			DayInfo = new List<DailyBonusDayInfo>();
			ISFSArray days = data.GetSFSArray("days");
			for (int i = 0; i < days.Size(); i++)
			{
				DayInfo.Add(new DailyBonusDayInfo(days.GetSFSObject(i)));
			}
		}
	}
}
