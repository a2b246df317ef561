/*
 * Base for daily bonus popups that fill themselves from a DailyBonus.
 */
namespace TaldaRio
{
	public abstract class PopupDailyBonus : Popup
	{
		public abstract void InitPopup(DailyBonus bonus);
	}
}
