namespace TaldaRio
{
	public class PopupWelcome : Popup
	{
		protected override void OnAwake()
		{
			base.OnAwake();
			Button playNow = GetChildButton("ButtonPlayNow");
			if (playNow) playNow.OnTouched = (_) => gameClient.RequestPlayNow();
		}
	}
}
