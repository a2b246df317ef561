using Sfs2X.Entities.Data;

namespace TaldaRio
{
	/// <summary>One day of the daily bonus strip: connected friends (-1 when not the current day) and coins per friend.</summary>
	public class DailyBonusDayInfo
	{
		public int ConnectedFriends { get; private set; }
		public float CoinsPerfFriend { get; private set; }

		public DailyBonusDayInfo(ISFSObject data)
		{
			ConnectedFriends = data.GetInt("friends");
			CoinsPerfFriend = data.GetInt("coinsPerFriend");
		}
	}
}
