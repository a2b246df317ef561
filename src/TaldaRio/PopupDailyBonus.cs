namespace TaldaRio
{
	public class PopupDailyBonus : Popup
	{
		/// <summary>Marks the daily bonus as shown for this session.</summary>
		public virtual void InitPopup(DailyBonus bonus)
		{
			gameClient.dailyBonusShowed = true;
		}
	}
}
