/*
 * Popup whose ButtonPlayNow requests play-now from the game client.
 */
namespace TaldaRio
{
	public class PopupWelcome : Popup
	{
		protected override void OnAwake()
		{
			base.OnAwake();
			GetChildButton("ButtonPlayNow").OnTouched = (_) => gameClient.RequestPlayNow();
		}
	}
}
